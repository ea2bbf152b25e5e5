using System;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.HandHint.Tap
{
    /// <summary>
    /// A hand that moves from a start point to the target and taps it, once or in a loop. At the
    /// end of a single play it hides; with toFadeOut it fades first, and with inactiveIfNotVisible
    /// its object is switched off once hidden.
    /// </summary>
    public class TapHandHint : MonoBehaviour
    {
        private const float TapSeconds = 0.3f;
        private const float FadeSeconds = 0.3f;

        public Vector3 From;
        public Vector3 To;
        public float DurationSeconds = 1;
        public bool PlayLooped;
        public bool InactiveIfNotVisible = true;
        public bool ToFadeOut;

        private float _elapsed;

        public bool IsAnimating { get; private set; }

        public void Init(Vector3 from, Vector3 to, TimeSpan duration, bool playLooped = false, bool inactiveIfNotVisible = true, bool toFadeOut = false)
        {
            From = from;
            To = to;
            DurationSeconds = (float) duration.TotalSeconds;
            PlayLooped = playLooped;
            InactiveIfNotVisible = inactiveIfNotVisible;
            ToFadeOut = toFadeOut;
        }

        /// <summary>The start point is given as an offset from the target.</summary>
        public void Init(Vector2 offsetFromTarget, Vector3 to, TimeSpan duration, bool playLooped = false, bool inactiveIfNotVisible = true, bool toFadeOut = false)
        {
            Init(to + (Vector3) offsetFromTarget, to, duration, playLooped, inactiveIfNotVisible, toFadeOut);
        }

        public void Play()
        {
            gameObject.SetActive(true);
            SetAlpha(1);
            transform.position = From;
            _elapsed = 0;
            IsAnimating = true;
        }

        public void Stop()
        {
            IsAnimating = false;
            Hide();
        }

        private void Update()
        {
            if (!IsAnimating) return;
            _elapsed += Time.deltaTime;
            float progress = DurationSeconds <= 0 ? 1 : Math.Min(1, _elapsed / DurationSeconds);
            transform.position = From + (To - From) * progress;
            float afterTap = _elapsed - DurationSeconds - TapSeconds;
            if (afterTap < 0) return;
            if (PlayLooped)
            {
                _elapsed = 0;
                return;
            }
            if (ToFadeOut && afterTap < FadeSeconds)
            {
                SetAlpha(1 - afterTap / FadeSeconds);
                return;
            }
            Stop();
        }

        private void Hide()
        {
            SetAlpha(0);
            if (InactiveIfNotVisible) gameObject.SetActive(false);
        }

        private void SetAlpha(float alpha)
        {
            foreach (var widget in gameObject.GetComponentsInChildren<UIWidget>(true)) widget.alpha = alpha;
        }
    }
}
