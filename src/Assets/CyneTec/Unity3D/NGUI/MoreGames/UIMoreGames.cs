using System.Linq;
using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.MoreGames
{
    /// <summary>
    /// The list of the studio's other apps: one item a app, which opens the app in the store when
    /// tapped. Apps already on the device are left out unless includeInstalled.
    /// </summary>
    public class UIMoreGames : MonoBehaviour
    {
        public UIMoreGamesList ItemsList;

        public void Init(bool includeInstalled)
        {
            var plugin = new NativePluginFactory().GetNativePlugin();
            foreach (var app in AppData.Apps)
            {
                if (!includeInstalled && app.Value.Any(plugin.IsAppInstalled)) continue;
                var item = new GameObject("MoreGames_" + app.Key);
                item.transform.SetParent(ItemsList.transform);
                item.AddComponent<UILabel>().text = app.Key;
                item.AddComponent<BoxCollider>();
                string key = app.Key;
                item.AddComponent<UIButtonSimple>().Click += (sender, args) => plugin.ShowOtherApp(AppData.GetAnyVersionId(key));
            }
        }
    }
}
