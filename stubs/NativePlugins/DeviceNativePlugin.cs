// Stand-in for the device and its app store (INativePlugin): it prints what a device would do; no
// other app is installed; country and language come from this machine's culture. The store answers
// unpaid and activates nothing: only a test's own call (SetPaidForTest, visible to the tests alone)
// may set it paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NativePlugins
{
    public class DeviceNativePlugin : INativePlugin
    {
        private static bool _paid;

        internal static void SetPaidForTest(bool paid)
        {
            _paid = paid;
        }

        public void Vibrate(long milliseconds) { Debug.Log("Device: vibrate " + milliseconds + " ms"); }
        public void RateThisApp() { Debug.Log("Device: open the store's rating page"); }
        public void RunOtherApp(string appId) { Debug.Log("Device: run app " + appId); }
        public void ShowOtherApp(string appId) { Debug.Log("Device: show app " + appId + " in the store"); }
        public void ShowPublisherApps() { Debug.Log("Device: show the publisher's apps"); }
        public void ShowPublisherApps(string publisherName) { Debug.Log("Device: show the apps of " + publisherName); }
        public uint CountInstalledApps(IEnumerable<string> appIds) { return 0; }
        public bool IsAppInstalled(string appId) { return false; }
        public string Country() { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
        public string Language() { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
        public void CheckSubscriptionStatus() { Debug.Log("Device: store says not subscribed"); }
        public bool IsActivatedByPromoCode() { return _paid; }
        public void ShowPromoCodeActivationDialog() { Debug.Log("Device: promo code dialog (nothing activated)"); }
        public void BuyFullVersion() { Debug.Log("Device: store purchase not completed"); }
    }
}
