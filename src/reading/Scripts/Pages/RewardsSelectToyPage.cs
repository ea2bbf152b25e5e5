/*
 * Shows a gallery of toy blueprints, lets the child pick one, and passes the chosen reward id to
 * the rewards data manager before navigating to the game menu page. Awake wires the buttons and
 * two repeat hints, one voice prompt and one tap hand over the play button. Start draws the
 * gallery once and subscribes each toy's click handler. Every navigation to the page refreshes the
 * assembled state and, when the garage is full, rewrites the page stack. A toy click sets
 * _selectedRewardId, which the play button later reads. A swipe hint with a strip animation runs
 * only on the first completed navigation.
 */
using System;
using System.Linq;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.HandHint.Swipe;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.Popup;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Strip;
using reading.Scripts.Models.Rewards;
using UnityEngine;

namespace reading.Scripts.Pages
{
    public class RewardsSelectToyPage : RewardablePageBase
    {
        /// <summary>
        /// Each toy's RewardId must match an Id in RewardsDataManager.RewardsToSelect, because the
        /// First calls in UpdateCheckAndAssembleInfo and DrawToysGallery throw when there is no
        /// match.
        /// </summary>
        public SelectToyBlueprint[] Toys;
        public UIButtonSimple PlayButton;
        public UIButtonLockable ResetButton;
        public PageBase GameMenuPage;
        public StripManager StripManager;
        /// <summary>
        /// Set only by a toy click. PlayButton is hidden on each navigation to the page and shown
        /// only after a click, so play normally reads a selected id.
        /// </summary>
        private string _selectedRewardId;
        private RepeatHint _repeatButtonPlayHint;
        private RepeatHint _repeatSelectVoiceHint;
        public TapHandHint TapButtonHintHand;
        public SwipeHandHint SwipeHintHand;
		/// <summary>
		/// Lets the swipe and strip hint run only on the first OnNavigatedToCompleted of this page
		/// instance.
		/// </summary>
		private bool _firstLaunch = true;
        public UIButtonSimple CheatButton2;

        #region Garage Almost Is Full part

        private const int IntroVoicesCount = 3;
        /// <summary>
        /// Starts at 2, so PlaySelectToysIntro alternates v2, v3, v2 and so on. The v1 line is
        /// played only by the repeat voice hint.
        /// </summary>
        private int _introVoiceIndex = IntroVoicesCount - 1;

        #endregion


        protected override void Awake()
        {
            base.Awake();
            // The callback plays the v1 intro line and returns one second. The hint is started in
            // OnNavigatedToCompleted and stopped by any toy click.
            _repeatSelectVoiceHint=new RepeatHint(gameObject,TimeSpan.FromSeconds(7),TimeSpan.FromSeconds(7),4,()=>
                                                                                                   {
                                                                                                       Application.MediaPlayer.PlaySound("rewards/Intro_selectToys_before_v1");
                                                                                                       return TimeSpan.FromSeconds(1);
                                                                                                   });
            CheatButton2.Click += (sender, args) => MakeGarageAlmostFull();
            // The callback points the tap hand at the play button. This hint is started by a toy
            // selection and stopped in OnNavigatedFrom.
            _repeatButtonPlayHint = new RepeatHint(TapButtonHintHand.gameObject, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(5), 1, () =>
            {
                TapButtonHintHand.Init(new Vector2(0.5f,0.5f), PlayButton.transform.position, TimeSpan.FromSeconds(1), false);
                TapButtonHintHand.Play();
                return TimeSpan.FromSeconds(1.5);
            });

            // Stores the selection and clears the current assembly before navigating. It then
            // drops the stack entry below the top.
            PlayButton.Click += (sender, args) =>
                                {
                                    RewardsDataManager.Instance.CurrentRewardId = _selectedRewardId;
                                    RewardsDataManager.Instance.ClearCurrentRewardsAssemble();
                                    EntryPointBase.NavigationController.NavitageTo(GameMenuPage);
                                    RemovePreviousPage();
                                };
            ResetButton.Click += (sender, args) =>ShowPopUp();
        }

        private void ShowPopUp()
        {
            // Both popup buttons close it with GoBack. Only the Yes path resets the rewards and
            // sets the RewardsWasResetted option first.
            var popup = EntryPointBase.NavigationController.ActivPage().CreatePopUp() as TextPopUp;
            popup.SetButtonsCount(2);
            popup.Depth = 40;
            popup.SetTitle(String.Empty);
            popup.SetMessage("Are you sure you want to reset your rewards?");
            popup.SetOkButtonLable("Yes");
            popup.SetCancelButtonLable("No");
            var cancelButton = popup.CancelButton.GetComponent<UIButtonSimple>();
            cancelButton.Click += (sender, args) => { EntryPointBase.NavigationController.GoBack(); };
            var okButton = popup.OkButton.GetComponent<UIButtonSimple>();
            okButton.Click += (sender, args) =>
                              {
                                  ResetToys();
                                  Application.AppOptions.RewardsWasResetted = true;
                                  EntryPointBase.NavigationController.GoBack();
                              };
        }

