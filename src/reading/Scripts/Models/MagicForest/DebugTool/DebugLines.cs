/*
 * Defines hit-test regions and the debug widgets that draw them. EllipseArea and VerticalAngle are
 * Area subclasses: one checks a point against an ellipse, the other against two lines through a
 * start point. When ShowDebugContours is on, each creates child objects from a prefab and passes
 * them its geometry (one Ellipse, or two Line instances). Ellipse and Line compare their public
 * fields with cached copies on each FixedUpdate and resize, recolour or rotate their NGUI widget
 * only when something changed. Turning contours off destroys every child of the area's transform.
 */
using System;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using Math=System.Math;

namespace reading.Scripts.Models.MagicForest.DebugTool
{
    public class Ellipse : MonoBehaviour
    {
        public UIWidget CircleWidget;
        [HideInInspector] public int LittleAxis = 20;
        [HideInInspector] public int LargeAxis = 20;
        public Vector2 Center;
        public Color Color;
        public int Depth;
        private Color _lastColor;
        private int _littleAxis;
        private int _largeAxis;
        private int _lastDepth;
        private Vector2 _lastCenter;

        private void FixedUpdate()
        {
            if (Color == _lastColor &&
                Depth == _lastDepth &&
                LargeAxis == _largeAxis &&
                LittleAxis == _littleAxis &&
                _lastCenter == Center)
                return;

            Redraw();

            _lastColor = Color;
            _lastDepth = Depth;
            _littleAxis = LittleAxis;
            _largeAxis = LargeAxis;
            _lastCenter = Center;
        }

        private void Redraw()
        {
            CircleWidget.color = Color;
            CircleWidget.width = LargeAxis;
            CircleWidget.height = LittleAxis;
            CircleWidget.depth = Depth;
            CircleWidget.transform.localPosition = Center;
        }

        // Use this for initialization
        void Start()
        {
            // Seeding the cache and drawing once here keeps FixedUpdate idle until a field is
            // edited.
            _lastColor = Color;
            _lastDepth = Depth;
            _littleAxis = LittleAxis;
            _largeAxis = LargeAxis;
            _lastCenter = Center;
            Redraw();
        }
    }

    public class EllipseArea : Area
    {
        #region Property Fields

        public GameObject CirclePrefab;
        public int LittleAxis = 20;
        public int LargeAxis = 20;
        public Vector2 CenterPoint;

        #endregion Property Fields

        private GameObject _circlePrefab;
        private Vector2 _centerPoint;
        private int _littleAxis;
        private int _largeAxis;
        private bool _showDebugContours;
        private Ellipse _debugEllipse;
        // Use this for initialization
        void Start()
        {
            _circlePrefab = CirclePrefab;
            _centerPoint = CenterPoint;
            _littleAxis = LittleAxis;
            _largeAxis = LargeAxis;
            _showDebugContours = ShowDebugContours;
        }

        // Update is called once per frame
        void Update()
        {
            // Refreshes the cached values; ContainsPoint reads the cached centre but the live axis
            // fields.
            if (_circlePrefab != CirclePrefab ||
                _centerPoint != CenterPoint ||
                LargeAxis != _largeAxis ||
                LittleAxis != _littleAxis ||
                _showDebugContours != ShowDebugContours)
            {
                _circlePrefab = CirclePrefab;
                _centerPoint = CenterPoint;
                _littleAxis = LittleAxis;
                _largeAxis = LargeAxis;
                _showDebugContours = ShowDebugContours;
            }

            // This runs every frame, so with contours off, every child of this transform is
            // destroyed each frame.
            if (ShowDebugContours)
                DrawDebugContours();
            else
                ClearDebugContours();
        }
 

        protected override void ClearDebugContours()
        {
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
            _debugEllipse = null;
        }

        protected override void DrawDebugContours()
        {
            // The child ellipse is created once and then reused; the prefab must carry an Ellipse
            // component.
            if (_debugEllipse == null)
            {
                var go = NGUITools.AddChild(gameObject, CirclePrefab);
                
                _debugEllipse = go.GetComponent<Ellipse>();
            }
            _debugEllipse.LargeAxis = LargeAxis;
            _debugEllipse.LittleAxis = LittleAxis;
            _debugEllipse.Center = CenterPoint;
        }

