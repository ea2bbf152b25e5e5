using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.ResourcesHelpers
{
    /// <summary>
    /// Loads assets by their path under Resources and keeps each loaded once until it is unloaded.
    /// Unloading null, or an asset it did not load, does nothing.
    /// </summary>
    public class ResourcesLoader
    {
        private readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public T Load<T>(string resourcePath) where T : Object
        {
            string key = typeof(T).Name + ":" + resourcePath;
            Object asset;
            if (!_loaded.TryGetValue(key, out asset) || asset == null)
            {
                asset = Resources.Load<T>(resourcePath);
                _loaded[key] = asset;
            }
            return (T) asset;
        }

        public void Unload(Object asset)
        {
            if (asset == null) return;
            string key = null;
            foreach (var pair in _loaded)
                if (ReferenceEquals(pair.Value, asset)) key = pair.Key;
            if (key != null) _loaded.Remove(key);
        }
    }
}
