/*
 * Shows and hides a character by fading its widget's alpha over FadeSeconds. Appear activates the
 * object and plays a sound before fading in, while Disappear fades out and then deactivates. Each
 * onComplete runs after its fade has ended.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace reading.Scripts.Models.MagicForest
{
    /// <summary>Tommy the wizard, who fades in to speak and fades away again.</summary>
    public class Wizard : MonoBehaviour
    {
        public UIWidget Widget;
        public float FadeSeconds = 1;

        public void Appear(Action onComplete)
        {
            gameObject.SetActive(true);
            Application.MediaPlayer.PlaySoundEffect(SoundName.MagicForestTurtleWizardEffect);
            Fade(0, 1, onComplete);
        }

        public void Disappear(Action onComplete)
        {
            Fade(1, 0, () =>
            {
                // The object is deactivated only after the fade has ended, so the fade-out stays
                // visible.
                gameObject.SetActive(false);
                if (onComplete != null) onComplete();
            });
        }

        private void Fade(float from, float to, Action onComplete)
        {
            var fade = new DoubleAnimation {From = from, To = to, Duration = TimeSpan.FromSeconds(FadeSeconds)};
            // The animation produces doubles, and the widget's alpha takes a float.
            fade.Tick += value => Widget.alpha = (float) value;
            Storyboard.Play(gameObject, fade, onComplete);
        }
    }
}
