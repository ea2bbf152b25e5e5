// Replacement for the NGUI UI library (NGUI.Scripts.Internal.NGUITools): AddChild clones a prefab
// under a parent, on the parent's layer.
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    public static class NGUITools
    {
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            var child = Object.Instantiate(prefab, parent.transform);
            child.layer = parent.layer;
            return child;
        }
    }
}
