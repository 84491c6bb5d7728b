// Stand-in of UnityEngine.Resources: assets are what the example or a test registered under a path, else a blank
// placeholder of the asked type (a GameObject named after the path, outside the scene, for a prefab).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        // Makes obj the asset at path; a GameObject leaves the scene and becomes a prefab.
        public static void Register(string path, Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null);
                Engine.RemoveRoot(go);
                go.m_InScene = false;
                go.RefreshActive();
            }
            s_Assets[path] = obj;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (s_Assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
            {
                var prefab = new GameObject(path, true, "Untagged", 0);
                prefab.name = path.Substring(path.LastIndexOf('/') + 1);
                if (path.StartsWith("Sprite/"))
                {
                    // The game keeps its sprites as prefabs with a SpriteRenderer: blank art named after the path.
                    Sprite blank = Sprite.Create(null, new Rect(), Vector2.zero);
                    blank.name = prefab.name;
                    prefab.AddComponent<SpriteRenderer>().sprite = blank;
                }
                asset = prefab;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
            }
            s_Assets[path] = asset;
            return asset;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
