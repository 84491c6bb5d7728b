// Stand-in of UnityEngine.GameObject: a named object in the scene holding components and a place in the Transform tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_WasActive;
        internal bool m_InScene;
        internal bool m_DontDestroy;
        string m_Tag = "Untagged";
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, "Untagged", 0)
        {
            Engine.AddRoot(this);
            RefreshActive();
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        // A GameObject outside the scene (a clone being built, or an asset) until Engine.AddRoot takes it in.
        internal GameObject(string name, bool active, string tag, int layer)
        {
            this.name = name;
            m_ActiveSelf = active;
            m_Tag = tag;
            this.layer = layer;
            // Every object gets a RectTransform here, whereas Unity gives a plain GameObject an
            // ordinary Transform, so a check for RectTransform always succeeds in this stub.
            m_Transform = new RectTransform();
            Attach(m_Transform, false);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted here, unlike Unity, which throws for a tag not defined in the
            // project's tag list.
            set { m_Tag = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool active
        {
            get { return activeInHierarchy; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform parent = m_Transform.parent;
                return parent != null ? parent.gameObject.activeInHierarchy : m_InScene;
            }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed)
            {
                return;
            }
            m_ActiveSelf = value;
            RefreshActive();
        }

        // Calls Awake/OnEnable or OnDisable on the scripts below this object whose active state changed.
        internal void RefreshActive()
        {
            bool now = activeInHierarchy;
            if (now != m_WasActive)
            {
                m_WasActive = now;
                foreach (MonoBehaviour b in m_Components.OfType<MonoBehaviour>().ToList())
                {
                    if (now)
                    {
                        b.Activate();
                    }
                    else
                    {
                        b.Deactivate(true);
                    }
                }
            }
            foreach (Transform child in m_Transform.m_Children.ToList())
            {
                child.gameObject.RefreshActive();
            }
        }

        internal void Attach(Component c, bool lifeCycle)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (lifeCycle && b != null && activeInHierarchy)
            {
                b.Activate();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return m_Transform;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c, true);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        }

        IEnumerable<GameObject> SelfAndBelow(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in m_Transform.m_Children.ToList())
            {
                foreach (GameObject go in child.gameObject.SelfAndBelow(includeInactive))
                {
                    yield return go;
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public Component GetComponentInChildren(Type type)
        {
            return SelfAndBelow(false).Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndBelow(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>().FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            // Inactive objects up the chain are searched too, unlike Unity, whose
            // GetComponentsInParent and GetComponentInParent without includeInactive return
            // components on active objects only.
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                found.AddRange(t.gameObject.GetComponents<T>());
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour b in m_Components.OfType<MonoBehaviour>().ToList())
            {
                if (MonoBehaviour.FindMethod(b.GetType(), methodName, value == null ? 0 : 1) != null)
                {
                    received = true;
                    if (value == null)
                    {
                        b.CallMessage(methodName);
                    }
                    else
                    {
                        b.CallMessage(methodName, value);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // options is not used: each object is sent DontRequireReceiver, so no error is logged
            // when nothing in the hierarchy answers, unlike Unity with RequireReceiver.
            foreach (GameObject go in SelfAndBelow(false).ToList())
            {
                go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
            {
                return;
            }
            if (m_WasActive)
            {
                m_ActiveSelf = false;
                RefreshActive();
            }
            foreach (Transform child in m_Transform.m_Children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in m_Components.ToList())
            {
                c.OnRemoved();
                c.m_Destroyed = true;
            }
            m_Transform.AttachTo(null);
            Engine.RemoveRoot(this);
            m_Destroyed = true;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                // A leading '/' means from a root; else the path's first object may have a parent.
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in name.StartsWith("/") ? Engine.Roots() : Engine.AllSceneObjects())
                {
                    if (root.name == parts[0])
                    {
                        Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            return Engine.AllSceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
    }
}
