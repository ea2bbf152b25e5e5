/*
 * Runs the make-words activity: each task shows a picture of a word and a row of 3D letter cubes
 * that the child rotates until they spell it, then taps submit. Awake and Start build the cube and
 * data managers, the hint repeaters and the layout; OnNavigatedTo loads the round and first task,
 * and OnNavigatedToCompleted starts the intro sound, the hints and the cube camera. A cube
 * rotation switches between the cube swipe hint and the submit hint. A correct submit advances the
 * data manager, animates the cubes and then the progress bar, and finally shows the next task or
 * the achievement. Reward counting is left to the base page, reached through the two delegates set
 * in Awake.
 */
using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.HandHint;
using Assets.CyneTec.Unity3D.HandHint.Swipe;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using reading.Scripts.Models.MakeWords;
using reading.Scripts.Models.Rewards;

namespace reading.Scripts.Pages {
    public class MakeWordsPage : RewardablePageBase {
        public GameObject Cube3DPrefab;
        /// <summary>
        /// Design resolution that ScaleContainerWidget measures the screen against, together with
        /// InitScale.
        /// </summary>
        public Vector2 InitScreenSize = new Vector2(800, 480);
        public float InitScale = 1.2f;
        public UIAtlas CubesAtlas;
        public reading.Scripts.Models.MakeWords.Canvas Canvas;
        public UIWidget CubeContainerWidget;
        public BoxCollider SubmitButton;
        public Camera Camera3D;

        public TapHandHint TapHandHint;
        private RepeatHint _repeatOkHintHand;
        private DispatcherTimer _tapPictureHintTimer;

        public SwipeHandHint CubeSwipeHintHand;
        private RepeatHint _repeatCubeHindHand;

        private MakeWordTask _currentTask;
        private MakeWordsDataManager _dataManager;
        private CubesManager _cubesManager;

        private bool _firstOkHintHand = true;
        private bool _firstCubeHintHand = true;
        private bool _playIntro = true;

        /// <summary>
        /// Words solved since the data manager's round last advanced; it is compared with
        /// GetPassedLevelsForReward to decide when NextRound is called.
        /// </summary>
        private int _wordsCompletedInRound;

        protected override void Awake() {
            _cubesManager = new CubesManager(Cube3DPrefab);
            _dataManager = new MakeWordsDataManager();

            // These delegates are assigned before base.Awake because the base Awake reads
            // GetPassedLevelsCount to restore the saved count.
            GetPassedLevelsCount = () => Application.AppOptions.MakeWords_PassedLevelsCountToReward;
            SavePassedLevelsCount = passedLevels => Application.AppOptions.MakeWords_PassedLevelsCountToReward = passedLevels;

            // Each time this hint fires, a right-to-left swipe hand is placed on the first
            // unanswered cube and that cube plays its turn hint.
            _repeatCubeHindHand = new RepeatHint(gameObject, TimeSpan.FromSeconds(3), TimeSpan.FromSeconds(8), 3, () => {
                Cube3D cube = _cubesManager.GetFirstUnansweredCube();
                CubeSwipeHintHand.Init(cube.gameObject.transform.position, UnityEngine.UI.Scrollbar.Direction.RightToLeft, false);
                CubeSwipeHintHand.Play();
                cube.ShowTurnHint();
                return TimeSpan.FromSeconds(2);
            });

            base.Awake();
        }

        protected override void Start() {
            base.Start();

            // ScaleContainerWidget must run before TuneCamera3DViewPortRect, which reads the
            // container's localScale to size the 3D camera viewport.
            ScaleContainerWidget();
            TuneCamera3DViewPortRect();
            InitRepeatHintHand();

            // After every rotation the picture tap hint is dropped. A solved word swaps the cube
            // hint for the submit-button hint; otherwise the submit hint stops and the cube hint
            // restarts with an eight-second delay.
            _cubesManager.CubeRotated += (sender, args) => {
                StopTapPictureHandHint();
                if (_cubesManager.IsTaskSolved()) {
                    StartOkHintHand();
                    StopRepeatCubeHandHint();
                }
                else {
                    StopOkHintHand();
                    ShowRepeatCubeHandHint(TimeSpan.FromSeconds(8));
                }
            };
        }

        protected override void Update() {
            base.Update();

            // Every frame the container's local x is set to minus half the panel's clipped width
            // (finalClipRegion.z); nothing moves until the widget has a panel.
            if (CubeContainerWidget.panel != null) {
                CubeContainerWidget.transform.localPosition =
                    new Vector3(-CubeContainerWidget.panel.finalClipRegion.z/2, 0);
            }
        }

