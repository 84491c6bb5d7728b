// Stand-in of UnityEngine.Object: name, identity, the bool conversion (false once destroyed), Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        readonly int m_Id = ++s_NextId;
        string m_Name;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name ?? string.Empty; }
            set { m_Name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return m_Id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_Id;
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn)
            {
                return xn && yn;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                obj.DestroyNow();
            }
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            DestroyImmediate(obj);
        }

        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.m_DontDestroy = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                found.AddRange(go.m_Components.Where(c => type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original, null, false, true, position, rotation);
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            return Instantiate(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        static Object Instantiate(Object original, Transform parent, bool worldStays, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                Object plain = (Object)original.MemberwiseClone();
                plain.m_Destroyed = false;
                plain.m_Name = original.name + "(Clone)";
                return plain;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(sourceGo, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            clone.name = sourceGo.name + "(Clone)";
            Transform t = clone.transform;
            if (place)
            {
                t.position = position;
                t.rotation = rotation;
            }
            Engine.AddRoot(clone);
            if (parent != null)
            {
                t.SetParent(parent, worldStays);
            }
            clone.RefreshActive();
            return original is GameObject ? (Object)clone : map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.m_ActiveSelf, source.tag, source.layer);
            map[source] = go;
            Transform st = source.transform, ct = go.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy, false);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cc = CloneHierarchy(child.gameObject, map);
                cc.transform.AttachTo(ct);
            }
            return go;
        }

        static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in AllFields(from.GetType()))
            {
                if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(MonoBehaviour))
                {
                    continue;
                }
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // a [Serializable] class of the game's is copied by value, as the engine serializes it with its owner
            if (value != null && value.GetType().IsClass && !(value is Delegate) && value.GetType().Assembly != typeof(object).Assembly
                && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, Remap(f.GetValue(value), map));
                    }
                }
                return copy;
            }
            return value;
        }
    }


    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }
}
