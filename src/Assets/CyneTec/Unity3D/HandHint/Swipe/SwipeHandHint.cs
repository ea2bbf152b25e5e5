/*
 * Moves a hand 0.5 world units from a start point, in a Scrollbar direction, over one second. Init
 * computes the end point, Play shows the hand at the start, and Update moves it each frame by
 * elapsed time. At the end, a looped hint restarts from the start, while a single one stops and
 * hides.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.CyneTec.Unity3D.HandHint.Swipe
{
    /// <summary>A hand that swipes from a point in the given direction, once or in a loop.</summary>
    public class SwipeHandHint : MonoBehaviour
    {
        private const float SwipeLength = 0.5f;
        private const float SwipeSeconds = 1f;

        private Vector3 _from;
        private Vector3 _to;
        private bool _looped;
        private float _elapsed;

        public bool IsAnimating { get; private set; }

        public void Init(Vector3 position, Scrollbar.Direction direction, bool looped)
        {
            _from = position;
            switch (direction)
            {
                case Scrollbar.Direction.RightToLeft: _to = position - new Vector3(SwipeLength, 0); break;
                case Scrollbar.Direction.LeftToRight: _to = position + new Vector3(SwipeLength, 0); break;
                case Scrollbar.Direction.TopToBottom: _to = position - new Vector3(0, SwipeLength); break;
                // This branch takes BottomToTop, and any other value, as an upward swipe.
                default: _to = position + new Vector3(0, SwipeLength); break;
            }
            _looped = looped;
        }

        public void Play()
        {
            gameObject.SetActive(true);
            transform.position = _from;
            _elapsed = 0;
            IsAnimating = true;
        }

        public void Stop()
        {
            IsAnimating = false;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (!IsAnimating) return;
            _elapsed += Time.deltaTime;
            // After 0.25 s, progress is 0.25 and the hand has moved 0.125 units.
            float progress = Math.Min(1, _elapsed / SwipeSeconds);
            transform.position = _from + (_to - _from) * progress;
            if (progress < 1) return;
            // The reset makes the next frame jump back to the start; any time past the end is
            // dropped.
            if (_looped) _elapsed = 0;
            else Stop();
        }
    }
}
