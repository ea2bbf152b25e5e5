using UnityEngine;

namespace Assets.CyneTec.Unity3D.ResourcesHelpers
{
    /// <summary>
    /// How many texture pixels make one screen unit on this device: 1 up to a 768-pixel-high
    /// screen, 2 above. A 400 px texture with coefficient 2 gives a 200-unit widget.
    /// </summary>
    public static class GraphicCoefficient
    {
        public static float GetCoefficient()
        {
            return Screen.height > 768 ? 2f : 1f;
        }
    }
}
