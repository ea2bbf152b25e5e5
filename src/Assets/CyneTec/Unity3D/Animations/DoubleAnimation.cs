using System;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>Animates a number from From to To, reporting each value through Tick.</summary>
    public class DoubleAnimation : Timeline
    {
        public double From { get; set; }
        public double To { get; set; }

        public event Action<double> Tick;

        protected override void OnTick(double progress)
        {
            if (Tick != null) Tick(From + (To - From) * progress);
        }
    }
}
