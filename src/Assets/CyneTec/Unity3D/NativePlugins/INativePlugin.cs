/*
 * Declares the native platform services the game calls: vibration, store pages, launching apps,
 * installed-app checks, country and language, subscription, promo codes and buying the full
 * version.
 */
using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.NativePlugins
{
    public interface INativePlugin
    {
        void Vibrate(long milliseconds);
        void RateThisApp();
        void RunOtherApp(string appId);
        void ShowOtherApp(string appId);
        void ShowPublisherApps();
        void ShowPublisherApps(string publisherName);
        /// <summary>
        /// Returns an unsigned count, so the result is never negative.
        /// </summary>
        uint CountInstalledApps(IEnumerable<string> appIds);
        bool IsAppInstalled(string appId);
        string Country();
        string Language();
        void CheckSubscriptionStatus();
        bool IsActivatedByPromoCode();
        void ShowPromoCodeActivationDialog();
        void BuyFullVersion();
    }
}