        /// <summary>
        /// DrawToysGallery runs only here because it subscribes click and drag handlers. Calling it
        /// again would add duplicate handlers to every toy.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            DrawToysGallery();
            UpdateCheckAndAssembleInfo();
        }

        private void MakeGarageAlmostFull()
        {
            RewardsDataManager.Instance.MakeGarageAlmostFull();
            UpdateCheckAndAssembleInfo();
            // Stops at Length-1, so every toy except the last is drawn as assembled.
            for (int i = 0; i < Toys.Length-1; i++)
            {
                Toys[i].DrawAsAssembled();
            }
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            // Clears all queued and playing audio, then restarts the background music at low
            // volume for this page.
            Application.MediaPlayer.StopAllSounds();
            Application.MediaPlayer.StopAllSoundEffects();
            Application.MediaPlayer.Clear();
            Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
            Application.MediaPlayer.MakeBackgroundMusicQuiet();
            UpdateCheckAndAssembleInfo();
            StripManager.Redraw();
            // Resets the strip to the origin, so the hint animation's captured start position is
            // the same each time.
            StripManager.transform.position=Vector3.zero;
            PlayButton.gameObject.SetActive(false);
            // Reset and home are offered only when the garage is full. In that case GameMenuPage
            // is inserted just below this page and the index is moved up, so this page stays
            // current. For example, Pages [A, this] with index 1 becomes [A, GameMenu, this] with
            // index 2.
            bool garageFull = RewardsDataManager.Instance.IsGarageFull;
            ResetButton.gameObject.SetActive(garageFull);
            HomeButton.gameObject.SetActive(garageFull);
            if (garageFull)
            {
                NavigationControllerBase.Pages.Insert(NavigationControllerBase.Pages.Count-1,GameMenuPage);
                NavigationControllerBase.CurrentPageIndex++;
            }
        }

        /// <summary>
        /// Removes the entry second from the top and points the index at the top. For example, [A,
        /// GameMenu, this] becomes [A, this] with index 1.
        /// </summary>
        private void RemovePreviousPage()
        {
            NavigationControllerBase.Pages.RemoveAt(NavigationControllerBase.Pages.Count - 2);
            NavigationControllerBase.CurrentPageIndex = NavigationControllerBase.Pages.Count - 1;
        }

        private void ResetToys()
        {
            RewardsDataManager.Instance.ResetAllRewards();
            // The reset button is visible only while the garage is full, so RemovePreviousPage
            // here drops the GameMenuPage inserted in OnNavigatedTo.
            ResetButton.gameObject.SetActive(false);
            HomeButton.gameObject.SetActive(false);
            UpdateCheckAndAssembleInfo();
            RemovePreviousPage();
            RemoveChecks();

        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            //------------ Garage Almost Is Full part ------------------------//
            if (RewardsDataManager.Instance.IsGarageFull)
            {
                // The voice line depends on state. A full garage plays SelectToysAgain. Otherwise
                // the first-time flag plays t1 once and clears the flag. In every other case the
                // alternating intro plays.
                Application.MediaPlayer.DeferredSoundPlay("rewards/SelectToysAgain",700);
            }else
            if (Application.AppOptions.BlueprintsPlayIntro)
            {
                Application.MediaPlayer.DeferredSoundPlay("rewards/Intro_selectToys_before_t1", 700);
                Application.AppOptions.BlueprintsPlayIntro = false;
            }else
            {
                PlaySelectToysIntro();
            }
            if (_firstLaunch)
            {
                _firstLaunch = false;
                ShowScrollHint();
            }
            _repeatSelectVoiceHint.Start();
        }

        private void PlaySelectToysIntro()
        {
            // With the index at 2 this plays "_v2" and the index becomes 3. The next call plays
            // "_v3", the index becomes 4, which is over 3, so it goes back to 2.
            Application.MediaPlayer.DeferredSoundPlay("rewards/Intro_selectToys_before_v" + _introVoiceIndex, 1000);
            _introVoiceIndex++;
            if (_introVoiceIndex > IntroVoicesCount)
                _introVoiceIndex = IntroVoicesCount - 1;
        }

        private void UpdateCheckAndAssembleInfo()
        {
            RewardModel[] rewardModels = RewardsDataManager.Instance.RewardsToSelect;
            for (int i = 0; i < Toys.Length; i++)
            {
                SelectToyBlueprint toy = Toys[i];
                // First throws if no model has the toy's RewardId.
                RewardModel model = rewardModels.First(t => t.Id == toy.RewardId);
                if(model.Assembled)
                    toy.DrawAsAssembled();
                else
                {
                    toy.DrawAsReadyToSelect();
                }
            }
        }

