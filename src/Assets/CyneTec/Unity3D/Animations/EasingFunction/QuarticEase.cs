/*
 * Raises progress to the fourth power; under EaseOut, 0.5 becomes 0.9375.
 */
namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    public class QuarticEase : EasingFunctionBase
    {
        protected override double EaseInCore(double t)
        {
            return t * t * t * t;
        }
    }
}
