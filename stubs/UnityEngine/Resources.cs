// Stand-in for the Unity engine: assets by path. No asset exists, so Load gives a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        // The same placeholder for the same path and type, named like the asset file (last part of the path).
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue((typeof(T), path), out Object asset))
            {
                asset = (Object)EngineHost.NewInstance(typeof(T));
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                loaded[(typeof(T), path)] = asset;
            }
            return (T)asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object => new T[0];

        internal static void ResetState() => loaded.Clear();
    }
}
