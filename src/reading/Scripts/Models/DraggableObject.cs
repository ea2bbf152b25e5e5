/*
 * Moves a touch-driven object and keeps it inside a border rectangle computed from the main
 * orthographic camera. Subclasses route their own drag handling through
 * CorrectedPositionWithBorderControl and start their moves with Animate. Every animation and hint
 * timer is added to the object as a component, so CancelAllAnimations can stop them all at once.
 * The touch events fire from the OnPress and OnDrag messages; the _dragging flag limits DragBegan
 * to the first drag of each touch.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.HandHint.Drag;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace reading.Scripts.Models
{
    /// <summary>
    /// An object that follows the finger. It reports when a touch begins and ends and when a drag
    /// begins, and keeps itself on screen: its border rectangle is the camera's view less half the
    /// object's size.
    /// </summary>
    public class DraggableObject : MonoBehaviour
    {
        /// <summary>
        /// Stays empty until UpdateBorderRectangle runs, either on the first Update or through a
        /// direct call.
        /// </summary>
        private Rect _border;
        private bool _borderReady;
        private bool _dragging;
        private DispatcherTimer _hintTimer;
        private DragHandHint _hand;

        public event EventHandler TouchBegan;
        public event EventHandler DragBegan;
        public event EventHandler TouchEnded;

        protected virtual void Update()
        {
            // The border is computed only once here; after a change of camera or widget size, call
            // UpdateBorderRectangle again.
            if (!_borderReady) UpdateBorderRectangle();
        }

        protected virtual void OnPress(bool isDown)
        {
            // The flag is cleared on both press and release, so the next drag raises DragBegan
            // again.
            _dragging = false;
            var handler = isDown ? TouchBegan : TouchEnded;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        protected virtual void OnDrag(Vector2 delta)
        {
            // Subclass overrides call this base on every drag delta, so this guard makes DragBegan
            // fire once per touch.
            if (_dragging) return;
            _dragging = true;
            if (DragBegan != null) DragBegan(this, EventArgs.Empty);
        }

        /// <summary>The position moved by the drag delta, kept inside the border rectangle.</summary>
        protected Vector3 CorrectedPositionWithBorderControl(Vector2 delta)
        {
            var position = transform.position + (Vector3) delta;
            // Clamps x and y into the rectangle and leaves z alone. Example: a border with x -7
            // and width 14 turns x 9 into 7 and leaves x 3 unchanged.
            position.x = Math.Max(_border.x, Math.Min(_border.x + _border.width, position.x));
            position.y = Math.Max(_border.y, Math.Min(_border.y + _border.height, position.y));
            return position;
        }

        public void UpdateBorderRectangle()
        {
            var camera = Camera.main;
            // An orthographic camera's size is half the view's height. With no main camera, a 2 by
            // 2 view is assumed.
            float halfHeight = camera == null ? 1 : camera.orthographicSize;
            // Example: orthographicSize 5 and aspect 1.6 give half-height 5 and half-width 8.
            float halfWidth = camera == null ? 1 : halfHeight * camera.aspect;
            float halfObjectWidth = 0, halfObjectHeight = 0;
            var widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                var corners = widget.worldCorners;
                // Corners 1 and 3 are opposite corners of the widget, so their distance gives the
                // size. The half-size is capped at half the view, so the rectangle's width never
                // goes negative.
                halfObjectWidth = Math.Min(halfWidth, Math.Abs(corners[3].x - corners[1].x) / 2);
                halfObjectHeight = Math.Min(halfHeight, Math.Abs(corners[1].y - corners[3].y) / 2);
            }
            // The rectangle is centred on the world origin, not on the camera's position. Example:
            // half-width 8 and a 2-wide widget give x from -7 with width 14.
            _border = new Rect(-halfWidth + halfObjectWidth, -halfHeight + halfObjectHeight,
                2 * (halfWidth - halfObjectWidth), 2 * (halfHeight - halfObjectHeight));
            _borderReady = true;
        }

        /// <summary>After the delay the hand drags this object towards the target; onRelease runs when it lets go.</summary>
        protected void ShowDragHint(DragHandHint hand, GameObject target, TimeSpan delay, Action onRelease)
        {
            // Any earlier hint is stopped first, so only one hint timer runs per object.
            StopDragHint();
            _hand = hand;
            // The timer is a component on this object, so CancelAllAnimations also removes it.
            _hintTimer = gameObject.AddComponent<DispatcherTimer>();
            _hintTimer.Interval = delay;
            _hintTimer.Tick += (sender, args) =>
            {
                hand.Unpressed = onRelease;
                // Positions are read when the timer ticks, not when the hint is requested. The
                // hand moves for 2.5 seconds.
                hand.Init(transform.position, target.transform.position, TimeSpan.FromSeconds(2.5), transform);
                hand.Play();
            };
            _hintTimer.Begin();
        }

        protected void StopDragHint()
        {
            // Clears the pending timer and stops a hand that is already moving. The last hand is
            // kept for later calls.
            Destroy(_hintTimer);
            if (_hand != null) _hand.Stop();
        }

        /// <summary>Cancels every storyboard and timer on the object.</summary>
        public void CancelAllAnimations()
        {
            // The hint hand itself is not stopped here; only its timer is removed.
            foreach (var storyboard in GetComponents<Storyboard>()) Destroy(storyboard);
            foreach (var timer in GetComponents<DispatcherTimer>()) Destroy(timer);
        }

        protected void Animate(Vector3Animation animation, Action<Vector3> apply, Action onComplete)
        {
            // The callback is attached before playing, so every tick of the animation reaches the
            // target property.
            animation.Tick += apply;
            Storyboard.Play(gameObject, animation, onComplete);
        }
    }
}
