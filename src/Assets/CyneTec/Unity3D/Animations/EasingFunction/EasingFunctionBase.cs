namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// Shapes an animation's progress. EaseInCore gives the ease-in curve; the mode mirrors it for
    /// the other ends. EaseOut is the default.
    /// </summary>
    public abstract class EasingFunctionBase
    {
        public EasingMode EasingMode { get; set; } = EasingMode.EaseOut;

        public double Ease(double t)
        {
            switch (EasingMode)
            {
                case EasingMode.EaseIn:
                    return EaseInCore(t);
                case EasingMode.EaseOut:
                    return 1 - EaseInCore(1 - t);
                case EasingMode.EaseInOut:
                    return t < 0.5 ? EaseInCore(2 * t) / 2 : 1 - EaseInCore(2 - 2 * t) / 2;
                default:
                    return t < 0.5 ? (1 - EaseInCore(1 - 2 * t)) / 2 : 0.5 + EaseInCore(2 * t - 1) / 2;
            }
        }

        protected abstract double EaseInCore(double t);
    }
}
