/*
 * Controls the corner answer buttons as a group. Start turns each button's click into one
 * OnClickedCorner event, with the clicked UICornerAnswer as sender. SetCorners assigns animals and
 * images by array position. Other methods toggle touch and visibility, fade the group's widget
 * alpha, or find the button holding a given animal.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.TryReading
{
    public class CornersManager : MonoBehaviour
    {
        [HideInInspector]
        public event EventHandler OnClickedCorner;
        public UICornerAnswer[] CornerButtons;
        
        private void Start()
        {
            foreach (var cornerButton in CornerButtons)
            {
                // Each subscription is made once in Start; the forwarded event passes the button
                // as sender and null as args.
                cornerButton.Clicked += (sender, args) =>
                {
                    if (OnClickedCorner != null)
                        OnClickedCorner(sender, null);
                };
            }

        }

        /// <summary>
        /// Matches by reference, since SkateAnimal defines no equality of its own; returns the
        /// first matching button's transform, or null when no button holds that instance.
        /// </summary>
        public Transform GetCorrectCornerCoordinates(SkateAnimal rightAnimal)
        {
            foreach (var cornerButton in CornerButtons)
            {
                if (cornerButton.Animal == rightAnimal)
                    return cornerButton.transform;
            }
            return null;
        }

        /// <summary>
        /// animals[i] goes to CornerButtons[i], so animals needs at least as many entries as there
        /// are buttons or indexing throws. The image is set on the button's first child sprite:
        /// helmet captions when helmets is true, heads otherwise.
        /// </summary>
        public void SetCorners(SkateAnimal[] animals, bool helmets)
        {
            foreach (var cornerButton in CornerButtons)
            {
                var animalIndex = Array.IndexOf(CornerButtons, cornerButton);
                cornerButton.Animal = animals[animalIndex];
                var sprite = cornerButton.transform.GetChild(0).GetComponent<UISprite>();
                sprite.spriteName = helmets ? animals[animalIndex].GetHelmetCaptionImageName() : animals[animalIndex].GetHeadImageName();
            }
        }

        public void SetCornersTouchStatus(bool enalbeTouch)
        {
            foreach (var cornerButton in CornerButtons)
                cornerButton.EnableTouch = enalbeTouch;
        }

        public void SetCornersActive(bool value)
        {
            foreach (var cornerButton in CornerButtons)
            {
                cornerButton.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Each call adds another Storyboard to this object and drives the UIWidget alpha from
        /// "from" to "to"; onCompleteAction may be null.
        /// </summary>
        public void AnimateAlphaCorners(float from, float to, int durationMsec, System.Action onCompleteAction)
        {
            var storyboard = gameObject.AddComponent<Storyboard>();
            var widget = gameObject.GetComponent<UIWidget>();
            var animation = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(durationMsec),
                From = from,
                To = to
            };
            animation.Tick += value =>
            {
                widget.alpha = (float)value;
            };
            storyboard.Children.Add(animation);
            storyboard.Begin();
            storyboard.Completed += (sender, args) =>
            {
                if (onCompleteAction != null)
                    onCompleteAction();
            };
        }

        /// <summary>
        /// Removes only the Storyboard that GetComponent finds first on this object.
        /// </summary>
        public void CancelAnimations()
        {
            DestroyImmediate(gameObject.GetComponent<Storyboard>());
        }

    }
}
