using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Input;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Input
{
    /// <summary>
    /// Reports every touch each frame that any of them goes down, moves or goes up: a new touch is
    /// Down, a known one Move, and one that is gone Up, with its last position.
    /// </summary>
    public class PointerManipulationReporter : MonoBehaviour
    {
        private List<Vector3> _last = new List<Vector3>();

        public event ManipulatedEventHandler Manipulated;

        private void Update()
        {
            var now = UnityEngine.Input.touches.Select(t => (Vector3) t.position).ToList();
            if (now.Count == 0 && _last.Count == 0) return;
            var pointers = new List<Pointer>();
            for (int i = 0; i < System.Math.Max(now.Count, _last.Count); i++)
            {
                var action = i >= _last.Count ? PointerActionEnum.Down : i >= now.Count ? PointerActionEnum.Up : PointerActionEnum.Move;
                pointers.Add(new Pointer {Id = i, Position = i < now.Count ? now[i] : _last[i], Action = action});
            }
            _last = now;
            if (Manipulated != null) Manipulated(this, pointers);
        }
    }
}
