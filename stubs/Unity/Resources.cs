// Stand-in for the Unity engine: Resources.Load, answering from assets the host registers by path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// Makes the asset loadable under the path (as if it sat in a Resources folder).
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found;
            if (path != null && assets.TryGetValue(path, out found) && !Object.IsNull(found) && systemTypeInstance.IsInstanceOfType(found))
            {
                return found;
            }
            return null;
        }

        internal static void Clear()
        {
            assets.Clear();
        }
    }
}
