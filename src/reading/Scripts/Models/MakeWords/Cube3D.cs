/*
 * A letter cube the player drags to rotate; on release it snaps to the nearest side face. The
 * faces are UISprites keyed by name. SetFaces sets their sprite names and records the letters, so
 * VisibleFaceString can report which letter faces the viewer from the Y angle. Y and X rotation
 * sit on two separate transforms. Snaps and the turn hint run as Storyboard animations guarded by
 * _animationRun, and a finished snap raises CubeRotated. Awake must run before SetFaces, because
 * Awake builds both face dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Animations;
using NGUI.Scripts.Internal;
using UnityEngine;
using NGUITools = NGUI.Scripts.Internal.NGUITools;

namespace reading.Scripts.Models.MakeWords
{
    public static class NumberExtensions
    {
        /// <summary>
        /// Tests the half-open range (left, right]: 10 is outside Between(10, 90), while 90 is
        /// inside.
        /// </summary>
        public static bool Between(this float value, float left, float right)
        {
            return value > left && value <= right;
        }
    }

    public class Cube3D : MonoBehaviour
    {
        public event EventHandler ClickOnCube;
        public event EventHandler OnFinishedScaleAnimation;
        public event EventHandler CubeRotated;

        protected virtual void OnCubeRotated()
        {
            var handler = CubeRotated;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public UIWidget FrontFace;
        public UIWidget BackFace;
        public UIWidget TopFace;
        public UIWidget BottomFace;
        public UIWidget RightFace;
        public UIWidget LeftFace;
        public bool RotationEnabled
        {
            get; set;
        }     

        public Transform ObjectForYRotation;
        public Transform ObjectForXRotation;

        /// <summary>
        /// Gives the Y angle at which each side face looks at the viewer. Top and bottom have no
        /// entry, so they are never reported as visible and are never snap targets.
        /// </summary>
        readonly Dictionary<string, int> _facesAnglesMap = new Dictionary<string, int>
        {
            {"frontFace", 0},
            {"backFace", 180},
            {"leftFace", 270},
            {"rightFace", 90}
        };

        /// <summary>
        /// Set while a storyboard runs. Until Completed clears it, it blocks drags, new snaps and a
        /// new hint.
        /// </summary>
        private bool _animationRun;
        /// <summary>
        /// Pointer position at the last press or drag step; each drag delta is measured from it.
        /// </summary>
        private Vector3 _lastPositionOfCubeTouch;
        private Dictionary<string, UIWidget> _facesToWidgetsDictionary;
        /// <summary>
        /// Holds the letter given to SetFaces for each face name; all entries start as null.
        /// </summary>
        private Dictionary<string, string> _facesToStringDictionary;
        private AudioSource _soundEffects;

        public float AngleY
        {
            // Unity reports euler angles from 0 to 360, so this never reads negative, even after a
            // negative value is assigned.
            get { return ObjectForYRotation.localEulerAngles.y; }
            set
            {
                // Setting Y zeroes X and Z on this transform, which is why the tilt lives on a
                // separate transform.
                ObjectForYRotation.localEulerAngles = new Vector3(0, value);
            }
        }

        public float AngleX
        {
            get { return ObjectForXRotation.localEulerAngles.x; }
            set
            {
                ObjectForXRotation.localEulerAngles = new Vector3(value, 0);
            }
        }

        public void SetFaces(Dictionary<string, string> facesDictionary)
        {
            foreach (var pair in facesDictionary)
            {
                // Keys that are not face names are ignored. Each face widget is used as a
                // UISprite.
                if (_facesToWidgetsDictionary.ContainsKey(pair.Key))
                {
                    (_facesToWidgetsDictionary[pair.Key] as NGUI.Scripts.UI.UISprite).spriteName = pair.Value;
                    _facesToStringDictionary[pair.Key] = pair.Value;
                }
            }
        }

        public void SetFacesDefault() {
            // Only the sprites change here; the letters recorded in _facesToStringDictionary stay
            // as they were.
            foreach (var pair in _facesToWidgetsDictionary) {
                (pair.Value as NGUI.Scripts.UI.UISprite).spriteName = "cube_bg";
            }
        }

        private void Awake()
        {
            // The scale tween stays off until SetScaleAnimation plays it.
            var scripts = gameObject.GetComponentInChildren<NGUI.Scripts.Tweening.TweenScale>();
            scripts.enabled = false;
            
            _facesToWidgetsDictionary = new Dictionary<string, UIWidget>
            {
                {"frontFace", FrontFace},
                {"backFace", BackFace},
                {"topFace", TopFace},
                {"bottomFace", BottomFace},
                {"rightFace", RightFace},
                {"leftFace", LeftFace}
            };

            SetFacesDefault();        

            _facesToStringDictionary = new Dictionary<string, string>
            {
                {"frontFace", null},
                {"backFace", null},
                {"topFace", null},
                {"bottomFace", null},
                {"rightFace", null},
                {"leftFace", null}
            };
        }

        /// <summary>
        /// The storyboard waits the size of each negative begin time, and the 0.5 second gap
        /// chains the return swing after the 30 degree push. The _animationRun flag blocks dragging
        /// and snapping while the hint plays.
        /// </summary>
        public void ShowTurnHint()
        {
            if (_animationRun) return;
            _animationRun = true;
            var storyboard = gameObject.AddComponent<Storyboard>();

            // Both animations read AngleY now, so the swing back ends exactly at the starting
            // angle.
            var push = new DoubleAnimation
            {
                From = AngleY,
                To = AngleY + 30,
                Duration = TimeSpan.FromMilliseconds(500),
                BeginTime = TimeSpan.FromSeconds(-2.0/3.0)
            };

            push.Tick += value => { AngleY = (float) value; };
            storyboard.Children.Add(push);


            var swingBack = new DoubleAnimation
            {
                From = AngleY + 30,
                To = AngleY,
                Duration = TimeSpan.FromMilliseconds(300),
                BeginTime = TimeSpan.FromSeconds(-2.0 / 3.0 - 0.5)
            };

            swingBack.Tick += value => { AngleY = (float)value; };
            storyboard.Children.Add(swingBack);
                
            storyboard.Completed += (sender, args) => {
                _animationRun = false;
            };

            storyboard.Begin();
        }

        private void OnPress(bool isDown)
        {
            // A press stores the start point for dragging. A release snaps to the nearest face,
            // but only when rotation is enabled.
            if (isDown)
            {
                _lastPositionOfCubeTouch = Input.mousePosition;
            }
            else if (RotationEnabled)
            {
                RotateToNearestFace();
            }
        }

        private void OnClick()
        {
			// The sender is this component itself, and the args are null rather than
			// EventArgs.Empty.
			if (ClickOnCube != null) ClickOnCube(GetComponent<Cube3D>(), null);
        }

        private void OnDrag()
        {
            if (_animationRun) return;
            if (!RotationEnabled) return;
            // A drag across the full screen width turns the cube 360 degrees; on a 1080 px wide
            // screen, one pixel is about 0.33 degrees.
            float delta = 360f / Screen.width;
            float deltaXAngle = ( Input.mousePosition.y - _lastPositionOfCubeTouch.y ) * delta;
            // Moving the pointer right lowers Y, and moving it up raises X.
            float deltaYAngle = ( _lastPositionOfCubeTouch.x - Input.mousePosition.x ) * delta;
            // Limits downward tilt. If the new X would fall in (10, 90], the delta is cut so X
            // reaches 15 at most. Example: X = 5 with delta 8 gives 13, which is in range, so the
            // delta becomes 10 and X ends at 15.
            if (deltaXAngle > 0)
            {
                if (
                    (ObjectForXRotation.localEulerAngles.x + deltaXAngle).Between(10, 90)
                    )
                {
                    deltaXAngle = Mathf.Max(0, 15 - ObjectForXRotation.localEulerAngles.x);
                }
            }

            // Mirror limit for the other direction: a result in (270, 350] is held at 345.
            // Example: X = 350 with delta -30 gives 320, so the delta becomes min(0, 345 - 350) =
            // -5 and X ends at 345.
            if (deltaXAngle < 0)
            {
                if (
                    (ObjectForXRotation.localEulerAngles.x + deltaXAngle).Between(270, 350)
                    )
                {
                    deltaXAngle = Math.Min(0, 345 - ObjectForXRotation.localEulerAngles.x);
                }
            }

            AngleY += deltaYAngle;
            AngleX += deltaXAngle;

            // Each drag step is measured from the previous step, not from the press point.
            _lastPositionOfCubeTouch = Input.mousePosition;
        }

        /// <summary>
        /// Y is split into 90 degree sectors around each face angle; an exact 0 counts as the front
        /// face.
        /// </summary>
        private void RotateToNearestFace()
        {
            var y = AngleY;
            Debug.Log("RotateToNearestFace: angle = " + y);
            // Boundary example: y = 45 snaps to the front face, while 45.1 snaps to the right
            // face.
            if ( y >= 0 && y <= 45 || y > 315 && y <= 360) RotateToFace("frontFace");
            else if (y > 45 && y <= 135) RotateToFace("rightFace");
            else if (y > 135 && y <= 225) RotateToFace("backFace");
            else if (y > 225 && y <= 315) RotateToFace("leftFace");
        }

        private void RotateToFace(string faceName)
        {
            Debug.Log("face " + faceName);
            // X always returns to 0. When start and target differ by 180 or more, one end is
            // shifted by 360 so the turn takes the short way. Example: X = 350 gives deltaX =
            // -350, so targetX becomes 360 and the cube turns 10 degrees instead of 350.
            int targetX = 0;
            int currentX = (int) (AngleX);
            int deltaX = targetX - currentX;

            if (deltaX <= -180) targetX += 360;
            else if (deltaX >= 180) currentX += 360;

            // Y is handled the same way after truncating to whole degrees. Example: snapping from
            // Y = 330 to the front face (0) gives delta -330, so the animation runs from 330 to
            // 360.
            int targetY = _facesAnglesMap[faceName];
            int currentY = (int)(AngleY);
            int deltaY = targetY - currentY;
            if (deltaY <= -180) targetY += 360;
            else if (deltaY >= 180) currentY += 360;
            RotateCubeAnimation(currentX, targetX, currentY, targetY, rotationDuration);
        }
        
        /// <summary>
        /// Snap duration in milliseconds.
        /// </summary>
        private const float rotationDuration = 200;

        private void RotateCubeAnimation(float fromAngleX, float toAngleX, float fromAngleY, float toAngleY, float durationMilisec)
        {
            // A snap requested while another animation is running is dropped.
            if (_animationRun) return;
            _animationRun = true;
            Debug.Log("FromX:" + fromAngleX + " toX:" + toAngleX + " fromY:" + fromAngleY + " toY:" + toAngleY);
            var storyboard = gameObject.AddComponent<Storyboard>();
           
            var duration = TimeSpan.FromMilliseconds(durationMilisec);
            var rotationX = new DoubleAnimation
            {
                From = fromAngleX,
                To = toAngleX,
                Duration = duration
            };
            rotationX.Tick += value => { AngleX = (float) value; };
            storyboard.Children.Add(rotationX);

            var rotationY = new DoubleAnimation
            {
                From = fromAngleY,
                To = toAngleY,
                Duration = duration
            };
            rotationY.Tick += value => { AngleY = (float) value; };
            storyboard.Children.Add(rotationY);


            // CubeRotated fires only after a snap, never after the turn hint.
            storyboard.Completed += (sender, args) => {
                _animationRun = false;
                OnCubeRotated();
            };
            
            storyboard.Begin();
        }

        public void ScaleAnimationFinished()
        {
            // CubesManager subscribes to this event to chain the scale animation on to the next
            // cube.
            if (OnFinishedScaleAnimation != null)
            {
                OnFinishedScaleAnimation(this, null);
            }
        }

        public void SetScaleAnimation()
        {
            var script = gameObject.GetComponentInChildren<NGUI.Scripts.Tweening.TweenScale>();
            script.PlayForward();
        }

        /// <summary>
        /// Y is rounded to the nearest degree, with 360 read as 0, and must match a side face.
        /// Mid-turn angles give an empty string.
        /// </summary>
        public string VisibleFaceString()
        {
            // Example: AngleY 89.6 rounds to 90 and gives the right face. 359.7 rounds to 360, and
            // % 360 turns that into 0, the front face. When no angle matches, FirstOrDefault
            // yields a null key.
            var faceKey = _facesAnglesMap.FirstOrDefault(pair => pair.Value == (int) Math.Round(AngleY) % 360).Key;
            Debug.Log("faceKey = " + faceKey);
            if (string.IsNullOrEmpty(faceKey))
            {
                return string.Empty;
            }
            Debug.Log("faceKey = " + faceKey + " angle y = " + AngleY + " visisble LetterLabel = " + _facesToStringDictionary[faceKey]);
            // This can be null if SetFaces never gave this face a letter.
            return _facesToStringDictionary[faceKey];
        }

        public void CancelTweenScaleAnimation() {
            var script = gameObject.GetComponentInChildren<NGUI.Scripts.Tweening.TweenScale>();
            // Disabling the tween component stops its updates.
            script.enabled = false;
        }
    }
}