        public override bool ContainsPoint(Vector2 point)
        {
            // Strict ellipse inequality with half-axes as radii. For a 20 by 20 ellipse at the
            // origin, (5, 5) gives 0.25 + 0.25 = 0.5 < 1 and is inside, while (10, 0) gives
            // exactly 1 and is outside.
            return Math.Pow((point.x - _centerPoint.x)/(LargeAxis*0.5), 2) +
                   Math.Pow((point.y - _centerPoint.y)/(LittleAxis*0.5), 2) < 1;
        }
    }

    [ExecuteInEditMode]
    public class Line : MonoBehaviour
    {
        public UIWidget Widget;
        public UITexture Texture;
        public Vector2 Begin;
        public Vector2 End;
        public Color Color;
        public int Thickness;
        public int Depth;
        private Color _lastColor;
        private Vector2 _lastStart;
        private Vector2 _lastEnd;
        private int _lastThickness;
        private int _lastDepth;

        // Use this for initialization
        void Start()
        {
            // Forces a mismatch so the first FixedUpdate redraws even when the other fields equal
            // their defaults.
            _lastThickness = Thickness - 1;
        }

        private void FixedUpdate()
        {
            if (Begin == _lastStart &&
                End == _lastEnd &&
                Color == _lastColor &&
                Thickness == _lastThickness &&
                Depth == _lastDepth)
                return;

            Redraw();

            _lastStart = Begin;
            _lastEnd = End;
            _lastColor = Color;
            _lastThickness = Thickness;
            _lastDepth = Depth;
        }

        private void Redraw()
        {
            Texture.color = Color;
            // Vector3.Angle is unsigned (0 to 180), so the angle is negated when the line goes
            // downward. Begin (0, 0) to End (3, -4) gives 53.13 degrees, which becomes -53.13,
            // with a length of 5.
            var angle = Vector3.Angle(End - Begin, Vector2.right);
            if (Begin.y > End.y)
                angle = -angle;
            var length = Vector2.Distance(End, Begin);

            Widget.transform.localPosition = Begin;
            Widget.height = Thickness;
            // The length is truncated to whole pixels.
            Widget.width = (int) length;
            Widget.depth = Depth;
            Widget.gameObject.transform.localEulerAngles = new Vector3(0, 0, angle);
        }
    }

    public class VerticalAngle : Area
    {
        #region Property Fields

        public GameObject LinePrefab;
        public Vector2 StartPoint;
        public int AngleLeft;
        public int AngleRight;

        #endregion Property Fields

        private GameObject _linePrefab;
        private Vector2 _startPoint;
        private int _angleLeft;
        private int _angleRight;
        private bool _showDebugLines;
        /// <summary>
        /// Each edge line is kept as kY*y = k*x + l; ContainsPoint requires a point to be above
        /// both lines.
        /// </summary>
        private float _k1, _k2;
        private float _l1, _l2;
        private float _kY1, _kY2;

        private Line _debugLineLeft;
        private Line _debugLineRight;

        // Use this for initialization
        void Start()
        {
            _linePrefab = LinePrefab;
            _startPoint = StartPoint;
            _angleLeft = AngleLeft;
            _angleRight = AngleRight;

            // Differs from ShowDebugContours, so the first Update works out the lines.
            _showDebugLines = !ShowDebugContours;
        }

