/*
 * Squares progress; under the default EaseOut, 0.5 becomes 0.75.
 */
namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    public class QuadraticEase : EasingFunctionBase
    {
        protected override double EaseInCore(double t)
        {
            return t * t;
        }
    }
}