        private void DrawToysGallery()
        {
            RemoveChecks();
            RewardModel[] rewardsToSelect = RewardsDataManager.Instance.RewardsToSelect;
            for (int i = 0; i < Toys.Length; i++)
            {
                SelectToyBlueprint toy = Toys[i];
                // The lock is computed once, when Start runs, and the click handler keeps using
                // that captured value.
                bool isToyLocked = toy.LockedInLite && !((Application)EntryPointBase.Current).IsFullVersion;
                if (isToyLocked)
                    toy.DrawLocked();
                else
                    toy.DrawUnlocked();
                RewardModel rewardsModel = rewardsToSelect.First(t => t.Id == toy.RewardId);
                toy.Clicked += () =>
                               {
                                   // A locked toy shows the full-version promo and pauses the
                                   // voice hint until the popups close. It does not change the
                                   // selection.
                                   if (isToyLocked)
                                   {
                                       ((Application)EntryPointBase.Current).ShowFullVersionPromo(this);
                                       _repeatSelectVoiceHint.Stop();
                                       StartCoroutine(RenewHintWhenPopupsClosed());
                                       return;
                                   }
                                   // Unchecks every toy first, so at most one toy is checked. The
                                   // play hint starts, and the voice hint and reset and home
                                   // buttons are taken away.
                                   _selectedRewardId = rewardsModel.Id;
                                   RemoveChecks();
                                   toy.Check();
                                   PlayButton.gameObject.SetActive(true);
                                   _repeatButtonPlayHint.Start();
                                   _repeatSelectVoiceHint.Stop();
                                   Application.MediaPlayer.StopAllSounds();
                                   ResetButton.gameObject.SetActive(false);
                                   HomeButton.gameObject.SetActive(false);
                               };
                // Any drag on a toy cancels the swipe hint and the strip animation.
                toy.DragEvent += (sender, args) => StopScrollHint();
            }
        }

        /// <summary>
        /// Polls once per frame until no popups remain, then restarts the voice hint with a 3
        /// second first interval.
        /// </summary>
        private System.Collections.IEnumerator RenewHintWhenPopupsClosed()
        {
            while (true)
            {
                if (PopUps.Count == 0)
                {
                    _repeatSelectVoiceHint.StartWithFirstInterval(TimeSpan.FromSeconds(3));
                    yield break;
                }
                yield return null;
            }
        }

        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            _repeatButtonPlayHint.Stop();
            Application.MediaPlayer.StopAllSounds();
            Application.MediaPlayer.StopAllSoundEffects();
            Application.MediaPlayer.Clear();
        }

        private void RemoveChecks()
        {
            foreach (SelectToyBlueprint t in Toys)
            {
                t.Uncheck();
            }
        }

        #region Strip Hint

        /// <summary>
        /// Storyboard component added to the page's own gameObject. MoveStripForHint keeps at most
        /// one at a time.
        /// </summary>
        Storyboard _stripHintStoryboard;

        private void ShowScrollHint()
        {
            // The swipe hand shows a right-to-left gesture to suggest scrolling the strip.
            SwipeHintHand.Init(new Vector2(0.75f, 0f), UnityEngine.UI.Scrollbar.Direction.RightToLeft, false);
            SwipeHintHand.Play();
            MoveStripForHint();
        }

        private void StopScrollHint()
        {
            SwipeHintHand.Stop();
            StopStripScrolling();
        }

        private void MoveStripForHint()
        {
            // Destroys any earlier storyboard so two animations never write the strip position at
            // the same time.
            if (_stripHintStoryboard != null)
                Destroy(_stripHintStoryboard);
            _stripHintStoryboard = gameObject.AddComponent<Storyboard>();
            // Both animations capture the strip position at call time. The first moves the strip
            // 0.5 left over 0.9 s with BeginTime −2/3 s. The second moves it back over 0.3 s with
            // BeginTime −5/3 s.
            var shift=new Vector3(0.5f, 0f);
            var shiftAnimation = new Vector3Animation()
            {
                Duration = TimeSpan.FromSeconds(0.9),
                From = StripManager.Strip.transform.position,
                To = StripManager.Strip.transform.position - shift,
                BeginTime=TimeSpan.FromSeconds(-2.0/3.0),
            };
            shiftAnimation.Tick += (value =>
                          {
                              StripManager.Strip.transform.position = value;
                          });
            _stripHintStoryboard.Children.Add(shiftAnimation);
            var shiftBackAnimation = new Vector3Animation()
            {
                Duration = TimeSpan.FromSeconds(0.3),
                From = StripManager.Strip.transform.position - shift,
                To = StripManager.Strip.transform.position,
                BeginTime=TimeSpan.FromSeconds(-2.0/3.0 - 1),
            };
            shiftBackAnimation.Tick += (value =>
                           {
                               StripManager.Strip.transform.position = value;
                           });
            _stripHintStoryboard.Children.Add(shiftBackAnimation);
            _stripHintStoryboard.Begin();
        }
        private void StopStripScrolling()
        {
            if (_stripHintStoryboard != null)
                Destroy(_stripHintStoryboard);
        }
        #endregion
    }
}
