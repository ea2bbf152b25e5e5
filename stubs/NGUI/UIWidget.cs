// Replacement for the NGUI UI library (NGUI.Scripts.Internal.UIWidget): a widget that keeps its
// size, depth, alpha, colour and material; its corners are worked out from its world position.
using UnityEngine;
using NGUI.Scripts.UI;

namespace NGUI.Scripts.Internal
{
    public class UIWidget : MonoBehaviour
    {
        public int width { get; set; } = 100;
        public int height { get; set; } = 100;
        public int depth { get; set; }
        public float alpha { get; set; } = 1;
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public Transform cachedTransform { get { return transform; } }

        /// <summary>The panel that draws this widget: the nearest UIPanel on it or above it.</summary>
        public UIPanel panel
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var found = t.GetComponent<UIPanel>();
                    if (found != null) return found;
                }
                return null;
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, around a centred pivot.</summary>
        public Vector3[] worldCorners
        {
            get
            {
                float scaleX = 1, scaleY = 1;
                for (var t = transform; t != null; t = t.parent)
                {
                    scaleX *= t.localScale.x;
                    scaleY *= t.localScale.y;
                }
                var c = transform.position;
                float w = width * scaleX / 2, h = height * scaleY / 2;
                return new[]
                {
                    new Vector3(c.x - w, c.y - h, c.z), new Vector3(c.x - w, c.y + h, c.z),
                    new Vector3(c.x + w, c.y + h, c.z), new Vector3(c.x + w, c.y - h, c.z)
                };
            }
        }

        public virtual void MakePixelPerfect()
        {
        }

        public UIPanel CreatePanel()
        {
            return panel ?? gameObject.AddComponent<UIPanel>();
        }
    }
}
