/*
 * Splash screen that shrinks its background by the inverse of the graphics coefficient after the
 * base setup; for example, a coefficient of 2 gives a scale of 0.5.
 */
using Assets.CyneTec.Unity3D.NGUI.Loading;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using UnityEngine;

namespace reading.Scripts
{
    public class ReadingLoadingSplashScreen : LoadingPageSplashScreen
    {
        public Transform ScaledBackground;

        public override void Init()
        {
            base.Init();
            ScaledBackground.localScale = Vector3.one*(1.0f/GraphicCoefficient.GetCoefficient());
        }
    }
}
