/*
 * Shows the earned reward toys in two rooms, garage and backyard, which sit side by side inside
 * PageLayout; the page switches rooms by sliding PageLayout to x = 0 or x = 1690. OnNavigatedTo
 * reads a GarageEnterArgs and sets the room, the visible toys and the buttons straight away.
 * OnNavigatedToCompleted then starts the timed part for that mode: a room hint, the new toy's
 * presentation, or Tommy's intro. Room buttons and horizontal swipes both lead to AnimateToRoom,
 * which ignores further room changes until its storyboard completes. OnNavigatedFrom clears the
 * per-visit fields and stops animations, timers and hints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.Input;
using Assets.CyneTec.Unity3D.NGUI.Input;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.Popup;
using Assets.CyneTec.Unity3D.Timer;
using reading.Scripts.Models.Rewards;
using UnityEngine;

namespace reading.Scripts.Pages
{
    public class RewardsGaragePage : RewardablePageBase
    {
        #region Private fields

        private RewardsDataManager _dataManager;

        /// <summary>
        /// Stays true until the "assembled all" sound plays once for a full garage. It is set back
        /// to true only when a presented toy leaves the garage not yet full, so the sound plays
        /// once per run of full-garage presentations.
        /// </summary>
        private bool _sayAboutGarageFull = true;

        #endregion
        #region Unity Editor fields

        public List<GarageToy> Toys;
        public GarageTommy Tommy;
        public GameObject GoSelectToysButton;
        public Animator GoSelectToysButtonAnimator;
        public UIButtonLockable ResetButton;
        public Material GrayscaleMaterial;
        public UIButtonSimple GoToGaragePartButton;
        public UIButtonSimple GoToBackyardPartButton;
        public GameObject Garage;
        public GameObject Backjard;

        #endregion
        #region Private fields

        /// <summary>
        /// Set on every OnNavigatedTo and nulled in OnNavigatedFrom, so OnNavigatedToCompleted must
        /// run between the two.
        /// </summary>
        private GarageEnterArgs _enterMode;
        /// <summary>
        /// Id of the toy waiting to be presented. DrawToysWithoutNew keeps this toy hidden until
        /// PresentNewToy shows it; it is cleared when the presentation ends or the page is left.
        /// </summary>
        private string _newToyId;
        private GarageToy _newToyObject;

        public TapHandHint TapHintHand;
        /// <summary>
        /// Points the tap hand at the play button. Its callback returns 1.5 s to RepeatHint after
        /// starting each one-second tap. It is started only from TryNavigateToNextPage and stopped
        /// in CancelAllAnimations.
        /// </summary>
        private RepeatHint _repeatButtonPlayHint;
        /// <summary>
        /// The two flags hold for the life of the page instance, so each room hint plays at most
        /// once however often the page is entered.
        /// </summary>
        bool _goToGarageHintPlayed;
        bool _goToBackyardHintPlayed;

        DispatcherTimer _goToRoomHintTimer;

        #endregion

        public GameObject PageLayout;
        public PointerManipulationReporter PointerManipulationReporter;
        public PageBase GameMenuPage;
        public PageBase SelectBlueprintsPage;

        /// <summary>
        /// Chosen by UpdateNextPage each time the play button is shown, so a play tap goes to the
        /// target that was current at that moment.
        /// </summary>
        private PageBase _nextPage;

        #region Private fields
        /// <summary>
        /// Id of the single pointer a swipe is being measured from; null while no swipe is being
        /// tracked.
        /// </summary>
        private int? _activPointerId;
        private Vector3 _startManipulationPosition;

        /// <summary>
        /// Set by all four room methods before any animation runs, so it names the room being moved
        /// to rather than the one on screen during a slide.
        /// </summary>
        Room _currentRoom;
        /// <summary>
        /// True while AnimateToRoom's storyboard runs. It blocks swipes and further room animations
        /// until the storyboard completes.
        /// </summary>
        bool _isRoomNavigationRun;
        Storyboard _storyboard;

        /// <summary>
        /// The spoken garage intro plays only on the first Tommy visit per page instance. Later
        /// visits use the silent 2.8 s wait in PlayIntro.
        /// </summary>
        bool _playVoiceIntro = true;
        #endregion

        protected override void Awake()
        {
            // Reset asks for confirmation first; the real reset happens in the popup's Yes
            // handler.
            ResetButton.Click += (sender, args) => ShowPopUp();

            _repeatButtonPlayHint =
                new RepeatHint(TapHintHand.gameObject, TimeSpan.FromSeconds(3), TimeSpan.FromSeconds(5), 3,
                    () =>
                    {
                        TapHintHand.Init(new Vector2(0.5f, 0.5f), GoSelectToysButton.transform.position,
                            TimeSpan.FromSeconds(1),
                            inactiveIfNotVisible: false);
                        TapHintHand.Play();
                        return TimeSpan.FromSeconds(1.5);
                    });

            _goToRoomHintTimer = gameObject.AddComponent<DispatcherTimer>();
            // The timer is kept alive across disable, because CancelAllAnimations and
            // StopGoToRoomHint stop it by hand; each hint replaces it with a fresh one.
            _goToRoomHintTimer.StopOnDisable = false;
            _goToRoomHintTimer.DestroyOnDisable = false;
            _goToRoomHintTimer.Interval = TimeSpan.FromSeconds(2);

            // Swipe input from the reporter drives room changes through OnManipulateReport.
            PointerManipulationReporter.Manipulated += OnManipulateReport;

            // Added once, so one tap navigates once however often the garage is entered.
            GoSelectToysButton.GetComponent<UIButtonSimple>().Click += (object sender, EventArgs args) =>
            {
                // Navigating first and trimming afterwards leaves only the first page and the page
                // just opened in the history.
                EntryPointBase.NavigationController.NavitageTo(_nextPage);

                RemovePagesToMain();
            };

            GoToGaragePartButton.Click += (sender, args) =>
            {
                // TimeSpan.Zero starts the slide at once; a tap during a running slide does not
                // start a second animation.
                AnimateToGarage(TimeSpan.Zero);

                StopGoToRoomHint();
            };

            GoToBackyardPartButton.Click += (sender, args) =>
            {
                AnimateToBackjard(TimeSpan.Zero);

                StopGoToRoomHint();
            };

            base.Awake();
        }

        void ShowPopUp()
        {
            // The popup belongs to the active page, so GoBack in either button handler is what
            // closes it.
            var popup = EntryPointBase.NavigationController.ActivPage().CreatePopUp() as TextPopUp;

            popup.SetButtonsCount(2);
            popup.Depth = 40;
            popup.SetTitle(string.Empty);
            popup.SetMessage("Are you sure you want to reset your rewards?");
            popup.SetOkButtonLable("Yes");
            popup.SetCancelButtonLable("No");

            var cancelButton = popup.CancelButton.GetComponent<UIButtonSimple>();

            cancelButton.Click += (sender, args) =>
            {
                EntryPointBase.NavigationController.GoBack();
            };

            var okButton = popup.OkButton.GetComponent<UIButtonSimple>();

            okButton.Click += (sender, args) =>
            {
                // Order matters: the button goes gray and non-clickable before the data reset, and
                // the flag below tells ShowResetButtonIfNeed to keep the gray button visible now
                // that the garage is empty.
                MakeResetButtonGray();

                DisappearToysAnimating();
                ResetToys();

                Application.AppOptions.RewardsWasResetted = true;

                RemovePagesToMain();
                EntryPointBase.NavigationController.GoBack();
            };
        }

        /// <summary>
        /// Keeps only the first and the last entries of the navigation history. With five pages,
        /// indices 3, 2 and 1 are removed, leaving two entries and CurrentPageIndex 1. With two
        /// pages or fewer, the loop does nothing.
        /// </summary>
        void RemovePagesToMain()
        {
            for (var i = Assets.CyneTec.Unity3D.Pages.NavigationControllerBase.Pages.Count - 2; i >= 1; i--)
            {
                Assets.CyneTec.Unity3D.Pages.NavigationControllerBase.Pages.RemoveAt(i);
            }

            Assets.CyneTec.Unity3D.Pages.NavigationControllerBase.CurrentPageIndex =
                Assets.CyneTec.Unity3D.Pages.NavigationControllerBase.Pages.Count - 1;
        }

        /// <summary>
        /// An empty garage that was never reset hides the button whatever `show` says. In every
        /// other case `show` decides visibility. A shown button is gray and untappable when the
        /// garage is empty, and in colour and tappable otherwise. For example, an empty garage
        /// after a reset with show true gives a visible gray button.
        /// </summary>
        void ShowResetButtonIfNeed(bool show)
        {
            if (RewardsDataManager.Instance.IsGarageEmpty && !Application.AppOptions.RewardsWasResetted)
            {
                ResetButton.gameObject.SetActive(false);
            }
            else
            {
                ResetButton.gameObject.SetActive(show);
                if (show)
                {
                    if (RewardsDataManager.Instance.IsGarageEmpty)
                    {
                        MakeResetButtonGray();
                    }
                    else
                    {
                        MakeResetButtonColorful();
                    }
                }
            }
        }

        void MakeResetButtonGray()
        {
            var texture = ResetButton.GetComponent<NGUI.Scripts.UI.UITexture>();
            texture.material = GrayscaleMaterial;

            ResetButton.gameObject.SetActive(false);
            ResetButton.gameObject.SetActive(true);

            // With the collider off, the gray button cannot be tapped again, so an empty garage
            // cannot be reset twice.
            ResetButton.GetComponent<Collider>().enabled = false;
        }

        void MakeResetButtonColorful()
        {
            var texture = ResetButton.GetComponent<NGUI.Scripts.UI.UITexture>();
            // A null material returns the texture from the grayscale look to its normal one.
            texture.material = null;

            ResetButton.gameObject.SetActive(false);
            ResetButton.gameObject.SetActive(true);

            ResetButton.GetComponent<Collider>().enabled = true;
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);

            Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
            Application.MediaPlayer.MakeBackgroundMusicQuiet();

            // Cleared on entry in case a room slide was cut off by CancelAllAnimations before its
            // Completed handler could run; otherwise swipes and room buttons would stay blocked.
            _isRoomNavigationRun = false;

            MakeNavigationButtonColorful();

            // Any argument that is not a GarageEnterArgs, null included, opens the page in watch
            // mode with no new toy.
            _enterMode = arg as GarageEnterArgs ?? new GarageEnterArgs { EnterMode = GarageEnterArgs.GarageEnterMode.WatchMode, ToyData = String.Empty };

            switch (_enterMode.EnterMode)
            {
                case GarageEnterArgs.GarageEnterMode.WatchMode:

                    Tommy.gameObject.SetActive(false);

                    _newToyObject = null;

                    // Toys are drawn before GoToRightRoom because that method counts only active
                    // toys under each room object.
                    DrawToysWithoutNew();
                    GoToRightRoom();

                    HidePlayButton();
                    ShowResetButtonIfNeed(true);

                    HomeButton.gameObject.SetActive(true);

                    break;

                case GarageEnterArgs.GarageEnterMode.NewToyAppearingMode:

                    Tommy.gameObject.SetActive(false);

                    // The page starts in the room opposite the new toy; OnNavigatedToCompleted
                    // then slides over to it. For example, a toy placed under Backjard snaps the
                    // view to the garage, and 0.5 s later it slides to the backyard.
                    _newToyId = _enterMode.ToyData;

                    Debug.Log("New toy id = " + _newToyId);

                    if (_newToyId != null)
                    {
                        _newToyObject = Toys.Find(t => t.Id == _newToyId);
                        if (_newToyObject.transform.parent == Backjard.transform)
                        {
                            GoToGarage();
                        }
                        else
                        {
                            GoToBackjard();
                        }
                    }
                    else
                    {
                        GoToRightRoom();
                    }

                    // The new toy stays hidden here; PresentNewToy reveals it later.
                    DrawToysWithoutNew();
                    ShowResetButtonIfNeed(false);
                    // The play button appears at once but without its attention animation, which
                    // starts only after the presentation.
                    ShowPlayButtonAndHint(false);

                    HomeButton.gameObject.SetActive(false);

                    break;

                case GarageEnterArgs.GarageEnterMode.TommyPresentMode:

                    Tommy.gameObject.SetActive(true);

                    DrawToysWithoutNew();
                    GoToRightRoom();
                    ShowPlayButtonAndHint(false);
                    ShowResetButtonIfNeed(false);

                    HomeButton.gameObject.SetActive(false);

                    break;

            }
        }

        void HidePlayButton()
        {
            GoSelectToysButton.SetActive(false);
            GoSelectToysButtonAnimator.enabled = false;
        }

        void ShowPlayButtonAndHint(bool animateHint)
        {
            // UpdateNextPage runs first so the play button's click handler sees the current target
            // page.
            UpdateNextPage();

            GoSelectToysButton.SetActive(true);
            GoSelectToysButtonAnimator.enabled = animateHint;
        }

        /// <summary>
        /// Uses the page's own emptiness checks, which count active toy objects in each room, so
        /// toys must be drawn first. The backyard is chosen only when the garage shows nothing and
        /// the backyard shows something; otherwise the garage is used, even when both are empty.
        /// </summary>
        private void GoToRightRoom()
        {
            if (IsGarageEmpty && !IsBackjardEmpty)
            {
                GoToBackjard();
            }
            else
            {
                GoToGarage();
            }
        }

        public override void OnNavigatedToCompleted()
        {
            switch (_enterMode.EnterMode)
            {
                case GarageEnterArgs.GarageEnterMode.WatchMode:

                    ShowGoToRoomHint();
                    break;

                case GarageEnterArgs.GarageEnterMode.NewToyAppearingMode:

                    // The toy is presented 1.75 s after entry. By then the room slide, which
                    // starts after 0.5 s and lasts 1 s, has finished.
                    gameObject.PerformAfterDelay(PresentNewToy, TimeSpan.FromSeconds(1.75));

                    if (_newToyId != null)
                    {
                        _newToyObject = Toys.Find(t => t.Id == _newToyId);
                        if (_newToyObject.transform.parent == Backjard.transform)
                        {
                            AnimateToBackjard(TimeSpan.FromSeconds(0.5));
                        }
                        else
                        {
                            AnimateToGarage(TimeSpan.FromSeconds(0.5));
                        }
                    }

                    break;

                case GarageEnterArgs.GarageEnterMode.TommyPresentMode:

                    PlayIntro();

                    break;
            }

            base.OnNavigatedToCompleted();
        }

        void ShowGoToRoomHint()
        {
            // Each hint plays once per page instance. It only plays when the other room has
            // something to see. A fresh timer each call, so the handler of an earlier call never
            // ticks again.
            Destroy(_goToRoomHintTimer);
            _goToRoomHintTimer = gameObject.AddComponent<DispatcherTimer>();
            _goToRoomHintTimer.Interval = TimeSpan.FromSeconds(2);
            // At most one of these two branches can match, because _currentRoom holds a single
            // room. The hint shows the other room only when that room has active toys.
            if (_currentRoom == Room.Garage && !_goToBackyardHintPlayed && !IsBackjardEmpty)
            {
                _goToRoomHintTimer.Tick += (sender, args) =>
                {
                    _goToBackyardHintPlayed = true;
                    PlayGoToBackyardHint();
                };

                _goToRoomHintTimer.Begin();
            }

            if (_currentRoom == Room.Backyard && !_goToGarageHintPlayed && !IsGarageEmpty)
            {
                _goToRoomHintTimer.Tick += (sender, args) =>
                {
                    _goToGarageHintPlayed = true;
                    PlayGoToGarageHint();
                };

                _goToRoomHintTimer.Begin();
            }
        }

        void PlayGoToGarageHint()
        {
            Application.MediaPlayer.PlaySound("rewards/Hint_roomGarage");

            TapHintHand.Init(new Vector2(0.5f, 0), GoToGaragePartButton.transform.position,
                            TimeSpan.FromSeconds(1),
                            inactiveIfNotVisible: false);

            TapHintHand.Play();
        }

        void PlayGoToBackyardHint()
        {
            Application.MediaPlayer.PlaySound("rewards/Hint_roomBackyard");

            TapHintHand.Init(new Vector2(-0.5f, 0), GoToBackyardPartButton.transform.position,
                            TimeSpan.FromSeconds(1),
                            inactiveIfNotVisible: false);

            TapHintHand.Play();
        }

        /// <summary>
        /// Clearing the new-toy fields keeps a later DrawToysWithoutNew from hiding a toy left over
        /// from this visit.
        /// </summary>
        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();

            Application.MediaPlayer.StopAllSounds();
            Application.MediaPlayer.StopAllSoundEffects();

            Application.MediaPlayer.Clear();

            _newToyId = null;
            _enterMode = null;
            _newToyObject = null;

            CancelAllAnimations();
        }

        void ResetToys()
        {
            RewardsDataManager.Instance.ResetAllRewards();
            // After a reset the play button is shown with its attention animation, since there is
            // nothing left to watch.
            ShowPlayButtonAndHint(true);
        }

        void DisappearToysAnimating()
        {
            foreach (var toy in Toys)
            {
                toy.DisappearAnimating(null);
            }
        }
        /// <summary>
        /// Removes every Storyboard component on this object, so a room slide in progress stops
        /// where it is. It also stops the repeating play hint, the room-hint timer and the tap
        /// hand.
        /// </summary>
        void CancelAllAnimations()
        {
            var storyboards = gameObject.GetComponents<Storyboard>();
            foreach (var storyboard in storyboards)
            {
                Destroy(storyboard);
            }

            _repeatButtonPlayHint.Stop();

            _goToRoomHintTimer.Stop();

            TapHintHand.Stop();
        }

        /// <summary>
        /// When the data manager reports an empty garage, every toy is hidden. Otherwise a toy is
        /// shown only when its Id appears in the data manager's Garage list, and the toy that is
        /// about to be presented stays hidden even if it is in the list.
        /// </summary>
        void DrawToysWithoutNew()
        {
            if (RewardsDataManager.Instance.IsGarageEmpty)
            {
                foreach (var garageToy in Toys)
                {
                    garageToy.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (var garageToy in Toys)
                {
                    if (garageToy.Id == _newToyId)
                    {
                        _newToyObject.gameObject.SetActive(false);
                        continue;
                    }

                    if (RewardsDataManager.Instance.Garage.Find(toy => toy.Id == garageToy.Id) != null)
                    {
                        garageToy.gameObject.SetActive(true);
                    }
                    else
                    {
                        garageToy.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// With no current reward the next step is picking blueprints; otherwise it is the game
        /// menu.
        /// </summary>
        void UpdateNextPage()
        {
            if (RewardsDataManager.Instance.CurrentReward == null)
            {
                _nextPage = SelectBlueprintsPage;
            }
            else
            {
                _nextPage = GameMenuPage;
            }
        }

        void PlayIntro()
        {
            Tommy.Wave();

            // The spoken intro is skipped when it has already played or the garage is full. In
            // that case navigation is checked after a fixed 2.8 s.
            if (_playVoiceIntro && !RewardsDataManager.Instance.IsGarageFull)
            {
                Application.MediaPlayer.DeferredSoundPlay("rewards/Intro_garage", 2800, () =>
                {
                    _playVoiceIntro = false;
                    // The intro flag is cleared only when the sound's callback runs. The
                    // navigation check then runs with no further delay.
                    StartCoroutine(TryNavigateToNextPage(TimeSpan.Zero));
                }, false);
            }
            else
            {
                StartCoroutine(TryNavigateToNextPage(TimeSpan.FromMilliseconds(2800)));
            }
        }

        /// <summary>
        /// Runs as a coroutine after Tommy's intro. With no toys to show, it leaves for the next
        /// page and trims the history. With toys to show, it reveals the reset and play buttons and
        /// starts the repeating play-button hint.
        /// </summary>
        private System.Collections.IEnumerator TryNavigateToNextPage(TimeSpan delay)
        {
            yield return new WaitForSeconds((float)delay.TotalSeconds);

            if (RewardsDataManager.Instance.IsGarageEmpty)
            {
                EntryPointBase.NavigationController.NavitageTo(_nextPage);

                RemovePagesToMain();
            }
            else
            {
                ShowResetButtonIfNeed(true);

                ShowPlayButtonAndHint(true);
                _repeatButtonPlayHint.Start();
            }
        }

        void PresentNewToy()
        {
            // Everything after the presentation runs in its completion callback, so the buttons
            // and room hint appear only once the toy is fully shown.
            _newToyObject.PresentAsNew(() =>
            {
                _newToyId = null;
                _newToyObject = null;

                ShowResetButtonIfNeed(true);

                // A toy that fills the garage plays the "assembled all" sound first, then Tommy's
                // ThumbsUp with 2. A later presentation while still full skips both and shows the
                // buttons straight away. A toy that leaves the garage not full calls ThumbsUp with
                // 1 and re-arms the sound.
                if (RewardsDataManager.Instance.IsGarageFull)
                {
                    if (_sayAboutGarageFull)
                    {
                        _sayAboutGarageFull = false;
                        Application.MediaPlayer.PlaySound("rewards/Garage_AssembledAll", () => 
                        {
                            Tommy.ThumbsUp(2, () =>
                            {
                                ShowPlayButtonAndHint(true);
                                ShowGoToRoomHint();
                            });
                        }, false);
                    }
                    else
                    {
                        ShowPlayButtonAndHint(true);
                        ShowGoToRoomHint();
                    }
                }
                else
                {
                    _sayAboutGarageFull = true;

                    Tommy.ThumbsUp(1, () =>
                    {
                        ShowPlayButtonAndHint(true);
                        ShowGoToRoomHint();
                    });
                }
            });
        }

        /// <summary>
        /// Tracks one pointer at a time. The first pointer that is not lifting is recorded with its
        /// start position. A later Move counts as a swipe once it goes farther than 10% of screen
        /// height and more sideways than up or down. For example, on a 1080-pixel-high screen the
        /// limit is 108; a delta of (150, 40) has a magnitude of about 155, so in the garage it
        /// slides to the backyard.
        /// </summary>
        void OnManipulateReport(object sender, List<Pointer> pointes)
        {
            if (_isRoomNavigationRun)
            {
                return;
            }

            if (_activPointerId == null)
            {
                var pointer = pointes.FirstOrDefault(a => a.Action != PointerActionEnum.Up);

                if (pointer == null)
                {
                    return;
                }

                _activPointerId = pointer.Id;

                _startManipulationPosition = pointer.Position;
            }
            else
            {
                var pointer = pointes.FirstOrDefault(a => a.Id == _activPointerId.Value);

                if (pointer == null)
                {
                    // A tracked pointer missing from the report ends tracking, so the next report
                    // can pick a new pointer.
                    _activPointerId = null;

                    return;
                }

                if (pointer.Action == PointerActionEnum.Move)
                {
                    Vector3 delta = pointer.Position - _startManipulationPosition;

                    if (delta.magnitude > Screen.height * 0.1 &&
                        Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                    {
                        float signX = Mathf.Sign(delta.x);

                        // Dragging right moves from garage to backyard, and dragging left moves
                        // back. A swipe toward the room already shown changes nothing.
                        if (signX > 0 && _currentRoom == Room.Garage)
                        {
                            AnimateToBackjard(TimeSpan.Zero);
                            StopGoToRoomHint();
                        }
                        else if (signX < 0 && _currentRoom == Room.Backyard)
                        {
                            AnimateToGarage(TimeSpan.Zero);
                            StopGoToRoomHint();
                        }

                        // Tracking ends after any qualifying swipe, even one that changed nothing,
                        // so one drag cannot trigger twice.
                        _activPointerId = null;
                    }
                }

                if (pointer.Action == PointerActionEnum.Up)
                {
                    _activPointerId = null;
                }
            }
        }

        void StopGoToRoomHint()
        {
            _goToRoomHintTimer.Stop();
            TapHintHand.Stop();
            // Both hint sounds are stopped because the caller does not know which hint, if any, is
            // playing.
            Application.MediaPlayer.StopSound("rewards/Hint_roomGarage");
            Application.MediaPlayer.StopSound("rewards/Hint_roomBackyard");
        }

        void AnimateToGarage(TimeSpan beginTime)
        {
            _currentRoom = Room.Garage;

            // The button for the room being entered is disabled and the other one enabled, so only
            // a tap toward the other room does anything.
            GoToBackyardPartButton.GetComponent<BoxCollider>().enabled = true;
            GoToGaragePartButton.GetComponent<BoxCollider>().enabled = false;

            AnimateToRoom(0, null, beginTime);
        }

        /// <summary>
        /// Snaps without animation and ignores _isRoomNavigationRun. It is used on entry, where the
        /// page must start in place.
        /// </summary>
        void GoToGarage()
        {
            _currentRoom = Room.Garage;

            GoToBackyardPartButton.GetComponent<BoxCollider>().enabled = true;
            GoToGaragePartButton.GetComponent<BoxCollider>().enabled = false;

            PageLayout.transform.localPosition = Vector3.zero;
        }

        void GoToBackjard()
        {
            _currentRoom = Room.Backyard;

            GoToBackyardPartButton.GetComponent<BoxCollider>().enabled = false;
            GoToGaragePartButton.GetComponent<BoxCollider>().enabled = true;

            // 1690 is the backyard position; AnimateToBackjard slides to the same value.
            PageLayout.transform.localPosition = new Vector3(1690, 0);
        }

        void AnimateToBackjard(TimeSpan beginTime)
        {
            _currentRoom = Room.Backyard;

            GoToBackyardPartButton.GetComponent<BoxCollider>().enabled = false;
            GoToGaragePartButton.GetComponent<BoxCollider>().enabled = true;

            AnimateToRoom(1690, null, beginTime);
        }

        bool IsGarageEmpty
        {
            // Passing false counts only active toys, so hidden toys make a room count as empty.
            get { return Garage.GetComponentsInChildren<GarageToy>(false).Length == 0; }
        }

        bool IsBackjardEmpty
        {
            get { return Backjard.GetComponentsInChildren<GarageToy>(false).Length == 0; }
        }

        /// <summary>
        /// Slides PageLayout from its current x to targetX over one second with quadratic ease
        /// in-out. The delay is passed to BeginTime negated. Each tick writes x into the layout and
        /// sets y to 0. A call made while a slide runs returns at once. Completed clears the
        /// running flag and then calls the optional callback.
        /// </summary>
        void AnimateToRoom(float targetX, Action callback, TimeSpan delay)
        {
            if (_isRoomNavigationRun)
            {
                return;
            }

            _isRoomNavigationRun = true;

            if (_storyboard != null)
            {
                // Only one room slide is kept; the earlier storyboard component is removed before
                // a new one is added.
                Destroy(_storyboard);
            }

            _storyboard = gameObject.AddComponent<Storyboard>();

            var animation = new DoubleAnimation
            {
                From = PageLayout.transform.localPosition.x,
                To = targetX,
                Duration = TimeSpan.FromSeconds(1),
                BeginTime = -delay,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };

            animation.Tick += x => PageLayout.transform.localPosition = new Vector3((float)x, 0);

            _storyboard.Children.Add(animation);
            _storyboard.Completed += (sender, args) =>
            {
                _isRoomNavigationRun = false;

                if (callback != null)
                {
                    callback();
                }
            };
            _storyboard.Begin();
        }
    }

    /// <summary>
    /// Navigation argument for the garage page. In NewToyAppearingMode, ToyData carries the new
    /// toy's Id, which is matched against GarageToy.Id.
    /// </summary>
    public class GarageEnterArgs
    {
        public enum GarageEnterMode
        {
            WatchMode,
            NewToyAppearingMode,
            TommyPresentMode
        }

        public GarageEnterMode EnterMode { get; set; }
        public string ToyData { get; set; }
    }
}
