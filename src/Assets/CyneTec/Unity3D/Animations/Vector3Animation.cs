using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>Animates a point from From to To, reporting each value through Tick.</summary>
    public class Vector3Animation : Timeline
    {
        public Vector3 From { get; set; }
        public Vector3 To { get; set; }

        public event Action<Vector3> Tick;

        protected override void OnTick(double progress)
        {
            if (Tick != null) Tick(From + (To - From) * (float) progress);
        }
    }
}
