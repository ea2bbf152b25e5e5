/*
 * Runs an adaptive countdown bar. StartTrackTime animates a value from 1 to 0 over
 * _currentTimeBeforeCrumble seconds. Each tick updates the progress bar, raises
 * NormalizedTimeChangedEvent and picks a colour state, and completion raises TimeIsOutEvent.
 * Setting SuccessAttempts or UnsuccessAttempts can shorten or lengthen that duration in 5-second
 * steps within 10..45 and saves it to the options store, which Awake reads back. Each colour
 * change disables the countdown Storyboard during a scale pulse, then swaps the sprite and
 * re-enables it. InitTimer resets the bar to full and gray before a round, and StopTrackTime ends
 * it with a sound and a pulse to gray.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Application;
using reading.Scripts.Models.MakeWords;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UnityEngine;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace reading.Scripts.Models.Rocket
{
    public class TimeBar : MonoBehaviour
    {
        public UIProgressBar ProgressBar;
        public UISprite BarSprite;
        public AudioClip TimerStopSound;

        /// <summary>
        /// Bounds and step for the round length in seconds: from the default 25, three successes
        /// give 20 and two failures give 30; results are clamped so it never drops below 10 or
        /// exceeds 45.
        /// </summary>
        private const int MinTimeBeforeCrumble = 10;
        private const int MaxTimeBeforeCrumble = 45;
        private const int TimeStep = 5;

        /// <summary>
        /// Full round length in seconds, read from options in Awake and used both as the animation
        /// duration and as the divisor for the normalized time.
        /// </summary>
        private int _currentTimeBeforeCrumble;
        private int _successAttempts;
        private int _unsuccessAttempts;
        private TimerState _state;
        private Storyboard _timeStoryboard;

        /// <summary>
        /// Receives the remaining fraction on every countdown tick, from 1 down to 0.
        /// </summary>
        public event Action<float> NormalizedTimeChangedEvent;

        protected virtual void OnNormalizedTimeChangedEvent(float obj)
        {
            Action<float> handler = NormalizedTimeChangedEvent;
            if (handler != null) handler(obj);
        }

        public event Action TimeIsOutEvent;

        protected virtual void OnTimeIsOutEvent()
        {
            Action handler = TimeIsOutEvent;
            if (handler != null) handler();
        }

        /// <summary>
        /// Remaining seconds in the current round: set to the full length at start, then value ×
        /// length on each tick.
        /// </summary>
        private float RemainTimeBeforeCrumble { get; set; }

        /// <summary>
        /// The setter stores the new count, may adjust the duration, then zeroes the failure count,
        /// so failures only lengthen the round when no success is set in between.
        /// </summary>
        public int SuccessAttempts
        {
            get { return _successAttempts; }
            set
            {
                _successAttempts = value;
                AdustTimeBeforeCrumble();
                _unsuccessAttempts = 0;
            }
        }

        /// <summary>
        /// Mirror of SuccessAttempts: adjusts after storing and then zeroes the success count,
        /// breaking any run of successes.
        /// </summary>
        public int UnsuccessAttempts
        {
            get { return _unsuccessAttempts; }
            set
            {
                _unsuccessAttempts = value;
                AdustTimeBeforeCrumble();
                _successAttempts = 0;
            }
        }

        /// <summary>
        /// Assigning the current value returns at once, so the per-tick reassignments in
        /// StartTrackTime only act when the bar crosses into a new colour band.
        /// </summary>
        private TimerState State
        {
            get { return _state; }
            set
            {
                if (_state == value)
                    return;

                _state = value;

                switch (_state)
                {
                    // Gray swaps the sprite immediately, with no pulse and no effect on the
                    // countdown.
                    case TimerState.Gray:
                        BarSprite.spriteName = "timerBlockGray";
                        break;

                    case TimerState.Green:
                        // The countdown Storyboard stays disabled until the pulse finishes; the
                        // sprite changes at the same moment it is re-enabled.
                        PauseTrackTime(true);
                        ScaleAnimation(() =>
                        {
                            BarSprite.spriteName = "timerBlockGreen";
                            PauseTrackTime(false);
                        });
                        break;

                    case TimerState.Orange:
                        PauseTrackTime(true);
                        ScaleAnimation(() =>
                        {
                            BarSprite.spriteName = "timerBlockOrange";
                            PauseTrackTime(false);
                        });
                        break;

                    case TimerState.Red:
                        PauseTrackTime(true);
                        ScaleAnimation(() =>
                        {
                            BarSprite.spriteName = "timerBlockRed";
                            PauseTrackTime(false);
                        });
                        break;

                    default:
                        // Reached only for values outside the four defined states.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private float NormalizedTimeBeforeCrumble
        {
            get
            {
                // Example: a 25-second round with 10 seconds left gives 0.4, which the tick maps
                // to Orange.
                return RemainTimeBeforeCrumble / _currentTimeBeforeCrumble;
            }
        }

        /// <summary>
        /// Two failures add 5 seconds and three successes remove 5. Each rule zeroes its own
        /// counter and saves the new length, so the next round reads it. Example: at 45, two more
        /// failures keep 45 but still save it and reset the counter.
        /// </summary>
        private void AdustTimeBeforeCrumble()
        {
            if (_unsuccessAttempts >= 2)
            {
                _unsuccessAttempts = 0;
                _currentTimeBeforeCrumble = Math.Min(_currentTimeBeforeCrumble + TimeStep, MaxTimeBeforeCrumble);
                SaveCurrentTimeBeforeCrumble();
            }

            if (_successAttempts >= 3)
            {
                _successAttempts = 0;
                _currentTimeBeforeCrumble = Math.Max(_currentTimeBeforeCrumble - TimeStep, MinTimeBeforeCrumble);
                SaveCurrentTimeBeforeCrumble();
            }
        }

        private void Awake()
        {
            // Reuses an existing Storyboard or adds one, so PauseTrackTime has a component to
            // toggle even before the first StartTrackTime.
            _timeStoryboard = gameObject.GetComponent<Storyboard>();
            if (_timeStoryboard == null)
                _timeStoryboard = gameObject.AddComponent<Storyboard>();

            // The saved length (default 25 in OptionsProvider) must be loaded before
            // StartTrackTime builds its animation.
            LoadCurrentTimeBeforeCrumble();
        }

        private void LoadCurrentTimeBeforeCrumble()
        {
            _currentTimeBeforeCrumble = ((OptionsProvider)EntryPointBase.Options).CurrentTimeToCrumble;
        }

        private void SaveCurrentTimeBeforeCrumble()
        {
            ((OptionsProvider)EntryPointBase.Options).CurrentTimeToCrumble = _currentTimeBeforeCrumble;
            // Logs an analytics event naming the new length, e.g. "time_was_set_to_30_s".
            FlurryAgent.Instance.logEvent("time_was_set_to_" + _currentTimeBeforeCrumble + "_s");
        }

        public void StartTrackTime()
        {
            // Starts the round from the full length; RemainTimeBeforeCrumble is only updated again
            // once the first tick arrives.
            RemainTimeBeforeCrumble = _currentTimeBeforeCrumble;

            var doubleAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(_currentTimeBeforeCrumble),
                From = 1,
                To = 0
            };
            doubleAnimation.Tick += value =>
            {
                // The animation value runs from 1 to 0, so remaining seconds = value × length and
                // the normalized value equals the animation value.
                RemainTimeBeforeCrumble = (float)value * _currentTimeBeforeCrumble;
                ProgressBar.value = NormalizedTimeBeforeCrumble;
                OnNormalizedTimeChangedEvent(NormalizedTimeBeforeCrumble);
                
                // Below 0.005 the bar object is hidden; InitTimer re-activates it for the next
                // round.
                if (Math.Abs(ProgressBar.value) < 0.005)
                    ProgressBar.gameObject.SetActive(false);

                // Bands from full to empty: 0.5–1 Green, 0.2–0.5 Orange, 0–0.2 Red.
                if (ProgressBar.value.Between(0.5f, 1f))
                {
                    State = TimerState.Green;
                }
                else if (ProgressBar.value.Between(0.2f, 0.5f))
                {
                    State = TimerState.Orange;
                }
                else if (ProgressBar.value.Between(0f, 0.2f))
                {
                    State = TimerState.Red;
                }
            };
            // Each start replaces the last round's Storyboard component, stopped or finished by now.
            Destroy(_timeStoryboard);
            _timeStoryboard = gameObject.AddComponent<Storyboard>();
            _timeStoryboard.Children.Add(doubleAnimation);
            // Time-out is reported through the Storyboard's Completed event, after the animation
            // has reached 0.
            _timeStoryboard.Completed += (sender, args) => OnTimeIsOutEvent();
            _timeStoryboard.Begin();
        }

        /// <summary>
        /// Pausing just disables the Storyboard component; it does nothing if no Storyboard exists.
        /// </summary>
        private void PauseTrackTime(bool pause)
        {
            if (_timeStoryboard == null)
                return;

            _timeStoryboard.enabled = !pause;
        }

        public void StopTrackTime()
        {
            if (_timeStoryboard != null)
            {
                // Stops the countdown and turns the bar gray only after the pulse; Gray does not
                // pause, so nothing is re-enabled.
                _timeStoryboard.Stop();
                Application.MediaPlayer.PlaySoundEffect(TimerStopSound, false);
                ScaleAnimation(() => State = TimerState.Gray);
            }
        }

        /// <summary>
        /// Sets the bar to full and re-activates it in case the last round hid it at zero; Gray
        /// here is immediate, with no pulse.
        /// </summary>
        public void InitTimer()
        {
            ProgressBar.value = 1;
            ProgressBar.gameObject.SetActive(true);
            State = TimerState.Gray;
        }

        /// <summary>
        /// Pulses the whole bar to 1.2× and back (AutoReverse) in 0.3 s, then runs onComplete. Each
        /// call adds its own Storyboard component, removed once it completes.
        /// </summary>
        private void ScaleAnimation(Action onComplete)
        {
            var scaleAnimation = new Vector3Animation
            {
                AutoReverse = true,
                Duration = TimeSpan.FromSeconds(0.3),
                From = Vector3.one,
                To = new Vector3(1.2f, 1.2f, 1.2f),
                EasingFunction = new QuarticEase()
            };
            scaleAnimation.Tick += value =>
            {
                gameObject.transform.localScale = value;
            };
            Storyboard.Play(gameObject, scaleAnimation, onComplete);
        }
    }
}
