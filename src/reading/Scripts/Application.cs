using System.Collections;
using Assets.CyneTec.Unity3D.LocalStorage;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using reading.Scripts.Pages;
using UnityEngine;

namespace reading.Scripts
{
    /// <summary>
    /// The game's entry point: it shows the loading splash screen, then the main menu as the bottom
    /// of the page stack, and opens the workshop and the full-version promo for the pages.
    /// </summary>
    public class Application : Assets.CyneTec.Unity3D.Application.Application
    {
        public ReadingLoadingSplashScreen SplashScreen;
        public float SplashSeconds = 2;
        public MainMenuPage MainMenuPage;
        public RewardsWorkshopPage WorkshopPage;
        public GameObject FullVersionPromoPrefab;

        /// <summary>The fireworks that the magic forest's cauldron sets off.</summary>
        public ParticleSystem[] RealFireworks;

        public static OptionsProvider AppOptions { get; private set; }

        /// <summary>The store's answer: the lite build until the full version is activated.</summary>
        public bool IsFullVersion
        {
            get { return new NativePluginFactory().GetNativePlugin().IsActivatedByPromoCode(); }
        }

        protected override OptionsProviderBase CreateOptions()
        {
            AppOptions = new OptionsProvider();
            return AppOptions;
        }

        private void Start()
        {
            SplashScreen.Init();
            StartCoroutine(ShowMainMenuAfterSplash());
        }

        private IEnumerator ShowMainMenuAfterSplash()
        {
            yield return new WaitForSeconds(SplashSeconds);
            SplashScreen.Hide();
            NavigationController.NavitageTo(MainMenuPage);
        }

        public void ShowWorkshopPage(WorkshopEnterArgs args)
        {
            NavigationController.NavitageTo(WorkshopPage, args);
        }

        /// <summary>Opens the full-version popup on the page: Buy asks the store, Close goes back.</summary>
        public void ShowFullVersionPromo(PageBase page)
        {
            var popUp = page.CreateSimpleImagePopUp(FullVersionPromoPrefab);
            popUp.YesButton.Click += (sender, args) => new NativePluginFactory().GetNativePlugin().BuyFullVersion();
            popUp.CancelButton.Click += (sender, args) => NavigationController.GoBack();
        }
    }
}
