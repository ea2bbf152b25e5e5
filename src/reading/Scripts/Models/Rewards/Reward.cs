/*
 * Draws a reward being assembled. The outline and installed parts load from the reward's image
 * folder and are placed by their fraction of ContourSize. When a new part is offered, TargetPart
 * appears after 1 s, zooms in and then gets a hand hint. Update keeps the target's destination on
 * its slot's world position, and a snap raises TargetPartAttached. UnloadTextures releases the
 * textures loaded here.
 */
using System;
using System.Linq;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.HandHint;
using Assets.CyneTec.Unity3D.HandHint.Drag;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    public class Reward : MonoBehaviour
    {
        public UIWidget Background;
        public DragHandHint HintHand;
        public UITexture Outline;
        /// <summary>
        /// Parts and PlacesParts line up by index with the model's Parts list, so each array needs
        /// at least that many entries.
        /// </summary>
        public UITexture[] Parts;
        public GameObject[] PlacesParts;
        public DragAndDropObject TargetPart;

        private string _targetPartId;
        private Texture2D _targetPartTexture;
        
        private RewardModel _currentReward;
        private float _scaleCoeff;

        /// <summary>
        /// Timer that delays the hand hint. StopHindHand destroys it.
        /// </summary>
        private DispatcherTimer _hintHandDt;

        public event EventHandler TargetPartAttached;

        protected virtual void OnTargetPartAttached()
        {
            var handler = TargetPartAttached;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void Awake()
        {
            TargetPart.AttachedToDestination += AttachToTarget;
            // Any drag of the target part cancels the hint.
            TargetPart.DragBegan += (sender, obj) => StopHindHand();
        }

        private void Update()
        {
            if (_currentReward == null)
                return;

            // Runs every frame, so the destination follows the slot if its world position changes.
            var currentRewardPart = _currentReward.Parts.FirstOrDefault(part => part.Id == _targetPartId);
            if (currentRewardPart == null)
                return;
            if(_targetPartId == null)
                return;

            // Slot index is the part's position in the model's list. For example, the third part
            // uses PlacesParts[2].
            TargetPart.DestinationPointPosition = PlacesParts[_currentReward.Parts.IndexOf(currentRewardPart)].transform.position;
            
        }

        private void AttachToTarget()
        {
            OnTargetPartAttached();
        }

        public void HideTargetPart()
        {
            TargetPart.gameObject.SetActive(false);
        }

        /// <summary>
        /// The outline must be drawn before the pieces, because their slot positions are computed
        /// from Outline.width and Outline.height. The target id is left out of the drawn pieces in
        /// both branches.
        /// </summary>
        public void DrawReward(RewardModel model, bool proposeAddNewPart, String targetPartId)
        {   
            _currentReward = model;
            DrawOutline();
            DrawPieces(targetPartId);
            if (proposeAddNewPart)
            {
                _targetPartId = targetPartId;
                // The target part appears 1 second after the reward is drawn.
                gameObject.PerformAfterDelay(ShowTargetPart, TimeSpan.FromSeconds(1.0f));
            }
            else
            {
                _targetPartId = null;
                TargetPart.gameObject.SetActive(false);
            }
            
        }

        public void DrawPieces(String noDrawPartId)
        {
            var pathToRewardFolder = "Images/_RewWorkshop/Reward" + _currentReward.Id;
            var i = 0;
            foreach (var part in _currentReward.Parts)
            {
                // A part at (100, 50) in a 400×200 contour gives (0.25, 0.25). On an 800×600
                // outline its slot goes to x = 200 − 400 = −200 and y = 150, so x is centred on
                // the outline and y is not.
                var relativePosition = new Vector2(part.Position.x/_currentReward.ContourSize.x, part.Position.y/_currentReward.ContourSize.y);
                PlacesParts[i].gameObject.transform.localPosition = 
                    new Vector3(relativePosition.x * Outline.width - 0.5f* Outline.width, relativePosition.y * Outline.height);

                Parts[i].mainTexture = EntryPointBase.ResourcesLoader.Load<Texture2D>(pathToRewardFolder + "/" + part.ImageName);
                // A part is shown only if it is installed and is not the one being offered.
                Parts[i].gameObject.SetActive(part.IsInstalled && noDrawPartId != part.Id);
                Parts[i].MakePixelPerfect();
                // MakePixelPerfect sets the native size first, then the size is divided by
                // GraphicCoefficient, as for the outline.
                Parts[i].width = (int)(Parts[i].width / GraphicCoefficient.GetCoefficient());
                Parts[i].height = (int)(Parts[i].height / GraphicCoefficient.GetCoefficient());
                // Adds 10 to the model's depth when drawing.
                Parts[i].depth = 10 + part.Depth;
                Parts[i].CreatePanel();

                // Parts that are hidden keep their previous position.
                if (part.IsInstalled && noDrawPartId != part.Id)
                {
                    Parts[i].gameObject.transform.localPosition =
                        PlacesParts[i].gameObject.transform.localPosition;
                }
                ++i;
            }
        }

        private void DrawOutline()
        {
            var pathToRewardFolder = "Images/_RewWorkshop/Reward" + _currentReward.Id;

            Outline.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture2D>(pathToRewardFolder + "/outline");
            Outline.MakePixelPerfect();
            Outline.width = (int)(Outline.width / GraphicCoefficient.GetCoefficient());
            Outline.height = (int)(Outline.height / GraphicCoefficient.GetCoefficient());
        }

        private void InitAndShowHandHint(TimeSpan delay)
        {
            var pos = TargetPart.transform.position;
            // The hint goes from the piece's current position halfway toward its destination.
            var posAfterMove = TargetPart.transform.position + (0.5f * ((Vector3)TargetPart.DestinationPointPosition - TargetPart.transform.position));

            // When the hint hand releases, the target part is put back at its initial place.
            HintHand.Unpressed = () => TargetPart.SetToInitPlace();

            _hintHandDt = gameObject.AddComponent<DispatcherTimer>();
            _hintHandDt.Interval = delay;
            _hintHandDt.Tick +=
                (sender, args) =>
                {
                    // The hint is built when the timer ticks, not when it is scheduled, so it uses
                    // pos and posAfterMove as captured at scheduling.
                    HintHand.Init(pos, posAfterMove, TimeSpan.FromSeconds(2.7f), TargetPart.transform, true,
                                   TimeSpan.FromSeconds(0.2f), new Vector2(0.1f, 0.1f), false);
                    HintHand.Play();
                };
            _hintHandDt.Begin();
        }

        public void StopHindHand()
        {
            if (HintHand != null)
                HintHand.Stop();
            Destroy(_hintHandDt);
        }

        /// <summary>
        /// BackEase out with amplitude 2.5 over 1 s makes the scale overshoot before it settles on
        /// newLocalScale.
        /// </summary>
        private void AnimateZoom(GameObject objectForAnimate, Vector3 newLocalScale, Action onComplete)
        {
            var animation = new Vector3Animation()
            {
                From = objectForAnimate.transform.localScale,
                To = newLocalScale,
                Duration = TimeSpan.FromSeconds(1.0),
                EasingFunction = new BackEase
                {
                    EasingMode = Assets.CyneTec.Unity3D.Animations.EasingFunction.EasingMode.EaseOut,
                    Amplitude = 2.5f
                }
            };

            animation.Tick += value => objectForAnimate.transform.localScale = value;

            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(animation);
            storyboard.Completed += (sender, args) =>
            {
                if (onComplete != null)
                    onComplete();
            };
            storyboard.Begin();
        }

        private void ShowTargetPart()
        {
            var currentRewardPart = _currentReward.Parts.FirstOrDefault(part => part.Id == _targetPartId);
            if (currentRewardPart == null)
                return;

            // The piece's slot is its destination (it starts at its InitialPosition); Update then
            // keeps the destination on that same slot.
            var destinationPoint = PlacesParts[_currentReward.Parts.IndexOf(currentRewardPart)].transform.position;

            // The scale of the background's x axis is passed on as the piece's scale coefficient.
            var scaleCoeff = Background.gameObject.transform.localScale.x;
            _targetPartTexture = EntryPointBase.ResourcesLoader.Load<Texture2D>("Images/_RewWorkshop/Reward" + _currentReward.Id + "/" + currentRewardPart.ImageName);
            TargetPart.InitWithImage(_targetPartTexture, scaleCoeff, destinationPoint);
            AnimateZoom(TargetPart.gameObject, new Vector3(1f, 1f), () =>
            {
                // The collider is turned on only after the zoom, so the piece cannot be grabbed
                // mid-animation. The drag bounds are updated at its final scale.
                TargetPart.GetComponent<Collider>().enabled = true;
                TargetPart.UpdateBorderRectangle();

                // The first time, the hint comes after 4 s and the flag is saved. After that it
                // waits 9 s.
                if (!Application.AppOptions.WorkshopHandHintShowed)
                {
                    Application.AppOptions.WorkshopHandHintShowed = true;
                    InitAndShowHandHint(TimeSpan.FromSeconds(4.0));
                }
                else
                {
                   
                    InitAndShowHandHint(TimeSpan.FromSeconds(9.0));
                }

            });
        }

        /// <summary>
        /// Releases the outline, every part texture and the offered piece's texture, if one was
        /// loaded.
        /// </summary>
        public void UnloadTextures()
        {
            EntryPointBase.ResourcesLoader.Unload(Outline.mainTexture);
            for (int i = 0; i < Parts.Length; ++i)
            {
                EntryPointBase.ResourcesLoader.Unload(Parts[i].mainTexture);
            }
            if (_targetPartTexture != null)
                EntryPointBase.ResourcesLoader.Unload(_targetPartTexture);
        }
    }
}
