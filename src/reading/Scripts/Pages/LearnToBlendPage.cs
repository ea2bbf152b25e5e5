/*
 * Runs a word-blending activity in which each task writes one word from
 * ListWords.LearnToBlendWordList into the Letters slots, and the user taps the Turtle to carry it
 * across in one of three modes (Cane, Sneakers, Skateboard) built in InitializeModes, each with
 * its own animation duration, sound and callbacks. A tap while the turtle is at its start runs the
 * animation with AfterTommyCrossedBridge as the finishing callback. A later tap returns the turtle
 * and then advances the tutorial, moves to the next word after a Skateboard pass, or hints toward
 * another mode. While AppOptions.TutorialIsFinished is false, _tutorialWaitingMode,
 * ModesPassedCount and TutorialBridgeCrossed decide which mode taps are accepted, and the
 * Block...IfNeed checks turn rejected taps into hints. Hints are repeating RepeatHint objects plus
 * one-shot DispatcherTimer components added to this GameObject, cancelled by StopAllHints and
 * StopAllModeHints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.ProgressTools;
using Assets.CyneTec.Unity3D.Timer;
using reading.Scripts.Models;
using reading.Scripts.Models.LearnToBlend;
using UnityEngine;

namespace reading.Scripts.Pages
{
    public class LearnToBlendPage : RewardablePageBase
    {
        /// <summary>
        /// Index into LearnToBlendWordList. OnNavigatedTo loads it from
        /// AppOptions.CurrentWordIndex, OnNavigatedFrom stores it back, and NextTask wraps it to 0
        /// past the end of the list.
        /// </summary>
        private int _currentTaskIndex;
        public GameObject NavigationControls;
        public GameObject NextTaskButton;
        public Turtle Turtle;
        public Airplane Airplane;
        public Letter[] Letters;
        public UIModeButton[] ModeButtons;
        public AudioClip WalkWithoutShoesSound;
        public AudioClip WalkInShoesSound;
        public AudioClip ScateboardingSound;
        /// <summary>
        /// True while a turtle crossing animation runs. OnPressTurtle ignores taps while it is set,
        /// and CompletePass clears it.
        /// </summary>
        public bool IsAnimate;
        /// <summary>
        /// Set after a crossing while the tutorial is unfinished. The current mode's
        /// AfterTommyPressedAction reads it to decide whether to unlock the next mode, and then
        /// clears it.
        /// </summary>
        public bool TutorialBridgeCrossed;
        /// <summary>
        /// Count of tutorial modes unlocked beyond the first. A mode button with index i is usable
        /// only when i &lt;= ModesPassedCount, so a value of 1 allows buttons 0 and 1 and blocks
        /// button 2.
        /// </summary>
        public int ModesPassedCount;
        public Assets.CyneTec.Unity3D.HandHint.Tap.TapHandHint HandHint;

        private RepeatHint _tapOnTommyCombineHint;
        private RepeatHint _tapOnModeCombineHint;
        /// <summary>
        /// The mode the tutorial expects the user to pick next. When it is non-null,
        /// BlockTapOnTommyIfNeed and BlockModeChangingIfNeed compare taps against it.
        /// </summary>
        private Mode _tutorialWaitingMode;
        private DispatcherTimer _tapOnModeHintTimer;
        private DispatcherTimer _tapOnTommyHintTimer;

        private string ItemName()
        {
            // Joins every slot's LetterName in array order, so slots holding "s", "u", "n" give
            // "sun". The result is handed to the airplane after a Skateboard crossing.
            return Letters.Aggregate(string.Empty, (current, letter) => current + letter.LetterName);
        }

        public UIModeButton ModeButtonByType(ModeType modeType)
        {
            // LINQ First throws InvalidOperationException when no button has the requested type,
            // so every ModeType used here needs a matching button in ModeButtons.
            return ModeButtons.First(b => b.ModeType == modeType);
        }

        private void DrawCurrentTask()
        {
            // Splits the word into one-character strings and writes them into the first
            // word-length slots. For "sun", Letters[0..2] become "s", "u", "n", and any later
            // slots are not written.
            var word = ListWords.LearnToBlendWordList.ElementAt(_currentTaskIndex);
            var letters = word.ToCharArray().Select(c => c.ToString()).ToArray();
            for (var j = 0; j < letters.Length; j++)
            {
                Letters[j].LetterName = letters[j];
            }
                      
            Turtle.MoveToInitialPosition();
            // Pairs with MakeNavigationButtonGray in AfterTommyCrossedBridge, which grays the
            // button when an achievement is pending.
            MakeNavigationButtonColorful();
        }

        public void NextTask()
        {
            _currentTaskIndex++;
            // Wraps around at the end of the list. With 10 words, index 9 becomes 10 and then
            // resets to 0.
            if (_currentTaskIndex >= ListWords.LearnToBlendWordList.Count)
            {
                _currentTaskIndex = 0;
            }

            DrawCurrentTask();
        }

        public override void OnNavigatedTo(object arg)
        {
            FlurryAgent.Instance.logEvent("Started activity #1");
            base.OnNavigatedTo(arg);
            StopAllHintHands();
            // Copies the persisted tutorial progress into the field that the button-enabling logic
            // below and SetModesControlToState both read.
            ModesPassedCount = Application.AppOptions.ModesPassedCount;
            var inTutorial = !Application.AppOptions.TutorialIsFinished;
            // Starts at 1, so the first (Cane) button is never disabled here. A button is enabled
            // when the tutorial is finished or when i <= ModesPassedCount. For example, in the
            // tutorial with a count of 0, buttons 1 and 2 are disabled.
            for (var i = 1; i < ModeButtons.Length; i++)
                ModeButtons[i].IsEnabled = !inTutorial || !(i > ModesPassedCount);

            if (Application.AppOptions.TutorialIsFinished)
            {
                NextTaskButton.SetActive(true);
                // Once the tutorial is finished, every visit starts in Cane mode with the
                // next-task button visible.
                ModeButtonByType(ModeType.Cane).OnButtonPress();
                Turtle.PrepareForCane();
            }
            else
            {
                NextTaskButton.SetActive(false);
                Turtle.PrepareForTutorial();
                // Uses the persisted count as an index into Mode.Modes (0 Cane, 1 Sneakers, 2
                // Skateboard). This relies on Awake having already filled Mode.Modes.
                _tutorialWaitingMode = Mode.Modes[ModesPassedCount];
            }

            // Restores the saved word before DrawCurrentTask writes it into the letters.
            // TutorialBridgeCrossed is cleared so a crossing from an earlier visit does not count.
            _currentTaskIndex = Application.AppOptions.CurrentWordIndex;
            TutorialBridgeCrossed = false;

            DrawCurrentTask();
            Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
            Application.MediaPlayer.MakeBackgroundMusicQuiet();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            // Moves the progress bar to the bottom when it sits too close to the mode buttons,
            // then resets the airplane and turtle. After that it either hints to tap the turtle or
            // resumes the tutorial.
            MoveProgressBarIfNeed();
            Airplane.MoveToStartPosition();
            Turtle.MoveToInitialPosition();
            if (Application.AppOptions.TutorialIsFinished)
            {
                ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(1));
            }
            else
            {      
                PlayTutorial();
            }
        }

        private void PlayTutorial()
        {
            // Resumes the tutorial at the mode matching the persisted count. Each branch plays
            // that mode's intro and starts a silent repeating hint toward its button, timed after
            // the intro begins.
            Mode.CurrentModeType = Mode.Modes[Application.AppOptions.ModesPassedCount].ModeType;
            if (Mode.CurrentModeType == ModeType.Cane)
            {
                Debug.Log("Tutorial mode = 0 ");
                Application.MediaPlayer.PlaySoundsLine(TimeSpan.FromSeconds(.5), SoundName.LearnToBlendTutorialCaneSoundLine);              
                ShowRepeatModeHint(Mode.CurrentMode, TimeSpan.FromSeconds(9.4), true);
            }
            if (Mode.CurrentModeType == ModeType.Sneakers)
            {
                Debug.Log("Tutorial mode = 1 ");
                Application.MediaPlayer.PlaySound("act1/Intro_sneakers");
                ShowRepeatModeHint(Mode.CurrentMode, TimeSpan.FromSeconds(10), true);
                // Writes the count back unless the stored value is already 2, which is the same
                // guard the Cane mode's AfterTommyPressedAction uses.
                ModesPassedCount = 1;

                if (Application.AppOptions.ModesPassedCount != 2)
                {
                    Application.AppOptions.ModesPassedCount = ModesPassedCount;
                }
            }
            if (Mode.CurrentModeType == ModeType.Skateboard)
            {
                Debug.Log("Tutorial mode = 2 ");                               
                Application.MediaPlayer.PlaySound("act1/Intro_skateboard");
                ShowRepeatModeHint(Mode.CurrentMode, TimeSpan.FromSeconds(10.5), true);
                ModesPassedCount = 2;
                Application.AppOptions.ModesPassedCount = ModesPassedCount;
                // Reaching the Skateboard stage of the tutorial also shows the next-task button.
                NextTaskButton.SetActive(true);
            }
        }

        private void ShowRepeatModeHint(Mode currentMode, TimeSpan firstDelay, bool silent = false)
        {
            // repeatsCount is captured separately by each call. As a result, the voice plays only
            // on the first repetition and only when silent is false. Every caller except
            // BlockTapOnTommyIfNeed passes silent as true.
            var repeatsCount = 0;
            _tapOnModeCombineHint = new RepeatHint(gameObject, firstDelay, TimeSpan.FromSeconds(8),
                int.MaxValue,
                () =>
                {
                    repeatsCount++;
                    ShowModeHint(TimeSpan.Zero, currentMode, repeatsCount == 1 && !silent);
                    // Each repetition shows the hand at once, and this callback returns a 2-second
                    // value to the RepeatHint; the 8-second interval above is passed alongside it.
                    return TimeSpan.FromSeconds(2);
                }
            );
            _tapOnModeCombineHint.Start();
        }
        
        private void MoveProgressBarIfNeed()
        {
            // When the bar is judged to overlap the mode buttons, it switches to the bottom layout
            // and redraws its items.
            if (ProgressBarIntersectsModeButton)
            {
                ProgressBar.Layout = ProgressBarLayout.BottomOfScreen;
                ProgressBar.DrawProgressItems();
            }
        }

        private bool ProgressBarIntersectsModeButton
        {
            // Counts as overlapping when the local y positions of the first button's parent and
            // the progress bar are less than 170 apart.
            get { return Math.Abs(ModeButtons[0].transform.parent.localPosition.y - ProgressBar.transform.localPosition.y) < 170; }
        }

        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            // Saves the word index so the next OnNavigatedTo resumes from the same word.
            Application.AppOptions.CurrentWordIndex = _currentTaskIndex;
            Airplane.MoveToStartPosition();
            Airplane.IsUserInteractionEnabled = false;
            Turtle.IsUserInteractionEnabled = true;
            Turtle.StopAllAnimations();
            Airplane.StopAllAnimations();
            Airplane.MoveToEndPosition();
            // Clears IsAnimate and re-enables the controls. Without this, leaving mid-animation
            // would leave IsAnimate true, and OnPressTurtle would ignore every tap on return.
            CompletePass();
            UnloadLetters();                      
            NavigationControls.SetActive(true);
            Application.MediaPlayer.StopAllSounds();
            Application.MediaPlayer.StopAllSoundEffects();
            Application.MediaPlayer.Finalize();
        }

        private void UnloadLetters()
        {
            // Releases the textures of every letter slot when the page is left.
            for (var i = 0; i < Letters.Length; i++)
            {
                Letters[i].UnloadTextures();
            }
        }

        private void SetModesControlToState(bool state)
        {
            // Enables or disables the next-task collider, the letters and the mode buttons
            // together. A mode button stays usable only when state is true and its index is no
            // more than ModesPassedCount.
            NextTaskButton.GetComponent<BoxCollider>().enabled = state;
            // Runs once per entry in Mode.Modes (three), indexing Letters and ModeButtons with the
            // same i.
            for (var i = 0; i < Mode.Modes.Count; i++)
            {                
                Letters[i].IsUserInteractionEnabled = state;
                ModeButtons[i].IsUserInteractionEnabled = state && !(i > ModesPassedCount);
            }
        }

        private void CompletePass()
        {
            IsAnimate = false;
            SetModesControlToState(true);
        }

        private void AfterTommyCrossedBridge()
        {                                                             
            // A Skateboard crossing finishes the word. The airplane flies in with the word, and
            // when it hides the progress bar animates. After that the turtle hint restarts,
            // controls unlock, the mode's BridgeCrossedAction runs (which ends the tutorial) and
            // navigation returns.
            if (Mode.CurrentModeType == ModeType.Skateboard)
            {
                NavigationControls.SetActive(false);
                // The HideCompleted callback is assigned before FlyToCenter so it is already in
                // place when the airplane finishes. Navigation stays hidden until the callback
                // re-shows it.
                Airplane.HideCompleted = () => AnimateUpdateProgressBar(() =>
                {
                    ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(2));
                    CompletePass();
                    Mode.CurrentMode.BridgeCrossedAction();
                    NavigationControls.SetActive(true);
                    if (NeedShowAchivement)
                    {
                        ShowAchievement();
                    }
                }, TimeSpan.Zero);

                // NeedShowAchivement is read after these two calls, both here and later inside the
                // callback.
                IncreasePassedLevelCount();
                TryGiveRewardPiece();

                if (NeedShowAchivement)
                {
                    MakeNavigationButtonGray();
                }
                Airplane.CurrentItemName = ItemName();
                Airplane.MoveToStartPosition();
                Airplane.FlyToCenter();                                         
            }
            else
            {
                // For Cane and Sneakers, the pass completes at once. In the tutorial, only the
                // first crossing runs the mode's BridgeCrossedAction, and repeat crossings just
                // restart the tap hint.
                CompletePass();
                if (!Application.AppOptions.TutorialIsFinished && !TutorialBridgeCrossed)
                {
                    Mode.CurrentMode.BridgeCrossedAction();                  
                }
                else
                {
                    ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(2));
                }
            }
            // Set after the branch above, so the check at the start of the else branch sees the
            // value from before this crossing.
            if (!Application.AppOptions.TutorialIsFinished)
            {
                TutorialBridgeCrossed = true;
            }
        }

        private void OnPressTurtle()
        {
            // Hints and the hand are cancelled before the IsAnimate check, so any tap clears them
            // even while an animation is running.
            StopAllHints();
            StopAllHintHands();
            if (IsAnimate)
            {
                return;
            }

            Application.MediaPlayer.StopAllSounds();
            if (Turtle.IsTurtleAtInitialPosition)
            {
                // In the tutorial, a tap is refused when the expected mode is not the current one.
                // In that case a hint toward the expected mode button is shown instead.
                if (!Application.AppOptions.TutorialIsFinished && BlockTapOnTommyIfNeed())
                    return;

                // Locks the controls and sets IsAnimate before starting the animation. The
                // duration is the mode's AnimationDuration in milliseconds, and
                // AfterTommyCrossedBridge runs when the animation ends.
                SetModesControlToState(false);
                IsAnimate = true;
                Turtle.AnimateMovingAndSayWord(TimeSpan.FromMilliseconds(Mode.CurrentMode.AnimationDuration),
                    Mode.CurrentMode.SayLettersSeparated, AfterTommyCrossedBridge);
            }
            else
            {            
                // A tap on a turtle that is away from its start returns it there. What happens
                // next depends on the tutorial state and the mode.
                Turtle.MoveToInitialPosition();
                if (!Application.AppOptions.TutorialIsFinished)
                {
                    Mode.CurrentMode.AfterTommyPressedAction();
                }
                else if (Mode.CurrentModeType == ModeType.Skateboard)
                {
                    // After a Skateboard pass, this tap loads the next word and switches back to
                    // Cane through SlowModeChecked, which is subject to the same blocking checks.
                    NextTask();
                    Turtle.PrepareForCane();
                    SlowModeChecked();
                }
                else
                {
                    // Outside the tutorial, a tap after a Cane or Sneakers pass starts a silent
                    // repeating hint toward the mode returned by Mode.NextMode(true).
                    ShowRepeatModeHint(Mode.NextMode(true), TimeSpan.FromSeconds(5), true);
                }
            }

        }

        private void StopAllHints()
        {
            if (_tapOnModeCombineHint != null)
                _tapOnModeCombineHint.Stop();

            if (_tapOnTommyCombineHint != null)
                _tapOnTommyCombineHint.Stop();

            if (_tapOnModeHintTimer != null)
                _tapOnModeHintTimer.Stop();

            if (_tapOnTommyHintTimer != null)
                _tapOnTommyHintTimer.Stop();
        }

        private bool BlockTapOnTommyIfNeed()
        {
            // Blocks only when a waiting mode is set and either a different mode is current or no
            // mode button is current. The repeating hint it starts plays its voice on the first
            // repetition.
            if (_tutorialWaitingMode != null)
            {
                if (_tutorialWaitingMode != Mode.CurrentMode || UIModeButton.Current == null)
                {
                    ShowRepeatModeHint(_tutorialWaitingMode, TimeSpan.Zero);
                    return true;
                }
            }
            return false;
        }

        public void SlowModeChecked()
        {
            // The three ...ModeChecked handlers share one pattern: check the tutorial gate, stop
            // mode hints, press the button, prepare the turtle, then start a turtle hint. After
            // the tutorial, that hint is a 2-second repeating hint; during the tutorial, a "let's
            // go" sound plays first.
            if (BlockModeChangingIfNeed(ModeType.Cane))
                return;

            ModeButtonByType(ModeType.Cane).OnButtonPress();
            Turtle.PrepareForCane();
            StopAllModeHints();

            if (Application.AppOptions.TutorialIsFinished)
            {
                ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(2));
            }
            else
            {
                Application.MediaPlayer.PlaySound("act1/Hint_LetsGo");
                // Cane in the tutorial adds a spoken tap hint at 3 seconds before the repeating
                // hint begins at 9 seconds.
                ShowTapOnTommyHint(TimeSpan.FromSeconds(3), true, "act1/hint_tapOnTommy");
                ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(9));
            }
        }

        public void NormalModeChecked()
        {
            if (BlockModeChangingIfNeed(ModeType.Sneakers))
                return;

            StopAllModeHints();
            ModeButtonByType(ModeType.Sneakers).OnButtonPress();
            Turtle.PrepareForSneakers();

            if (Application.AppOptions.TutorialIsFinished)
            {
                ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(2));
            }
            else
            {
                Application.MediaPlayer.PlaySound("act1/Hint_LetsGo");
                ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(4));
            }
        }

        public void FastModeChecked()
        {
            if (BlockModeChangingIfNeed(ModeType.Skateboard))
                return;

            StopAllModeHints();
            ModeButtonByType(ModeType.Skateboard).OnButtonPress();
            Turtle.PrepareForScate();

            if (Application.AppOptions.TutorialIsFinished)
            {
                ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(2));
            }
            else
            {
                // Choosing Skateboard during the tutorial reveals the next-task button.
                NextTaskButton.SetActive(true);
                Application.MediaPlayer.PlaySound("act1/Hint_LetsGo");
                ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(4));
            }
        }

        private void StopAllModeHints()
        {
            if (_tapOnModeCombineHint != null)
                _tapOnModeCombineHint.Stop();

            if (_tapOnModeHintTimer != null)
                _tapOnModeHintTimer.Stop();
        }

        /// <summary>
        /// This check applies only during the tutorial with a waiting mode set. Pressing the
        /// awaited button when it is already current is blocked with a tap-on-Tommy hint. Pressing
        /// any other button is blocked and points toward the awaited button, or to Tommy if that
        /// button is already current. Pressing the awaited button while it is not yet current
        /// returns false and is allowed.
        /// </summary>
        private bool BlockModeChangingIfNeed(ModeType modeType)
        {
            StopAllHintHands();
            if (!Application.AppOptions.TutorialIsFinished && _tutorialWaitingMode != null)
            {
                var waitedButton = ModeButtonByType(_tutorialWaitingMode.ModeType);
                var pressedButton = ModeButtonByType(modeType);
                if (waitedButton == pressedButton && UIModeButton.Current == waitedButton)
                {
                    ShowTapOnTommyHint(TimeSpan.Zero, true, "act1/hint_tapOnTommy");
                    return true;
                }
                if (waitedButton != pressedButton)
                {
                    if (UIModeButton.Current != waitedButton)
                    {
                        ShowModeHint(TimeSpan.Zero, _tutorialWaitingMode, true);
                    }
                    else
                    {
                        ShowTapOnTommyHint(TimeSpan.Zero, true, "act1/hint_tapOnTommy");
                    }
                    return true;
                }
            }

            return false;
        }

        protected override void Awake()
        {
            // The word index starts at 0 each time this component awakes. InitializeModes must run
            // before anything reads Mode.Modes or Mode.CurrentMode.
            Application.AppOptions.CurrentWordIndex = 0;
            InitializeModes();

            Mode.CurrentModeType = ModeType.Cane;
            foreach (var uiModeButton in ModeButtons)
            {
                uiModeButton.StatePressedWhiteName = "white";
            }
            
            // Binds the reward counter read and write to the
            // LearnToBlend_PassedLevelsCountToReward option before base.Awake runs.
            GetPassedLevelsCount = () => Application.AppOptions.LearnToBlend_PassedLevelsCountToReward;
            SavePassedLevelsCount = (passedLevels) => Application.AppOptions.LearnToBlend_PassedLevelsCountToReward = passedLevels;
            base.Awake();
        }

        private void InitializeModes()
        {
            // List order defines the indexes used with ModesPassedCount and Mode.Modes[...]: 0 is
            // Cane, 1 is Sneakers, 2 is Skateboard. The callbacks close over this page's fields.
            Mode.Modes = new List<Mode>
            {
                new Mode
                {
                    ModeType = ModeType.Cane,
                    SoundEffectOnMoving = WalkWithoutShoesSound,
                    IsAudioClipLooped = true,
                    HintVoiceName = "act1/hint_tapOnWalkingStick",
                    AnimationDuration = Turtle.TurtleSlowAnimationDuration,
                    AnimationName = Turtle.TurtleSlowAnimationName,
                    SayLettersSeparated = true,
                    BridgeCrossedAction = () =>
                    {
                        Application.MediaPlayer.PlaySound("act1/phrase11_great");
                        ShowTapOnTommyHintWhispers(TimeSpan.FromSeconds(1.5));
                        ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(10));
                    },
                    AfterTommyPressedAction = () =>
                    {
                        // A tap after the first tutorial crossing in Cane unlocks Sneakers. It
                        // makes Sneakers the waiting mode, plays its intro, starts its hint,
                        // clears the crossing flag, sets the count to 1 (persisted unless it is
                        // already 2) and enables the Sneakers button.
                        if (TutorialBridgeCrossed && ModesPassedCount >= 0)
                        {
                            _tutorialWaitingMode = Mode.NextMode(false);
                            Application.MediaPlayer.PlaySound("act1/Intro_sneakers");
                            ShowRepeatModeHint(_tutorialWaitingMode, TimeSpan.FromSeconds(10), true);
                            TutorialBridgeCrossed = false;
                            ModesPassedCount = 1;
                            if (Application.AppOptions.ModesPassedCount != 2)
                            {
                                Application.AppOptions.ModesPassedCount = ModesPassedCount;
                            }
                            ModeButtonByType(ModeType.Sneakers).IsEnabled = true;
                        }
                    }
                },
                new Mode
                {
                    ModeType = ModeType.Sneakers,
                    SoundEffectOnMoving = WalkInShoesSound,
                    IsAudioClipLooped = true,
                    HintVoiceName = "act1/Hint_tapOnTheSneakers",
                    AnimationDuration = Turtle.TurtleNormalAnimationDuration,
                    AnimationName = Turtle.TurtleNormalAnimationName,
                    SayLettersSeparated = true,
                    BridgeCrossedAction = () =>
                    {
                        Application.MediaPlayer.PlaySound("act1/phrase11_great");
                        ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(3));
                    },
                    AfterTommyPressedAction = () =>
                    {
                        // This step needs both a crossing and a count of at least 1. It unlocks
                        // Skateboard, persists a count of 2 and shows the next-task button. With a
                        // count below 1, it only clears the crossing flag.
                        if (TutorialBridgeCrossed && ModesPassedCount >= 1)
                        {
                            _tutorialWaitingMode = Mode.NextMode(false);                            
                            Application.MediaPlayer.PlaySound("act1/Intro_skateboard");
                            ShowRepeatModeHint(_tutorialWaitingMode, TimeSpan.FromSeconds(10.5), true);
                            TutorialBridgeCrossed = false;
                            Application.AppOptions.ModesPassedCount = ModesPassedCount = 2;
                            ModeButtonByType(ModeType.Skateboard).IsEnabled = true;
                            NextTaskButton.SetActive(true);
                        }
                        else if (ModesPassedCount < 1)
                        {
                            TutorialBridgeCrossed = false;
                        }
                    }
                },
                new Mode
                {
                    ModeType = ModeType.Skateboard,
                    SoundEffectOnMoving = ScateboardingSound,
                    IsAudioClipLooped = false,
                    HintVoiceName = "act1/hint_tapOnSkateboard",
                    AnimationDuration = Turtle.TurtleFastAnimationDuration,
                    AnimationName = Turtle.TurtleFastAnimationName,
                    SayLettersSeparated = false,
                    BridgeCrossedAction = () =>
                    {
                        // The Skateboard crossing ends the tutorial. This runs from the airplane's
                        // HideCompleted callback in AfterTommyCrossedBridge.
                        Application.AppOptions.TutorialIsFinished = true;
                        ShowRepeatTapOnTommyHint(TimeSpan.FromSeconds(3));
                    }                    
                }
            };
        }

        private void ShowModeHint(TimeSpan delay, Mode targetMode, bool playVoice)
        {
            // Does nothing while the hand is already animating, so an overlapping hint never
            // restarts it.
            if (HandHint.IsAnimating) return;

            if (delay == TimeSpan.Zero)
            {                
                ShowModeHintHand(targetMode);
                if (playVoice)
                {
                    Application.MediaPlayer.PlaySound(targetMode.HintVoiceName);
                }
            }
            else
            {
                // A delayed hint replaces any pending timer with a new DispatcherTimer component.
                // Its Tick destroys the timer first, which makes it one-shot, and then shows the
                // hand and optional voice.
                if (_tapOnModeHintTimer != null)
                {
                    Destroy(_tapOnModeHintTimer);
                }
                _tapOnModeHintTimer = gameObject.AddComponent<DispatcherTimer>();
                _tapOnModeHintTimer.Interval = delay;
                _tapOnModeHintTimer.DestroyOnDisable = true;
                _tapOnModeHintTimer.Tick += (sender, args) =>
                {
                    Destroy(_tapOnModeHintTimer);                    
                    ShowModeHintHand(targetMode);
                    if (playVoice)
                    {
                        Application.MediaPlayer.PlaySound(targetMode.HintVoiceName);
                    }
                };
                _tapOnModeHintTimer.Begin();
            }
        }

        private void ShowModeHintHand(Mode targetMode)
        {
            var targetPosition = ModeButtonByType(targetMode.ModeType).gameObject.transform.position;
            // The hand starts 0.15 units left of and below the button and slides onto it over 0.3
            // seconds.
            var startPosition = targetPosition - new Vector3(0.15f, 0.15f);
            HandHint.Init(startPosition, targetPosition, TimeSpan.FromSeconds(0.3));
            HandHint.Play();
        }
                
        private void ShowTapOnTommyHintHand()
        {
            if (HandHint.IsAnimating) return;
            // The target point is 0.4 units above the turtle's position, and the hand uses the
            // same 0.15 offset and 0.3-second slide as the mode hint.
            var targetPosition = new Vector3(Turtle.transform.position.x, Turtle.transform.position.y + 0.4f);
            var startPosition = targetPosition - new Vector3(0.15f, 0.15f);
            HandHint.Init(startPosition, targetPosition, TimeSpan.FromSeconds(0.3));
            HandHint.Play();
        }

        private void ShowTapOnTommyHint(TimeSpan delay, bool playVoice, string voiceName = "act1/hint_tapOnTommy")
        {
            if (delay == TimeSpan.Zero)
            {
                ShowTapOnTommyHintHand();
                if (playVoice)
                {
                    Application.MediaPlayer.PlaySound(voiceName);
                }
            }
            else
            {
                // Uses its own timer field, separate from the mode-hint timer, so a turtle hint
                // and a mode hint can be pending at the same time.
                if (_tapOnTommyHintTimer != null)
                {
                    Destroy(_tapOnTommyHintTimer);
                }
                _tapOnTommyHintTimer = gameObject.AddComponent<DispatcherTimer>();
                _tapOnTommyHintTimer.Interval = delay;
                _tapOnTommyHintTimer.DestroyOnDisable = true;
                _tapOnTommyHintTimer.Tick += (sender, args) =>
                {
                    Destroy(_tapOnTommyHintTimer);
                    ShowTapOnTommyHintHand();
                    if (playVoice)
                    {
                        Application.MediaPlayer.PlaySound(voiceName);
                    }
                };
                _tapOnTommyHintTimer.Begin();
            }
        }

        private void ShowTapOnTommyHintWhispers(TimeSpan delay)
        {
            // The same as ShowTapOnTommyHint, but it always plays the act1/hint_tapOnTommySilent
            // clip.
            ShowTapOnTommyHint(delay, true, "act1/hint_tapOnTommySilent");
        }

        private void ShowRepeatTapOnTommyHint(TimeSpan delay)
        {
            // Stops the previous repeating turtle hint before replacing it, so at most one runs at
            // a time through this field.
            if (_tapOnTommyCombineHint != null)
                _tapOnTommyCombineHint.Stop();

            _tapOnTommyCombineHint = new RepeatHint(gameObject, delay, TimeSpan.FromSeconds(8),
                int.MaxValue,
                () =>
                {
                    // Each repetition shows only the hand, with no voice. It returns the length of
                    // the tap-on-Tommy clip as the callback's TimeSpan.
                    ShowTapOnTommyHint(TimeSpan.Zero, false);
                    return Application.MediaPlayer.GetSoundDuration("act1/hint_tapOnTommy");
                }
            );
            _tapOnTommyCombineHint.Start();
        }

        private void StopAllHintHands()
        {
            HandHint.Stop();
        }

        protected override void Start()
        {
            base.Start();
            // Subscribes the tap handler and gives the Turtle the same Letters array instance, so
            // the letters DrawCurrentTask writes are the ones the Turtle holds.
            Turtle.Pressed += OnPressTurtle;
            Turtle.Letters = Letters;
            Turtle.MoveToInitialPosition();
        }
    }
}
