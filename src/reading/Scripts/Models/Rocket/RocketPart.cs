/*
 * Implements one draggable rocket piece with a word label. Its Status moves through
 * ReadyToAttachPrefix, HasCorrectLetter, ReadyToDrag and Installed, with IsAnimating during the
 * slide back. The static DraggingObject is shared by all parts, so only one can move at a time,
 * and the static EnableTouches gates every press and drag. ContainsPoint tests letter drops
 * against a widened hit area.
 */
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.Rocket
{
	public class RocketPart : DraggableObject
	{
		private static bool _enableTouches = false;

		public static bool EnableTouches
		{
			get { return _enableTouches; }
			set
			{
				// Turning touches off also drops whichever part currently owns the drag.
				if(!value)
					DraggingObject = null;

				_enableTouches = value;
			}
		}

		public static DraggableObject DraggingObject;

		public UITexture Texture { get; private set; }
		public string Word { get; private set; }
		private Vector2 _initialPosition;
		public UILabel WordLabel;
		private Transform _cachedTransform;
		private UIWidget _widget;
		private int _normalDepth;
		/// <summary>
		/// Depth used while pressed, to draw the part above the others.
		/// </summary>
		private int _dragDepth = 30;

		[Range(0, 1f)]
		public float ExtensionForGrabLetters = 0.2f;

		public RocketPartStatus Status { get; private set; }
		public byte SequenceId { get; set; }
		/// <summary>
		/// Drag deltas are divided by this before reaching the base class, so (10, 0) with 2
		/// becomes (5, 0).
		/// </summary>
		public float ScaleCoeff { private get; set; }


		private void Awake()
		{
			_cachedTransform = transform;
			_widget = GetComponent<UIWidget>();
			Texture = GetComponent<UITexture>();
			
			EnableTouches = true;
			_initialPosition = _cachedTransform.localPosition;
			_normalDepth = _widget.depth;
		}

		protected override void OnDrag(Vector2 delta)
		{
			var deltaZoomed = delta / ScaleCoeff;
			base.OnDrag(deltaZoomed);
			if(!EnableTouches)
				return;

			if(Status != RocketPartStatus.ReadyToDrag)
				return;

			// The first part dragged claims ownership, and the others ignore drags until Release
			// clears it.
			if(DraggingObject == null)
				DraggingObject = this;

			if(DraggingObject == this)
				_cachedTransform.position = CorrectedPositionWithBorderControl(delta);
		}

		protected override void OnPress(bool isDown)
		{
			base.OnPress(isDown);

			if(!EnableTouches)
				return;

			if(Status != RocketPartStatus.ReadyToDrag)
				return;

			if(isDown)
				BringDepthDrag();
			else
			{
				// A part not Installed at release slides back to its start.
				Release();
				if(Status != RocketPartStatus.Installed)
					ReturnToInitialPosition(true);
			}
		}

		public void Release()
		{
			if(DraggingObject == this)
				DraggingObject = null;
		}

		public void BringDepthNormal()
		{
			gameObject.BringDepthToLevel(_normalDepth);
		}

		public void BringDepthDrag()
		{
			gameObject.BringDepthToLevel(_dragDepth);
		}

		public bool ContainsPoint(Vector3 point)
		{
			// NGUI corners run bottom-left, top-left, top-right, bottom-right, so the height from
			// corner 1 to 3 is negative. Contains is called with allowInverse true so it still
			// works.
			float partWidth = _widget.worldCorners[3].x - _widget.worldCorners[1].x;
			float partHeight = _widget.worldCorners[3].y - _widget.worldCorners[1].y;

			// Widens each side by the extension: with 0.2, a width of 100 becomes 140.
			Rect exteddedRect = new Rect(_widget.worldCorners[1].x - ExtensionForGrabLetters * partWidth,
										 _widget.worldCorners[1].y - ExtensionForGrabLetters * partHeight,
										 partWidth * (1 + 2 * ExtensionForGrabLetters),
										 partHeight *(1 + 2 * ExtensionForGrabLetters)); 

			return exteddedRect.Contains(point, true);
		}

		public void AttachToPlace(Vector3 destinationPoint)
		{
			Status = RocketPartStatus.Installed;
			_cachedTransform.localPosition = destinationPoint;
			BringDepthNormal();
		}

		public void SetSuffix(string suffix)
		{
			Word = suffix;
			WordLabel.text = "_" + Word;
		}

		public void AttachPrefixAndVoiceWord(string prefix)
		{
			// The label switches from "_suffix" to the full word, which also names the voice clip.
			Word = prefix + Word;
			WordLabel.text = Word;
			Status = RocketPartStatus.HasCorrectLetter;

			Application.MediaPlayer.PlaySound("shared/act4_5_6_word_" + Word);
		}

		public void MakeReadyForAttachPrefix()
		{
			Status = RocketPartStatus.ReadyToAttachPrefix;
		}

		public void MakeReadyForDragToPlace()
		{
			Status = RocketPartStatus.ReadyToDrag;
		}

		public void ReturnToInitialPosition(bool needAnimate)
		{
			if(!needAnimate)
			{
				_cachedTransform.localPosition = _initialPosition;
				BringDepthNormal();
				return;
			}

			var oldStatus = Status;
			// IsAnimating blocks dragging during the slide, and the previous status comes back
			// once the slide completes.
			Status = RocketPartStatus.IsAnimating;

			var anim = new Vector3Animation
			{
				Duration = System.TimeSpan.FromSeconds(0.5),
				From = transform.localPosition,
				To = _initialPosition
			};
			anim.Tick += (value) => { _cachedTransform.localPosition = value; };

			var storyboard = gameObject.AddComponent<Storyboard>();
			storyboard.Children.Add(anim);
			storyboard.Completed += (sender, args) =>
			{
				BringDepthNormal();
				Status = oldStatus;
			};
			storyboard.Begin();
		}
	}
}