        public override void OnNavigatedTo(object arg) {
            base.OnNavigatedTo(arg);

            FlurryAgent.Instance.logEvent("Started activity #3");

            BlockAllTouches(false);

            // Each visit starts the in-round word count from zero, and the data manager is
            // initialized before ShowTask reads the first task from it.
            _wordsCompletedInRound = 0;

            _dataManager.Init();
            ShowTask(true);
            Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
            Application.MediaPlayer.MakeBackgroundMusicQuiet();

            // The cube camera stays off during the navigation transition and is switched back on
            // in OnNavigatedToCompleted.
            Camera3D.enabled = false;

            // reward related
            PassedLevelsForReward = _dataManager.GetPassedLevelsForReward();
            if (ProgressBar != null) {
                ProgressBar.DrawProgressItems();
            }
        }

        public override void OnNavigatedToCompleted() {
            base.OnNavigatedToCompleted();

            // The intro plays on each visit until the callback passed to DeferredSoundPlay clears
            // _playIntro.
            if (_playIntro) {
                Application.MediaPlayer.DeferredSoundPlay("act3/makewords", 500, () => _playIntro = false, true);
                ShowTapPictureHandHint(TimeSpan.FromSeconds(4));
            }

            // The first visit starts the cube hint after three seconds, later visits after eight.
            if (_firstCubeHintHand) {
                _firstCubeHintHand = false;
                ShowRepeatCubeHandHint(TimeSpan.FromSeconds(3));
            }
            else {
                ShowRepeatCubeHandHint(TimeSpan.FromSeconds(8));
            }

            Camera3D.enabled = true;
        }

        private void ShowTapPictureHandHint(TimeSpan delay) {
            // The earlier timer component is destroyed so that a repeated call does not leave two
            // timers firing the tap hint.
            if (_tapPictureHintTimer != null) {
                Destroy(_tapPictureHintTimer);    
            }
            _tapPictureHintTimer = gameObject.AddComponent<DispatcherTimer>();

            _tapPictureHintTimer.Interval = delay;
            _tapPictureHintTimer.Tick += (sender, args) => {
                // The hand taps from a point offset left of and below the picture toward the
                // picture's centre.
                TapHandHint.Init(Canvas.transform.position - new Vector3(0.40f, 0.1f), Canvas.transform.position, TimeSpan.FromSeconds(0.75), false);
                TapHandHint.Play();
            };
            _tapPictureHintTimer.Begin();
        }

        private void StopTapPictureHandHint() {
            if (_tapPictureHintTimer != null) {
                _tapPictureHintTimer.Stop();    
            }

            TapHandHint.Stop();
        }


        public override void OnNavigatedFrom() {
            base.OnNavigatedFrom();
            
            Application.MediaPlayer.StopAllSounds();
            Application.MediaPlayer.StopAllSoundEffects();
            Application.MediaPlayer.Clear();
            _cubesManager.StopAllAnimations();
            Camera3D.enabled = false;
            Canvas.Unload();
            StopTapPictureHandHint();
        }

        private void ShowRepeatCubeHandHint(TimeSpan delay) {
            _repeatCubeHindHand.StartWithFirstInterval(delay);
        }

        private void StopRepeatCubeHandHint() {
            _repeatCubeHindHand.Stop();
            CubeSwipeHintHand.Stop();
        }

        private void ShowTask(bool firstTime) {
            // Passing false re-enables the submit button and picture taps; BlockAllTouches never
            // re-enables cube touch, so this call leaves it as it is.
            BlockAllTouches(false);
            MakeNavigationButtonColorful();

            _currentTask = _dataManager.GetCurrentTaks();

            // Only the first task of a visit sets the texture with firstTime true; later tasks
            // flip the canvas to reveal the new picture.
            Canvas.SetTexture("Images/Things/" + _currentTask.Word, firstTime);
            if (!firstTime) {
                Canvas.StartFlipping();
            }

            // Called after the texture changes so the previous word's picture can be released.
            Resources.UnloadUnusedAssets();

            // The cubes and word are assigned before AttachCubes builds the cubes inside the
            // container.
            _cubesManager.MakeWordCubes = _currentTask.Cubes;
            _cubesManager.Word = _currentTask.Word;
            _cubesManager.AttachCubes(CubeContainerWidget, _dataManager.GetUnknownLetters());
        }

