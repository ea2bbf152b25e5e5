/*
 * Drives a cauldron widget with three parts: a spinning soup animation, a word label that fades in
 * and out, and a pool of particle-system fireworks taken from the running application. Awake must
 * run before the public methods, because it caches the fireworks array, the Animator and the last
 * used firework index. Each word fade is a Storyboard of two DoubleAnimations added to this
 * GameObject. Delayed actions use DispatcherTimer components that destroy themselves when they
 * fire. StartSpin and StopSpin set the Animator's StartSpin and BackToIdle flags together, and
 * StopSpin raises SpinStopEvent after the flags are set.
 */
using System;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.MagicForest
{
    public class Cauldron : MonoBehaviour
    {
        #region Property Fields

        public UILabel WordLabel;
        /// <summary>
        /// Indexed by FillWithColor's controllerIndex; the chosen controller replaces the
        /// Animator's current one when the fill timer fires.
        /// </summary>
        public RuntimeAnimatorController[] SpinControllers;
    
        #endregion Property Fields

        #region Private Fields

        private ParticleSystem[] _realFireworks; 
        private Animator _soupAnimator;
        private Storyboard _wordStoryboard;
        private int _fireworksCount;

        /// <summary>
        /// Static and copied to and from AppOptions, so every cauldron instance shares one firework
        /// rotation.
        /// </summary>
        private static int _fireworksIndex = -1; 
        /// <summary>
        /// NGUI colour markup put in front of every word shown in WordLabel.
        /// </summary>
        private const string WordColor = "[0f0fff]";
        
        #endregion Private Fields

        #region Events

        public event Action SpinStopEvent;
        private void OnSpinStopEvent()
        {
            Action handler = SpinStopEvent;
            if (handler != null) handler();
        }

        #endregion Events

        #region Private Methods

        private void Awake()
        {
            WordLabel.alpha = 0;

            _realFireworks = ((Application) Assets.CyneTec.Unity3D.Application.EntryPointBase.Current).RealFireworks;
            _fireworksCount = _realFireworks.Length;
            _fireworksIndex = Application.AppOptions.FireworkIndex;
            _soupAnimator = GetComponent<Animator>();
            // Font size scales with this widget: a height of 200 gives font size 54.
            WordLabel.fontSize = (int)(0.27f*gameObject.GetComponent<UIWidget>().height);
        }

        /// <summary>
        /// The word alpha runs over 700 ms from the start, and the outline alpha runs over 500 ms
        /// starting at beginTimeForOutline. For a show, with its 500 ms delay, the word is fully
        /// visible at 700 ms and the outline at 1000 ms. onComplete runs when the storyboard
        /// completes.
        /// </summary>
        private void AnimateAlphaWord(string word, float @from, float to, TimeSpan beginTimeForOutline, Action onComplete)
        {
            WordLabel.text = WordColor + word;
            var wordAnimation = new DoubleAnimation
                {
                    Duration = TimeSpan.FromMilliseconds(700),
                    From = @from,
                    To = to
                };

            wordAnimation.Tick += value => WordLabel.alpha = (float)value;

            var outlineAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(500),
                From = @from,
                To = to,
                BeginTime = beginTimeForOutline
            };

            outlineAnimation.Tick += value => WordLabel.effectColor = new Color(1f, 1f, 1f, (float)value);

            // Only one word storyboard is kept: the previous one is destroyed before a new one is
            // attached.
            if (_wordStoryboard != null)
                Destroy(_wordStoryboard);

            _wordStoryboard = gameObject.AddComponent<Storyboard>();
            _wordStoryboard.Children.Add(wordAnimation);
            _wordStoryboard.Children.Add(outlineAnimation);
            _wordStoryboard.Completed += (sender, args) =>
            {
                if (onComplete != null)
                    onComplete();
            };

            _wordStoryboard.Begin();
        }

        #endregion Private Methods

        #region Public Methods
        public void AnimateHideWord(string word)
        {
            AnimateAlphaWord(word, 1f, 0f, TimeSpan.Zero, null);
        }

        public void AnimateShowWord(string word, Action onComplete)
        {
            AnimateAlphaWord(word, 0f, 1f, TimeSpan.FromMilliseconds(500), onComplete);
        }

        public void FillWithColor(int controllerIndex, TimeSpan delay)
        {
            // One-shot timer: after the delay it swaps in the chosen controller, sets the Animator
            // back to idle and removes its own component.
            DispatcherTimer dt = gameObject.AddComponent<DispatcherTimer>();
            dt.Interval = delay;
            dt.Tick += (sender, args) =>
            {
                _soupAnimator.runtimeAnimatorController = SpinControllers[controllerIndex];
                _soupAnimator.SetBool("StartSpin", false);
                _soupAnimator.SetBool("BackToIdle", true);
                Destroy(dt);
            };
            dt.Begin();
        }

        public void PlayFireworks(TimeSpan duration)
        {
            // Round-robin over the fireworks: with 3 fireworks and an index of 3, the index wraps
            // to 0, fireworks[0] starts emitting, and 1 is stored for the next call.
            if (_fireworksIndex >= _fireworksCount) _fireworksIndex = 0;
            _realFireworks[_fireworksIndex].enableEmission = true;
            _fireworksIndex++;
            Application.AppOptions.FireworkIndex = _fireworksIndex;

            // After the duration, emission is switched off on every firework, not only on the one
            // started here.
            DispatcherTimer dt = gameObject.AddComponent<DispatcherTimer>();
            dt.Interval = duration;
            dt.Tick += (sender, args) =>
            {
                Destroy(dt);
                StopAllFireworks();
            };
            dt.Begin();
        }

        public void StartSpin()
        {
            Application.MediaPlayer.PlaySoundEffect("act5/cauldron mixing");
            _soupAnimator.SetBool("StartSpin", true);
            _soupAnimator.SetBool("BackToIdle", false);
        }

        public void StopSpin()
        {
            Application.MediaPlayer.StopSoundEffect("act5/cauldron mixing");
            _soupAnimator.SetBool("StartSpin", false);
            _soupAnimator.SetBool("BackToIdle", true);
            OnSpinStopEvent();
        }

        public void Reset()
        {
            // Emission is stopped before the particles are cleared.
            StopAllFireworks();
            ClearAllFireworks();
            if (_wordStoryboard != null)
            Destroy(_wordStoryboard);
            WordLabel.alpha = 0;
        }

        public void ClearAllFireworks()
        {
            foreach (var fw in _realFireworks)
            {
                fw.Clear(true);
            }
        }
        #endregion Public Methods

        private void StopAllFireworks()
        {
            foreach (var fw in _realFireworks)
            {
                fw.enableEmission = false;
            }
        }
    }
}
