/*
 * Distinguishes a full-screen text popup from a centered one.
 */
namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    public enum TextPopupType
    {
        FullScreenPopup,
        CenteredPopup
    }
}
