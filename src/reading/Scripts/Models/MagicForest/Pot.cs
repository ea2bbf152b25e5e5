/*
 * Holds a word as two parts. SetSuffixPartOfWord starts a round with an empty first part, and
 * AttachFirstPartOfWord completes the word. The pot's look follows its steps: a blank label, then
 * the full word, which swells, bubbles, is poured and shrinks away. Moves are driven from outside
 * through CallDrag and AnimateMovingToPoint. While moving, the pot is brought to DragDepth, and a
 * finished move or an instant return puts it back to the depth saved in Awake. EnableTouches and
 * DraggingObject are static, so they are shared by every pot.
 */
using System;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.HandHint.Drag;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.MagicForest
{
    /// <summary>
    /// A pot that waits for the first letter of its word, bubbles once the word is whole, and is
    /// then dragged to the cauldron and poured. One pot is dragged at a time (DraggingObject).
    /// </summary>
    public class Pot : DraggableObject
    {
        /// <summary>
        /// The depth level set by BringDepthDrag; _depth is restored when the pot returns.
        /// </summary>
        private const int DragDepth = 30;

        public static bool EnableTouches;
        public static Pot DraggingObject;

        public PotType Type;
        public GameObject LabelContainer;
        public UILabel WordLabel;
        public GameObject Bubbles;

        /// <summary>
        /// Both parts start empty, so Word is "" until a suffix is set.
        /// </summary>
        private string _firstPart = "";
        private string _suffix = "";
        private int _depth;

        public PotStates CurrentState { get; set; }
        public Vector3 InitialPosition { get; private set; }

        public string Word
        {
            get { return _firstPart + _suffix; }
        }

        private void Awake()
        {
            // Saved before anything moves the pot; ReturnToInitPositionImmediately goes back here.
            InitialPosition = transform.localPosition;
            var widget = GetComponent<UIWidget>();
            // A pot without a widget restores to depth 0.
            _depth = widget == null ? 0 : widget.depth;
        }

        public void CallDrag(Vector2 delta)
        {
            // Pot does not override OnDrag, so another object feeds it the drag deltas, clamped to
            // the border.
            transform.position = CorrectedPositionWithBorderControl(delta);
        }

        public void SetSuffixPartOfWord(string family)
        {
            _firstPart = "";
            _suffix = family;
            // The underscore stands for the missing first letter: "at" shows as "_at".
            WordLabel.text = "_" + family;
            LabelContainer.SetActive(true);
            // Undoes the zero scale left by AnimateHideLabel and the tilt left by StartPouring,
            // since a pot is reused from round to round.
            LabelContainer.transform.localScale = Vector3.one;
            Bubbles.SetActive(false);
            transform.localEulerAngles = Vector3.zero;
        }

        public void AttachFirstPartOfWord(string letter)
        {
            _firstPart = letter;
            // Example: "c" on suffix "at" gives "cat" as both Word and label.
            WordLabel.text = Word;
        }

        /// <summary>The whole word swells once and is read out.</summary>
        public void AnimateEnlargeWord(Action onComplete)
        {
            // The clip name comes from the word, such as "shared/act4_5_6_word_cat".
            Application.MediaPlayer.PlaySound("shared/act4_5_6_word_" + Word);
            // The label scales from 1 to 1.3 in 0.3 s and AutoReverse brings it back to 1.
            Animate(new Vector3Animation {From = Vector3.one, To = Vector3.one * 1.3f, Duration = TimeSpan.FromSeconds(0.3), AutoReverse = true},
                value => LabelContainer.transform.localScale = value, onComplete);
        }

        public void StartBubble()
        {
            Bubbles.SetActive(true);
        }

        public void BringDepthDrag()
        {
            gameObject.BringDepthToLevel(DragDepth);
        }

        public void AnimateMovingToPoint(TimeSpan duration, TimeSpan delay, Vector3 localPoint, Action onComplete)
        {
            Animate(new Vector3Animation {From = transform.localPosition, To = localPoint, Duration = duration, BeginTime = delay},
                value => transform.localPosition = value, () =>
                {
                    // The depth is restored only after the move ends, so the pot stays at drag
                    // depth while it travels.
                    gameObject.BringDepthToLevel(_depth);
                    if (onComplete != null) onComplete();
                });
        }

        /// <summary>Tips the pot over the cauldron.</summary>
        public void StartPouring()
        {
            // Yellow and pink pots tilt by -60 degrees and every other type by +60.
            transform.localEulerAngles = new Vector3(0, 0, Type == PotType.Yellow || Type == PotType.Pink ? -60 : 60);
            Bubbles.SetActive(false);
        }

        public void AnimateHideLabel()
        {
            // Shrinks from full size to zero in 0.4 s, then deactivates the label.
            // SetSuffixPartOfWord shows it again.
            Animate(new Vector3Animation {From = Vector3.one, To = Vector3.zero, Duration = TimeSpan.FromSeconds(0.4)},
                value => LabelContainer.transform.localScale = value, () => LabelContainer.SetActive(false));
        }

        public void ReturnToInitPositionImmediately(Action onComplete)
        {
            // Also clears the pour tilt and the drag depth, with no animation.
            transform.localPosition = InitialPosition;
            transform.localEulerAngles = Vector3.zero;
            gameObject.BringDepthToLevel(_depth);
            if (onComplete != null) onComplete();
        }

        /// <summary>After the delay the hand drags this pot towards the target; on release the pot goes back.</summary>
        public void ShowHandHint(DragHandHint hand, GameObject target, TimeSpan delay)
        {
            // On release, the hand's pot is put straight back in place.
            ShowDragHint(hand, target, delay, () => ReturnToInitPositionImmediately(null));
        }

        public void StopHintHand()
        {
            StopDragHint();
        }
    }
}
