/*
 * Moves a hand from a start point toward an end point over time, carrying a dragged transform
 * along with it. Init stores the path and must come before Play. Play shows the hand at the start.
 * Each Update places the hand and the object by elapsed time, and when progress reaches 1 it
 * clears IsAnimating and runs Unpressed. Stop hides the hand, and runs Stopped only if it cut a
 * running drag short.
 */
using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.HandHint.Drag
{
    /// <summary>
    /// A hand that presses an object at From, waits relativeFromPosition, drags it towards To over
    /// the duration and lets go: Unpressed then runs, so the caller can put the object back. Stop
    /// before the end runs Stopped instead.
    /// </summary>
    public class DragHandHint : MonoBehaviour
    {
        private Vector3 _from;
        private Vector3 _to;
        private float _duration;
        private float _pressSeconds;
        private Transform _dragged;
        private bool _dragObject;
        /// <summary>
        /// Only the hand is offset. The dragged object follows the unshifted point.
        /// </summary>
        private Vector3 _actionOffset;
        private bool _toFadeOut;
        private float _elapsed;

        public Action Stopped { get; set; }
        public Action Unpressed { get; set; }
        public bool IsAnimating { get; private set; }

        public void Init(Vector3 from, Vector3 to, TimeSpan duration, Transform dragged, bool dragObject = true,
            TimeSpan relativeFromPosition = default(TimeSpan), Vector2 actionOffset = default(Vector2), bool toFadeOut = false)
        {
            _from = from;
            _to = to;
            _duration = (float) duration.TotalSeconds;
            _dragged = dragged;
            _dragObject = dragObject;
            _pressSeconds = (float) relativeFromPosition.TotalSeconds;
            _actionOffset = actionOffset;
            _toFadeOut = toFadeOut;
        }

        public void Play()
        {
            gameObject.SetActive(true);
            transform.position = _from + _actionOffset;
            _elapsed = 0;
            IsAnimating = true;
        }

        public void Stop()
        {
            // Captured before clearing, so Stopped runs only for an interrupted drag. A second
            // Stop, or a Stop after the natural end, doesn't run it.
            bool wasAnimating = IsAnimating;
            IsAnimating = false;
            gameObject.SetActive(false);
            if (wasAnimating && Stopped != null) Stopped();
        }

        private void Update()
        {
            if (!IsAnimating) return;
            _elapsed += Time.deltaTime;
            // With a 0.5 s press and a 2 s duration, 1.5 s elapsed gives (1.5 - 0.5) / 2 = 0.5.
            // Before 0.5 s, progress clamps to 0 and the hand rests at the start. A zero duration
            // jumps to the end on the first frame.
            float progress = _duration <= 0 ? 1 : Math.Max(0, Math.Min(1, (_elapsed - _pressSeconds) / _duration));
            var point = _from + (_to - _from) * progress;
            transform.position = point + _actionOffset;
            if (_dragObject && _dragged != null) _dragged.position = point;
            if (progress < 1) return;

            // Cleared before Unpressed runs, so a Stop called from that callback doesn't also run
            // Stopped.
            IsAnimating = false;
            if (!_toFadeOut || _elapsed >= _pressSeconds + _duration) gameObject.SetActive(false);
            if (Unpressed != null) Unpressed();
        }
    }
}
