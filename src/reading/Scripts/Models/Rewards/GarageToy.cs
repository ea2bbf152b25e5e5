/*
 * Animates a toy in the garage. PresentAsNew fades it in from alpha 0 to 1 over 0.3 s, then grows
 * it to 1.25 and back, then calls onComplete. DisappearAnimating only fades it out. Each animation
 * adds its own Storyboard component, and OnDisable removes all of them from the object.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    public class GarageToy : MonoBehaviour
    {
        public string Id;
        private UIWidget _widget;

        private void Awake()
        {
            _widget = GetComponent<UIWidget>();
        }

        private void OnDisable()
        {
            var storyBoards = gameObject.GetComponents<Storyboard>();
            foreach (var storyboard in storyBoards)
            {
                Destroy(storyboard);
            }
        }

        public void PresentAsNew(Action onComplete)
        {
            // Alpha is set to zero before the object is activated so the toy does not show at full
            // opacity before the fade starts.
            _widget.alpha = 0.0f;
            gameObject.SetActive(true);

            Application.MediaPlayer.PlaySoundEffect("rewards/Garage_Toy_appearing");

            // The scale pulse starts only after the fade-in completes, and onComplete runs after
            // the pulse.
            AnimateAplha(true, () => AnimateScale(onComplete));
        }

        /// <summary>
        /// Only fades to alpha 0. The object stays active.
        /// </summary>
        public void DisappearAnimating(Action onComplete)
        {
            AnimateAplha(false, onComplete);
        }

        private void AnimateScale(Action onComplete)
        {
            var animation = new Vector3Animation
            {
                Duration = TimeSpan.FromSeconds(0.4),
                AutoReverse = true,
                From = Vector3.one,
                To = 1.25f * Vector3.one
            };

            animation.Tick += value => this.gameObject.transform.localScale = value;

            var storyBoard = gameObject.AddComponent<Storyboard>();
            storyBoard.Children.Add(animation);
            storyBoard.Completed += (sender, args) =>
            {
                if (onComplete != null)
                    onComplete();
            };
            storyBoard.Begin();
        }

        private void AnimateAplha(bool appearing, Action onComplete)
        {
            var animation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.3),
                AutoReverse = false,
                From = appearing ? 0 : 1,
                To = appearing ? 1 : 0
            };

            animation.Tick += value => _widget.alpha = (float) value;

            var storyBoard = gameObject.AddComponent<Storyboard>();
            storyBoard.Children.Add(animation);
            storyBoard.Completed += (sender, args) =>
            {
                if (onComplete != null)
                    onComplete();
            };
            storyBoard.Begin();
        }
    }
}
