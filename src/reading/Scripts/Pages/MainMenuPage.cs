/*
 * Runs the main menu: the play button opens the garage page with Tommy present. A row of
 * external-link buttons is shown, laid out and wired only when the entry point allows external
 * links and the stored launch-time check passes. Navigating to or from the menu stops all sounds,
 * and arriving also frees unused assets and restarts the background music loud. A hidden gesture
 * in Update activates every GameObject whose name contains CheatButton: on devices, four touches
 * inside the corner squares built in Awake; in the editor, a click in the bottom-left square.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = System.Object;

namespace reading.Scripts.Pages
{
    public class MainMenuPage : RewardablePageBase
    {
        public UIButtonSimple NextStepButton;
        public UIButtonSimple FullVersionButton;
        public GameObject MoreGamesButton;
        public UIButtonLockable RateUsButton;
        public UISprite MusicButton;
        public UIButtonSimple PlayButton;

        public PageBase GaragePage;

        public GameObject NextStepPopupPrefab;

        private List<Rect> _cornerCoordinates=new List<Rect>();
        /// <summary>
        /// Side of each corner square, set to 10% of the screen height in pixels; for example, 108
        /// on a screen 1080 pixels high.
        /// </summary>
        private readonly int _debugAreaWidth = (int) (Screen.height*0.1f);


	    private void EnableCheatButtons()
	    {
		    Application.MediaPlayer.PlaySound("Complements/correct2");
		    // FindObjectsOfTypeAll also returns inactive objects, which is how hidden cheat
		    // buttons are found.
		    var objects = Resources.FindObjectsOfTypeAll(typeof (GameObject));

		    foreach (var o in objects)
		    {
			    var go = (GameObject) o;
			    if (go.name.Contains("CheatButton"))
			    {
				    go.SetActive(true);
			    }
		    }
	    }

        protected override void Update()
        {
            base.Update();

            if (UnityEngine.Application.isMobilePlatform)
            {
                bool matching = true;
                // Exactly four touches are needed, each inside some corner square; they do not
                // have to be in different corners.
                if (Input.touchCount == 4)
                {
                    foreach (var touch in Input.touches)
                    {
                        // FirstOrDefault yields a default Rect, equal to (0, 0, 0, 0), when no
                        // square contains the touch, so this comparison marks a miss.
                        if (_cornerCoordinates.FirstOrDefault(c => c.Contains(touch.position)) == new Rect(0, 0, 0, 0))
                            matching = false;
                    }

                    if (matching)
                        EnableCheatButtons();
                }
            }
            else if (UnityEngine.Application.isEditor && Input.GetMouseButtonDown(0))
            {
                // A click in the first square is enough here; screen coordinates start at the
                // bottom-left, so that square is the bottom-left corner.
                if (_cornerCoordinates[0].Contains(Input.mousePosition))
                {
                    EnableCheatButtons();
                }
            }

        }


        protected override void Awake()
        {
            _cornerCoordinates = new List<Rect>
            {
                //down left
                new Rect(0, 0, _debugAreaWidth, _debugAreaWidth),
                //top left
                new Rect(0, Screen.height - _debugAreaWidth, _debugAreaWidth,
                    _debugAreaWidth),
                //top right
                new Rect(Screen.width - _debugAreaWidth, Screen.height - _debugAreaWidth, _debugAreaWidth,
                    _debugAreaWidth),
                //down right
                new Rect(Screen.width - _debugAreaWidth, 0, _debugAreaWidth,
                    _debugAreaWidth)
            };

            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            PlayButton.Click += GoToGarage;

            // Without external links, the four buttons are hidden and their click handlers are
            // never attached.
            if (!EntryPointBase.Current.ShowExternalLinks)
            {
                Debug.Log("Do not show external");

                NextStepButton.gameObject.SetActive(false);
                FullVersionButton.gameObject.SetActive(false);
                MoreGamesButton.gameObject.SetActive(false);
                RateUsButton.gameObject.SetActive(false);

                return;
            }

            // Links show once more than three hours have passed since the stored
            // FirstLaunchBlackFriday time, or at any time for one particular build name.
            var showLinks = DateTime.Now - Application.AppOptions.FirstLaunchBlackFriday > TimeSpan.FromHours(3) || EntryPointBase.Current.BuildName.Equals("amazonUnderground");
            NextStepButton.gameObject.SetActive(showLinks);
            FullVersionButton.gameObject.SetActive(showLinks);
            MoreGamesButton.gameObject.SetActive(showLinks);
            RateUsButton.gameObject.SetActive(showLinks);
            if (!showLinks)
                return;

            TuneExternalButtons();
        }

        private void TuneExternalButtons()
        {
            PlaceButtons();

            FullVersionButton.Click += (sender, args) =>
            {
                ((Application) EntryPointBase.Current).ShowFullVersionPromo(this);
            };

            NextStepButton.Click += (sender, args) =>
            {
                ShowNextStepPromo();
            };

            RateUsButton.Click += (sender, args) =>
            {
                var plugin = new NativePluginFactory().GetNativePlugin();
                plugin.RateThisApp();

                RateUsButton.gameObject.SetActive(false);
                RateUsButton.gameObject.SetActive(true);
            };
        }

        private void PlaceButtons()
        {
            // fullVersion is true when the app is not the full version, and only then is the
            // full-version button shown and placed.
            var fullVersion = !((Application) EntryPointBase.Current).IsFullVersion;
            FullVersionButton.gameObject.SetActive(fullVersion);

            List<GameObject> buttons = fullVersion
                ? new List<GameObject>
                {
                    NextStepButton.gameObject,
                    FullVersionButton.gameObject,
                    MoreGamesButton,
                    RateUsButton.gameObject
                }
                : new List<GameObject> {NextStepButton.gameObject, MoreGamesButton, RateUsButton.gameObject};
            
            // Spreads the buttons evenly over 1766 units centred on x = 0, at y = -425. Example:
            // four buttons give slots of 441.5 and x positions -662.25, -220.75, 220.75 and
            // 662.25, while three give -588.67, 0 and 588.67.
            float areaSize = 1766f/buttons.Count;
            float offset = areaSize/2;
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].transform.localPosition = new Vector3(offset + i*areaSize - 883, -425);
            }
        }

        /// <summary>
        /// Both popup buttons navigate back, and Yes first asks the native plugin to show another
        /// app.
        /// </summary>
        private void ShowNextStepPromo()
        {
            var popup = CreateSimpleImagePopUp(NextStepPopupPrefab);

            UIButtonLockable yesButton = (UIButtonLockable)popup.YesButton;
            yesButton.Click += (o, eventArgs) =>
            {
                INativePlugin plugin = new NativePluginFactory().GetNativePlugin();
                plugin.ShowOtherApp(AppData.GetAnyVersionId("sightWords"));
                EntryPointBase.NavigationController.GoBack();
            };

            var noButton = popup.CancelButton;
            noButton.Click += (o, eventArgs) =>
            {
                EntryPointBase.NavigationController.GoBack();
            };
        }


        /// <summary>
        /// Toggles the setting first, then plays or stops the music to match it and updates the
        /// button sprite.
        /// </summary>
        public void SwitchBackgroundMusic()
        {
            Application.MediaPlayer.SwitchEnableBackgroundMusic();

            if (Application.MediaPlayer.EnableBackgroundMusic)
                Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
            else Application.MediaPlayer.StopBackgroundMusic();

            MusicButton.spriteName = Application.MediaPlayer.EnableBackgroundMusic ? "music" : "music_no";
        }



        public override void OnNavigatedTo(object arg)
        {
			Application.MediaPlayer.StopAllSounds();
			Application.MediaPlayer.StopAllSoundEffects();
			Application.MediaPlayer.Clear();

			// Unused assets are unloaded and a garbage collection is forced each time the menu is
			// shown, before the music restarts.
			Resources.UnloadUnusedAssets();
			GC.Collect();
	

            MusicButton.spriteName = Application.MediaPlayer.EnableBackgroundMusic ? "music" : "music_no";


            Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
            Application.MediaPlayer.MakeBackgroundMusicLoud();

            base.OnNavigatedTo(arg);
        }


        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();

			Application.MediaPlayer.StopAllSounds();
			Application.MediaPlayer.StopAllSoundEffects();
			Application.MediaPlayer.Clear();
        }


        private void GoToGarage(object sender, EventArgs eventArgs)
        {
            EntryPointBase.NavigationController.NavitageTo(GaragePage,
                new GarageEnterArgs
                {
                    EnterMode = GarageEnterArgs.GarageEnterMode.TommyPresentMode
                });
        }
    }
}
