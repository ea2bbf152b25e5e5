/*
 * Lets the child drag a letter tile. Presses and drags go through only while the shared
 * EnableTouches flag is on, and a press first raises the tile to depth level DragDepth. Each drag
 * step is divided by ScaleCoeff and handed to CorrectedPositionWithBorderControl, and its result
 * becomes the tile's world position. Awake records the tile's starting local position and widget
 * depth, and ReturnToInitialPosition restores both, either at once or after a 0.4-second slide.
 */
using System;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Animations;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.Rocket
{
    /// <summary>
    /// A letter tile on the rocket's panel that the child drags onto a rocket part. Drags are
    /// divided by ScaleCoeff, the background's zoom, as the rocket parts' are.
    /// </summary>
    public class DraggableLetter : DraggableObject
    {
        private const int DragDepth = 30;

        /// <summary>
        /// Static, so one switch turns touches on or off for every letter tile at once; while it is
        /// false, OnPress and OnDrag return before the base class sees the event.
        /// </summary>
        public static bool EnableTouches;

        public UILabel LetterLabel;

        private Vector3 _initialPosition;
        private int _depth;

        /// <summary>
        /// Defaults to 1, which leaves drag deltas unchanged; with ScaleCoeff 2, a 10-unit drag
        /// delta becomes 5 before the position is corrected.
        /// </summary>
        public float ScaleCoeff { private get; set; } = 1;

        public string Letter
        {
            get { return LetterLabel.text; }
            set { LetterLabel.text = value; }
        }

        private void Awake()
        {
            _initialPosition = transform.localPosition;
            var widget = GetComponent<UIWidget>();
            // A tile without a UIWidget goes back to depth 0 when it is returned.
            _depth = widget == null ? 0 : widget.depth;
        }

        protected override void OnPress(bool isDown)
        {
            if (!EnableTouches) return;
            if (isDown) BringDepthDrag();
            base.OnPress(isDown);
        }

        protected override void OnDrag(Vector2 delta)
        {
            if (!EnableTouches) return;
            base.OnDrag(delta);
            transform.position = CorrectedPositionWithBorderControl(delta / ScaleCoeff);
        }

        public void BringDepthDrag()
        {
            gameObject.BringDepthToLevel(DragDepth);
        }

        public void ReturnToInitialPosition()
        {
            ReturnToInitialPosition(false, null);
        }

        public void ReturnToInitialPosition(bool animate, Action onComplete)
        {
            Action finish = () =>
            {
                // Both paths end here, so the position is set exactly, the depth is restored and
                // the callback runs only once the slide has finished.
                transform.localPosition = _initialPosition;
                gameObject.BringDepthToLevel(_depth);
                if (onComplete != null) onComplete();
            };
            if (!animate)
            {
                finish();
                return;
            }
            var back = new Vector3Animation {From = transform.localPosition, To = _initialPosition, Duration = TimeSpan.FromSeconds(0.4)};
            back.Tick += value => transform.localPosition = value;
            Storyboard.Play(gameObject, back, finish);
        }
    }
}
