/*
 * Moves an animal on a skateboard texture across the screen. ShowOnSkate loads the riding image
 * and lets a tap on the skate speak the animal's word. AnimateOnSkateEnter slides the skate from
 * the left view edge to the centre in 1.5 s, playing the skate clip and stopping it on arrival.
 * ShowOnSkateInHelmet swaps to the helmet image and turns the voice off. AnimateOnSkateMoveAway
 * eases the skate off to the right over 2 s, waits another 2 s, then calls back. Positions come
 * from the main orthographic camera, and the exit point is only known after the first Update.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using Application = reading.Scripts.Application;
using EntryPointBase = Assets.CyneTec.Unity3D.Application.EntryPointBase;

namespace reading.Scripts.Models.TryReading
{
    public class HelmetsLayout : TryReadingLayout
    {
        private const string PathToAnimalsImages = "Images/_TryReading/Animals/";
        public AudioClip SkateboardMoveClip;

        private string _currentAnimalName;
        private bool _voiceAnimalOnSkate;
        private Vector2 _skateEnterPosition;
        private Vector2 _skateStandPosition;
        private Vector2 _skateAwayPosition;
        /// <summary>
        /// Only the x parts of the three stored positions are used by the animations; y keeps the
        /// transform's current value.
        /// </summary>
        private const byte YSkatePosition = 14;
        private bool _firstUpdate = true;
        
        private void Awake()
        {
            // Speaks only while the plain riding image is shown: ShowOnSkate sets the name and
            // flag, and ShowOnSkateInHelmet clears both.
            UIEventListener.Get(SkateTexture.gameObject).onClick += go =>
            {
                if (!string.IsNullOrEmpty(_currentAnimalName) && _voiceAnimalOnSkate)
                    Application.MediaPlayer.PlaySound("act2/word_head_" + _currentAnimalName);
            };
            // orthographicSize × aspect is half the view width, so this x is the left edge for a
            // camera centred at 0; e.g. size 5 and aspect 1.5 give −7.5.
            _skateEnterPosition = new Vector2(
                -Camera.main.orthographicSize*Camera.main.aspect,
                YSkatePosition);
            _skateStandPosition = new Vector2(0, YSkatePosition);
        }

        private void Update()
        {
            if (_firstUpdate)
            {
                // Right edge plus half the texture's world width (bottom-left to bottom-right
                // corner), so at this x the skate lies just beyond the right edge. Until the first
                // frame it is zero, so an earlier move-away would animate to x = 0.
                _skateAwayPosition = new Vector2(
                        Camera.main.orthographicSize*Camera.main.aspect + 
                        Math.Abs(SkateTexture.worldCorners[0].x - SkateTexture.worldCorners[3].x)/2,
                    YSkatePosition);
                _firstUpdate = false;
            }

        }


        public override void SetCorners(SkateAnimal[] animals)
        {
            CornersManager.SetCorners(animals, true);
        }

        public override void ShowLayout()
        {
            CornersManager.SetCornersActive(true);
            CornersManager.AnimateAlphaCorners(0f, 1f, 700, null);
        }

        public void ShowOnSkate(SkateAnimal animal)
        {
            _currentAnimalName = animal.Name;
            _voiceAnimalOnSkate = true;
            // The previous texture is unloaded and unused assets are freed before the new image is
            // loaded from the fixed folder.
            if (SkateTexture.mainTexture != null)
                EntryPointBase.ResourcesLoader.Unload(SkateTexture.mainTexture);
            Resources.UnloadUnusedAssets();
            SkateTexture.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>(PathToAnimalsImages + animal.GetOnSkateImageName());
        }

        public void AnimateOnSkateEnter(Action onComplete)
        {
            // Each call adds its own Storyboard to the skate object.
            var storyboard = SkateTexture.gameObject.AddComponent<Storyboard>();

            var doubleAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(1.5),
                From = _skateEnterPosition.x,
                To = _skateStandPosition.x
            };
            var cachedTransform = SkateTexture.transform;
            doubleAnimation.Tick += value =>
            {
                cachedTransform.position = new Vector3((float) value, cachedTransform.position.y);
            };
            storyboard.Children.Add(doubleAnimation);
            // The caller's callback runs before the skate clip is stopped.
            storyboard.Completed += (sender, args) =>
            {
                if (onComplete != null)
                    onComplete();
                Application.MediaPlayer.StopSoundEffect(SkateboardMoveClip);
            };
            Application.MediaPlayer.PlaySoundEffect(SkateboardMoveClip, false, true);
            storyboard.Begin();
        }

        public void ShowOnSkateInHelmet(SkateAnimal animal)
        {
            _currentAnimalName = null;
            _voiceAnimalOnSkate = false;
            if (SkateTexture.mainTexture != null)
                EntryPointBase.ResourcesLoader.Unload(SkateTexture.mainTexture);
            Resources.UnloadUnusedAssets();
            SkateTexture.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>(PathToAnimalsImages + animal.GetInHelmetImageName());
        }

        public void AnimateOnSkateMoveAway(Action onCompletedAction)
        {
            var storyboard = SkateTexture.gameObject.AddComponent<Storyboard>();
            var animation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(2),
                From = _skateStandPosition.x,
                To = _skateAwayPosition.x,
                EasingFunction = new QuadraticEase()
            };
            var cachedTransform = SkateTexture.transform;
            animation.Tick += value =>
            {
                cachedTransform.position = new Vector3((float)value, cachedTransform.position.y);
            };

            storyboard.Children.Add(animation);
            storyboard.Completed += (sender, args) =>
            {
                // Two seconds after the skate leaves, a DispatcherTimer on the skate object
                // invokes onCompletedAction, which is called with no null check.
                var awaitTimer = SkateTexture.gameObject.AddComponent<DispatcherTimer>();
                awaitTimer.Interval = TimeSpan.FromSeconds(2);
                awaitTimer.DestroyOnDisable = true;
                awaitTimer.Tick += (o, eventArgs) => onCompletedAction();
                awaitTimer.Begin();
            };
            Application.MediaPlayer.PlaySoundEffect(SkateboardMoveClip, false, false);
            storyboard.Begin();
        }

        /// <summary>
        /// Puts the skate back at the left entry x in world space, replacing the base class's local
        /// centring.
        /// </summary>
        public override void SetSkateOnPlace()
        {
            SkateTexture.transform.position = new Vector3(_skateEnterPosition.x, SkateTexture.transform.position.y);
        }

        /// <summary>
        /// Removes one Storyboard and one DispatcherTimer from the skate object and unloads the
        /// current texture, leaving mainTexture assigned; the base class then cancels the corner
        /// fades.
        /// </summary>
        public override void CancelAnimations()
        {
            DestroyImmediate(SkateTexture.gameObject.GetComponent<Storyboard>());
            DestroyImmediate(SkateTexture.gameObject.GetComponent<DispatcherTimer>());
            if (SkateTexture.mainTexture != null)
                EntryPointBase.ResourcesLoader.Unload(SkateTexture.mainTexture);
            base.CancelAnimations();
        }
    }
}
