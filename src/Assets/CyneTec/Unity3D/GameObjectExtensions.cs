using System.Linq;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace Assets.CyneTec.Unity3D
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Moves the object's widgets to the given depth, keeping their order, so that it is drawn
        /// above (or back among) the others.
        /// </summary>
        public static void BringDepthToLevel(this GameObject go, int depth)
        {
            var widgets = go.GetComponentsInChildren<UIWidget>(true);
            if (widgets.Length == 0) return;
            int lowest = widgets.Min(w => w.depth);
            foreach (var widget in widgets) widget.depth = depth + widget.depth - lowest;
        }
    }
}
