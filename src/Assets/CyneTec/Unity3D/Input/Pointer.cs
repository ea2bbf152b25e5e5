using UnityEngine;

namespace Assets.CyneTec.Unity3D.Input
{
    /// <summary>One finger (or the mouse) and what it just did.</summary>
    public class Pointer
    {
        public int Id { get; set; }
        public Vector3 Position { get; set; }
        public PointerActionEnum Action { get; set; }
    }
}
