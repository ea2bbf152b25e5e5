using System;

namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    /// <summary>Pulls back before moving on; Amplitude sets how far.</summary>
    public class BackEase : EasingFunctionBase
    {
        public float Amplitude { get; set; } = 1;

        protected override double EaseInCore(double t)
        {
            return t * t * t - t * Amplitude * Math.Sin(Math.PI * t);
        }
    }
}
