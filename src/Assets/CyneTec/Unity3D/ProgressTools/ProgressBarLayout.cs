/*
 * Places a progress bar at the top or bottom of the screen.
 */
namespace Assets.CyneTec.Unity3D.ProgressTools
{
    public enum ProgressBarLayout
    {
        TopOfScreen,
        BottomOfScreen
    }
}
