/*
 * Drives the Tommy character's animations and their sound effects. Update rescales the object
 * every frame so its scale follows the widget's width. ThumbsUp shows the object, plays a one- or
 * two-thumb variant, and calls onComplete about 2 seconds later through a one-shot timer.
 */
using System;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using reading.Scripts.Pages;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    public class GarageTommy : MonoBehaviour
    {
        public Animator TommyAnimator;
        private UIWidget _widget;

        private void Awake()
        {
            _widget = GetComponent<UIWidget>();
        }

        private void Update()
        {
            // A width of 465 gives a scale of 1.5, and 310 gives 1.0.
            transform.localScale = (_widget.width/465.0f*1.50f)*Vector3.one;
        }

        public void Wave()
        {
            TommyAnimator.Play("TommyIn");
            TommyAnimator.SetTrigger("Wave");

            Application.MediaPlayer.PlaySoundEffect("rewards/Garage_Tommy_Waves");
        }

        public void ThumbsUp(int countThumbs, Action onComplete)
        {
            this.gameObject.SetActive(true);

            // Counts other than 1 or 2 play no animation or sound, but the timer still runs and
            // onComplete is still called.
            if (countThumbs == 1)
            {
                TommyAnimator.Play("TommyIn");
                TommyAnimator.SetTrigger("ThumbsUp");

                Application.MediaPlayer.PlaySoundEffect("rewards/Garage_thumbs_up1");
            }
            else if (countThumbs == 2)
            {
                TommyAnimator.Play("TommyIn");
                TommyAnimator.SetTrigger("2ThumbsUp");

                Application.MediaPlayer.PlaySoundEffect("rewards/Garage_thumbs_up2");
            }

            var thumbsUpCompleteTimer = gameObject.AddComponent<DispatcherTimer>();
            thumbsUpCompleteTimer.Interval = TimeSpan.FromSeconds(2.0f);
            thumbsUpCompleteTimer.DestroyOnDisable = true;
            thumbsUpCompleteTimer.Tick += (sender, args) =>
            {
                // Destroying the timer on its first tick makes it fire only once.
                Destroy(thumbsUpCompleteTimer);
                if (onComplete != null)
                    onComplete();
            };
            thumbsUpCompleteTimer.Begin();
        }
    }
}
