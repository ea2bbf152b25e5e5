using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Loading
{
    /// <summary>The screen shown while the game loads; Init shows it and Hide takes it away.</summary>
    public class LoadingPageSplashScreen : MonoBehaviour
    {
        public virtual void Init()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
