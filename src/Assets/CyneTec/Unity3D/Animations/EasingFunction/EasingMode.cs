/*
 * Lists four easing modes: in, out, in-out and out-in.
 */
namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    public enum EasingMode
    {
        EaseIn,
        EaseOut,
        EaseInOut,
        EaseOutIn
    }
}
