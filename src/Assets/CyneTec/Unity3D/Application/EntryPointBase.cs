using Assets.CyneTec.Unity3D.LocalStorage;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Application
{
    /// <summary>
    /// The scene's application object. Awake makes it Current and sets up the page navigation,
    /// the resources loader and the settings store that the whole game reaches through it.
    /// </summary>
    public abstract class EntryPointBase : MonoBehaviour
    {
        public GameObject MoreGamesPrefab;
        public GameObject TextPopUpPrefab;
        public bool ShowExternalLinks = true;
        public string BuildName = "";
        public PromoNotifyManager PromoNotifyManager;

        public static EntryPointBase Current { get; private set; }
        public static NavigationControllerBase NavigationController { get; private set; }
        public static ResourcesLoader ResourcesLoader { get; private set; }
        public static OptionsProviderBase Options { get; private set; }

        protected virtual void Awake()
        {
            Current = this;
            NavigationController = new NavigationControllerBase();
            ResourcesLoader = new ResourcesLoader();
            Options = CreateOptions();
        }

        /// <summary>The page changes asked for since the last frame run now.</summary>
        private void Update()
        {
            NavigationController.ShowPendingPages();
        }

        /// <summary>The game's own settings store.</summary>
        protected abstract OptionsProviderBase CreateOptions();
    }
}
