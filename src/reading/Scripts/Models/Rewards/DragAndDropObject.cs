/*
 * Makes a UI piece draggable and snaps it onto a destination point. Drags move the transform to a
 * border-corrected position from the base class, and a static field lets only one instance move at
 * a time. On release, or while the piece hovers within 0.15 units during Update, it snaps to
 * DestinationPointPosition, disables its collider and raises AttachedToDestination. Otherwise it
 * can tween back to InitialPosition. InitWithImage sets the image and destination and places the
 * piece, so it is called before the piece is shown.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using NGUI.Scripts.UI;
using reading.Scripts.Pages;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    public class DragAndDropObject : DraggableObject
    {
        public bool EnableDrag { get; set; }
        public bool AnimateToInitialPositionWhenRelease { get; set; }
        public bool AttachToDestinationPoint { get; set; }
        public bool AttachWhenHoverDestination { get; set; }

        /// <summary>
        /// Compared with and assigned to transform.position, so this is in world space, while
        /// InitialPosition is written to localPosition.
        /// </summary>
        public Vector2 DestinationPointPosition;
        public Vector2 InitialPosition;
        public float ScaleCoeff { get; set; }

        /// <summary>
        /// Shared by every instance. The first instance to get OnDrag while it is null claims it,
        /// and other instances then ignore drags. It is cleared on release and on a hover snap.
        /// </summary>
        protected static DragAndDropObject _draggingObject;

        private Transform _cashedTransform;
        /// <summary>
        /// Keeps Update and release from snapping twice. A new press resets it so the piece can
        /// snap again.
        /// </summary>
        private bool _attached;

        public event Action AttachedToDestination;

        protected virtual void OnAttachedToDestination()
        {
            var handler = AttachedToDestination;
            if (handler != null) handler();
        }

        /// <summary>
        /// Defaults are drag on, snap on release and on hover, and no return tween. An override
        /// that skips base.Awake leaves _cashedTransform null.
        /// </summary>
        protected virtual void Awake()
        {
            _cashedTransform = gameObject.transform;

            EnableDrag = true;
            AnimateToInitialPositionWhenRelease = false;
            AttachToDestinationPoint = true;
            AttachWhenHoverDestination = true;
            EnableDrag = true;
        }

        protected override void Update()
        {
            base.Update();
            // The hover radius of 0.15 is tighter than the 0.25 used on release. A piece held 0.2
            // away stays loose while dragged but snaps once let go.
            if (AttachWhenHoverDestination && !_attached && AttachToDestinationPoint)
            {
                if ((_cashedTransform.position - new Vector3(DestinationPointPosition.x, DestinationPointPosition.y)).magnitude < 0.15f)
                {
                    AttachToDestination();
                    _attached = true;
                    // Dropping the claim lets another piece be dragged at once.
                    if (_draggingObject == this)
                        _draggingObject = null;
                }
            }
        }

        /// <summary>
        /// Unloads the texture the UITexture was showing before. It then sizes the widget to the
        /// image's pixels divided by GraphicCoefficient, so a 400-pixel-wide image at coefficient 2
        /// gives a width of 200.
        /// </summary>
        public void InitWithImage(Texture2D image, float scaleCoeff, Vector2 destinationPoint)
        {
            var texture = gameObject.GetComponent<UITexture>();
            EntryPointBase.ResourcesLoader.Unload(texture.mainTexture);
            texture.mainTexture = image;
            gameObject.SetActive(true);
            texture.width = (int)(texture.mainTexture.width / GraphicCoefficient.GetCoefficient());
            texture.height = (int)(texture.mainTexture.height / GraphicCoefficient.GetCoefficient());
            
            DestinationPointPosition = destinationPoint;
            ScaleCoeff = scaleCoeff;
            // Starts at half size. Reward.ShowTargetPart then zooms it up to 1.
            transform.localScale = new Vector3(0.5f, 0.5f);
            SetToInitPlace();
        }

        public void SetToInitPlace()
        {
            gameObject.transform.localPosition = InitialPosition;
        }

        protected override void OnPress(bool isDown)
        {
            base.OnPress(isDown);
            if (isDown)
            {
                // Pressing again detaches the piece logically so it can be snapped anew, and stops
                // a return animation that is still running.
                _attached = false;
                CancelAllAnimations();
            }
            else
            {
                if (!_attached && AttachToDestinationPoint)
                {
                    // Release snap radius in world units, measured from the current position to
                    // the destination.
                    if ((_cashedTransform.position - new Vector3(DestinationPointPosition.x, DestinationPointPosition.y)).magnitude < 0.25f)
                    {
                        AttachToDestination();
                        _attached = true;
                    }
                }
                // A piece that has just snapped skips the return tween.
                if (!_attached && AnimateToInitialPositionWhenRelease)
                {
                    AnimateToPlace(null);
                }

                if (_draggingObject == this)
                    _draggingObject = null;
            }
        }

        protected override void OnDrag(Vector2 delta)
        {
            if (!EnableDrag)
            {
                return;
            }
            
            base.OnDrag(delta);
            
            // Claims the shared drag slot. Only the owner's position follows the pointer.
            if (_draggingObject == null)
                _draggingObject = this;
            
            if (_draggingObject == this)
                _cashedTransform.position = CorrectedPositionWithBorderControl(delta);
        }

        /// <summary>
        /// Tweens localPosition from where the piece is to InitialPosition over 0.5 s on a
        /// Storyboard added to this object. On completion SetToInitPlace sets the exact end point
        /// before onComplete runs.
        /// </summary>
        protected virtual void AnimateToPlace(Action onComplete)
        {
            var animation = new Vector3Animation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                From = transform.localPosition,
                To = InitialPosition
            };
            animation.Tick += value => _cashedTransform.localPosition = value;

            var storyBoard = gameObject.AddComponent<Storyboard>();
            storyBoard.Children.Add(animation);
            storyBoard.Completed += (sender, args) =>
            {
                SetToInitPlace();
                if (onComplete != null)
                    onComplete();
            };
            storyBoard.Begin();
        }

        /// <summary>
        /// With the collider off, the snapped piece takes no more presses or drags until the
        /// collider is turned back on.
        /// </summary>
        protected virtual void AttachToDestination()
        {
            var collider = GetComponent<Collider>();
            collider.enabled = false;
            _cashedTransform.position = DestinationPointPosition;
            OnAttachedToDestination();
        }
    }

}
