namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    /// <summary>
    /// A button that locks after its first click, so a double tap acts once; turning its object
    /// off and on again unlocks it.
    /// </summary>
    public class UIButtonLockable : UIButtonSimple
    {
        private bool _locked;

        protected override void OnClick()
        {
            if (_locked) return;
            _locked = true;
            base.OnClick();
        }

        private void OnEnable()
        {
            _locked = false;
        }
    }
}
