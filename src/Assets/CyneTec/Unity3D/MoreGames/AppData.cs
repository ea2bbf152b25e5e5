using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.NativePlugins;

namespace Assets.CyneTec.Unity3D.MoreGames
{
    /// <summary>The studio's other apps, each with the store ids of its versions, full first.</summary>
    public static class AppData
    {
        public static readonly Dictionary<string, string[]> Apps = new Dictionary<string, string[]>
        {
            {"sightWords", new[] {"sightWords.full", "sightWords.lite"}}
        };

        /// <summary>The id of the version installed on the device, else of the full version.</summary>
        public static string GetAnyVersionId(string appKey)
        {
            var ids = Apps[appKey];
            var plugin = new NativePluginFactory().GetNativePlugin();
            return ids.FirstOrDefault(plugin.IsAppInstalled) ?? ids[0];
        }
    }
}
