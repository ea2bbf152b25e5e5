/*
 * Lists five scaling bases, from screen width or height to another widget's size.
 */
namespace Assets.CyneTec.Unity3D.NGUI.Layout
{
    public enum ScaleMode
    {
        ScreenWidth,
        ScreenHeight,
        MinOfWidthAndHeight,
        MaxOfWidthAndHeight,
        BasedOnOtherWidgetKeepingRatio
    }
}