        // Update is called once per frame
        void Update()
        {
            if (LinePrefab != _linePrefab ||
                StartPoint != _startPoint ||
                AngleLeft != _angleLeft ||
                AngleRight != _angleRight ||
                ShowDebugContours != _showDebugLines)
            {
                _linePrefab = LinePrefab;
                _startPoint = StartPoint;
                _angleLeft = AngleLeft;
                _angleRight = AngleRight;
                _showDebugLines = ShowDebugContours;

                // Multiples of 180 make the line vertical, with an infinite slope; the line is
                // stored as x = startPoint.x, with _kY 0 turning the test into 0 > x - startX,
                // which keeps points left of it.
                if (AngleLeft%180 == 0 || AngleLeft%-180 == 0)
                {
                    _k1 = 1;
                    _l1 = -_startPoint.x;
                    _kY1 = 0;
                }
                else
                {
                    // Angles are measured from the vertical, so the slope uses 90 minus the angle.
                    // AngleLeft -45 at start (0, 0) gives k = tan(135°) = -1 and l = 0, so the
                    // test is y > -x.
                    _k1 = Mathf.Tan(Mathf.Deg2Rad * (90 - _angleLeft));
                    _l1 = _startPoint.y - _k1*_startPoint.x;
                    _kY1 = 1;
                }

                if (AngleRight%180 == 0 || AngleRight%-180 == 0)
                {
                    _k2 = 1;
                    _l2 = -_startPoint.x;
                    _kY2 = 0;
                }
                else
                {
                    // AngleRight 45 gives a slope of tan(45°) = 1, so the test is y > x. Together
                    // with a left angle of -45, the area is the upward wedge y > |x| from the
                    // start point.
                    _k2 = Mathf.Tan(Mathf.Deg2Rad * (90 - _angleRight));
                    _l2 = _startPoint.y - _k2*_startPoint.x;
                    _kY2 = 1;
                }

                if (ShowDebugContours)
                    DrawDebugContours();
                else
                    ClearDebugContours();
            }
        }

        protected override void ClearDebugContours()
        {
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
            _debugLineLeft = _debugLineRight = null;
        }

        protected override void DrawDebugContours()
        {
            if (_debugLineLeft == null)
            {
                var go = NGUITools.AddChild(gameObject, LinePrefab);

                _debugLineLeft = go.GetComponent<Line>();
            }
            _debugLineLeft.Thickness = 3;
            _debugLineLeft.Begin = _startPoint;
            _debugLineLeft.Color = Color.black;

            // At plus or minus 90 degrees the edge is horizontal, so it is drawn out to half the
            // screen width on that side.
            if (_angleLeft == 90 || _angleLeft == -90)
            {
                _debugLineLeft.End = new Vector2(Math.Sign(_angleLeft) * Screen.width / 2, _startPoint.y);
            }
            else
            {
                // Otherwise the line rises to height Screen.height / 2 and shifts sideways by the
                // rise times tan(angle). Start (0, -100), a 600-pixel-high screen and 45 degrees
                // give a rise of 400, a shift of 400 and an end of (400, 300).
                var startToCenter = new Vector2(_startPoint.x, Screen.height / 2) - _startPoint;
                var adjustment = new Vector2(startToCenter.y * Mathf.Tan(Mathf.Deg2Rad * _angleLeft), 0);
                _debugLineLeft.End = _startPoint + adjustment + startToCenter;
            }

            if (_debugLineRight == null)
            {
                var go = NGUITools.AddChild(gameObject, LinePrefab);

                _debugLineRight = go.GetComponent<Line>();
            }
            _debugLineRight.Thickness = 3;
            _debugLineRight.Begin = _startPoint;
            _debugLineRight.Color = Color.black;

            if (_angleRight == 90 || _angleRight == -90)
            {
                _debugLineRight.End = new Vector2(Math.Sign(_angleRight) * Screen.width / 2, _startPoint.y);
            }
            else
            {
                var startToCenter = new Vector2(_startPoint.x, Screen.height / 2) - _startPoint;
                var adjustment = new Vector2(startToCenter.y * Mathf.Tan(Mathf.Deg2Rad * _angleRight), 0);
                _debugLineRight.End = _startPoint + adjustment + startToCenter;
            }
        }

        public override bool ContainsPoint(Vector2 point)
        {
            // Inside means strictly above both edge lines; a point exactly on an edge is outside.
            return _kY1*point.y > _k1*point.x + _l1 &&
                   _kY2*point.y > _k2*point.x + _l2;
        }
    }
}
