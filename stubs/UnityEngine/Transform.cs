// Stand-in for the Unity engine (UnityEngine.Transform): the parent/child tree with local and world
// position and scale (no rotation: Euler angles are kept, in [0, 360), but do not move children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        private Vector3 _localEulerAngles;

        /// <summary>Each angle reads back in [0, 360), as the engine reports it.</summary>
        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = new Vector3(Degrees(value.x), Degrees(value.y), Degrees(value.z)); }
        }

        private static float Degrees(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return Children.Count; } }

        /// <summary>
        /// Local position and scale are kept, so the world position follows the new parent; Unity's
        /// one-argument SetParent keeps the world position instead.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (_parent != null) _parent.Children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.Children.Add(this);
            if (GameObjectRef != null && !GameObjectRef.Destroyed) GameObjectRef.UpdateActivation();
        }

        public Transform GetChild(int index) { return Children[index]; }

        internal Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                var scale = _parent.lossyScale;
                var offset = value - _parent.position;
                localPosition = new Vector3(Div(offset.x, scale.x), Div(offset.y, scale.y), Div(offset.z, scale.z));
            }
        }

        private static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }
    }
}