        private void InitRepeatHintHand() {
            // Each time this hint fires, a tap hand moves to the submit button; the first firing
            // clears _firstOkHintHand.
            _repeatOkHintHand = new RepeatHint(gameObject, TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10), 3, () => {
                _firstOkHintHand = false;
                TapHandHint.Init(new Vector2(0, 0.2f), SubmitButton.transform.position, TimeSpan.FromSeconds(1), false);
                TapHandHint.Play();
                return TimeSpan.FromSeconds(4);
            });
        }

        private void StopOkHintHand() {
            TapHandHint.Stop();
            if (_repeatOkHintHand != null) {
                _repeatOkHintHand.Stop();
            }
        }

        private void StartOkHintHand() {
            StopTapPictureHandHint();

            // Until the first submit hint has been shown, the hint starts after two seconds; later
            // starts use the RepeatHint's own first interval.
            if (_firstOkHintHand) {
                _repeatOkHintHand.StartWithFirstInterval(TimeSpan.FromSeconds(2));
            }
            else {
                _repeatOkHintHand.Start();
            }
        }

        public void OnTapTaskImage() {
            Application.MediaPlayer.DeferredSoundPlay("shared/act4_5_6_word_" + _currentTask.Word, 0, true);
        }

        public void OnTapSubmitAnswer() {
            StopOkHintHand();

            // IncreasePassedLevelCount runs before TryGiveRewardPiece because the reward check
            // reads the new count through CycleFinished. With 3 levels per reward and 2 saved, the
            // third solve makes the count 3, the cycle is finished and a piece is given.
            if (_cubesManager.IsTaskSolved()) {
                _wordsCompletedInRound++;
                IncreasePassedLevelCount();
                TryGiveRewardPiece();

                // With an achievement pending, the round advances and the home button turns gray
                // until ShowTask recolours it; otherwise the round advances once the in-round
                // count reaches the per-reward level count.
                if (NeedShowAchivement) {
                    _dataManager.NextRound();
                    _wordsCompletedInRound = 0;
                    MakeNavigationButtonGray();
                }
                else if (_wordsCompletedInRound >= _dataManager.GetPassedLevelsForReward()) {
                    _dataManager.NextRound();
                    _wordsCompletedInRound = 0;
                }

                _dataManager.NextWordInRound();
                BlockAllTouches(true);
                // Touches stay blocked through the solve animation and the progress bar animation.
                // FinalizeTask then shows the achievement or the next task, and ShowTask unblocks
                // the button and the picture.
                _cubesManager.AnimateSolvedTask(() => {
                    AnimateUpdateProgressBar(FinalizeTask, TimeSpan.Zero);
                });
            }
            else {
                Application.MediaPlayer.PlayIncorrectSound();
            }
        }

        private void BlockAllTouches(bool value) {
            SubmitButton.enabled = !value;
            Canvas.SetTouchDetection(!value);
            if (value) {
                _cubesManager.DisableTouchOfCubes();
            }
        }

        private void FinalizeTask() {
            if (NeedShowAchivement) {
                ShowAchievement();
                return;
            }

            ShowTask(false);
        }

        /// <summary>
        /// Scales the cube container so the design size fits the screen, fitting to height when the
        /// screen is wider than the design ratio and to width otherwise. With 800x480 and InitScale
        /// 1.2: on 1280x720 (1.78 &gt; 1.67) the scale is 1.2*720/480 = 1.8; on 1024x768 (1.33) it
        /// is 1.2*1024/800 = 1.536.
        /// </summary>
        private void ScaleContainerWidget() {
            float screenAspectRatio = (float) Screen.width/Screen.height;
            float initAspectRatio = InitScreenSize.x/InitScreenSize.y;
            float scale;
            if (screenAspectRatio > initAspectRatio) {
                scale = InitScale*Screen.height/InitScreenSize.y;
            }
            else {
                scale = InitScale*Screen.width/InitScreenSize.x;
            }

            CubeContainerWidget.transform.localScale = new Vector3(scale, scale, scale);
        }

        /// <summary>
        /// Sets the 3D camera's normalized viewport to the container's scaled size, centred
        /// horizontally and 2% above the bottom. For a 1280-wide screen and a 400-wide container at
        /// scale 1.8, the width is 720/1280 = 0.5625 and x = (1280-720)/2560 = 0.21875.
        /// </summary>
        private void TuneCamera3DViewPortRect() {
            float cubesContainerScale = CubeContainerWidget.transform.localScale.x;
            var widgetSize = new Vector2(CubeContainerWidget.width*cubesContainerScale,
                CubeContainerWidget.height*cubesContainerScale);

            Camera3D.rect = new Rect((Screen.width - widgetSize.x)/(2*Screen.width), 0.02f, widgetSize.x/Screen.width,
                widgetSize.y/Screen.height);
        }
    }
}
