/*
 * A letter stone whose letter lives in its label's text, so an empty label means the stone has no
 * letter. Dragging needs both the shared EnableTouches switch and a letter. Letter changes go
 * through a 0.6 s spin that swaps the letter once it passes the half turn.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.HandHint.Drag;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.MagicForest
{
    /// <summary>
    /// A stone with a letter that the child drags onto a pot. A wrong letter bounces back; the
    /// stone turns round to show a new letter or to clear its letter.
    /// </summary>
    public class Rock : DraggableObject
    {
        /// <summary>
        /// Static, so one switch enables or disables every stone at once.
        /// </summary>
        public static bool EnableTouches;

        public UILabel LetterLabel;

        private Vector3 _initialPosition;

        public string Letter
        {
            get { return LetterLabel.text; }
            set { LetterLabel.text = value; }
        }

        private void Awake()
        {
            // Saved in Awake as the spot that both return methods use.
            _initialPosition = transform.localPosition;
        }

        protected override void OnDrag(Vector2 delta)
        {
            // A disabled or empty stone neither moves nor raises DragBegan.
            if (!EnableTouches || string.IsNullOrEmpty(Letter)) return;
            // The base call raises DragBegan on the first delta of a touch; then the stone follows
            // the finger inside the border.
            base.OnDrag(delta);
            transform.position = CorrectedPositionWithBorderControl(delta);
        }

        public void AnimateLetterToInitPosition()
        {
            // Slides back in 0.4 s with no callback. The rotation is left as it is.
            Animate(new Vector3Animation {From = transform.localPosition, To = _initialPosition, Duration = TimeSpan.FromSeconds(0.4)},
                value => transform.localPosition = value, null);
        }

        public void RemoveLetter()
        {
            Letter = "";
        }

        public void SetLetterAndRockToInitPose()
        {
            // Instant reset of place and angle, used when the hint hand lets go.
            transform.localPosition = _initialPosition;
            transform.localEulerAngles = Vector3.zero;
        }

        public void RotateAndSetLetter(string letter, Action onComplete)
        {
            Rotate(() => Letter = letter, onComplete);
        }

        public void RotateAndRemoveLetter(Action onComplete)
        {
            Rotate(RemoveLetter, onComplete);
        }

        /// <summary>A full turn; the letter changes halfway, when the stone is side-on.</summary>
        private void Rotate(Action atHalfTurn, Action onComplete)
        {
            Application.MediaPlayer.PlaySoundEffect(SoundName.MagicForestStonesRotatingEffect);
            // Ticks keep arriving past 180 degrees, so this flag makes the letter change only
            // once. Example: ticks at 170, 185 and 200 change it at 185 only.
            bool changed = false;
            Animate(new Vector3Animation {From = Vector3.zero, To = new Vector3(0, 360, 0), Duration = TimeSpan.FromSeconds(0.6)},
                value =>
                {
                    transform.localEulerAngles = value;
                    if (changed || value.y < 180) return;
                    changed = true;
                    atHalfTurn();
                }, () =>
                {
                    // After the full 360 degree turn, the angle is set back to zero.
                    transform.localEulerAngles = Vector3.zero;
                    if (onComplete != null) onComplete();
                });
        }

        public void ShowHandHint(DragHandHint hand, GameObject target, TimeSpan delay)
        {
            // When the hint hand lets go, the stone snaps back to its start.
            ShowDragHint(hand, target, delay, SetLetterAndRockToInitPose);
        }

        public void StopHandHint()
        {
            StopDragHint();
        }
    }
}
