// Replacement for the NGUI UI library (NGUI.Scripts.Internal.UIEventListener): hands the OnClick,
// OnDrag and OnDrop messages that reach its object on to the delegates added to it.
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    public class UIEventListener : MonoBehaviour
    {
        public delegate void VoidDelegate(GameObject go);
        public delegate void VectorDelegate(GameObject go, Vector2 delta);
        public delegate void ObjectDelegate(GameObject go, GameObject dragged);

        public VoidDelegate onClick;
        public VectorDelegate onDrag;
        public ObjectDelegate onDrop;

        public static UIEventListener Get(GameObject go)
        {
            return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
        }

        private void OnClick()
        {
            if (onClick != null) onClick(gameObject);
        }

        private void OnDrag(Vector2 delta)
        {
            if (onDrag != null) onDrag(gameObject, delta);
        }

        private void OnDrop(GameObject dragged)
        {
            if (onDrop != null) onDrop(gameObject, dragged);
        }
    }
}
