// Stand-in of UnityEngine.MonoBehaviour: the script life cycle, Invoke and coroutines, driven by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        internal bool CanUpdate
        {
            get { return !m_Destroyed && m_Awoken && enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }

        internal void Activate()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Engine.Register(this);
                CallMessage("Awake");
                if (m_Destroyed || !m_GameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (enabled && !m_OnEnableCalled)
            {
                m_OnEnableCalled = true;
                CallMessage("OnEnable");
            }
        }

        internal void Deactivate(bool stopCoroutines)
        {
            if (m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                CallMessage("OnDisable");
            }
            if (stopCoroutines)
            {
                StopAllCoroutines();
            }
        }

        internal override void OnEnabledChanged()
        {
            if (!m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (enabled)
            {
                Activate();
            }
            else
            {
                Deactivate(false);
            }
        }

        internal override void OnRemoved()
        {
            Deactivate(true);
            CancelInvoke();
            if (m_Awoken)
            {
                CallMessage("OnDestroy");
            }
        }

        internal object CallMessage(string method, params object[] args)
        {
            MethodInfo m = FindMethod(GetType(), method, args.Length);
            if (m == null)
            {
                return null;
            }
            object[] callArgs = m.GetParameters().Length == 0 ? null : args;
            try
            {
                return m.Invoke(this, callArgs);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && (n == argCount || (argCount == 1 && n == 0)))
                    {
                        found = m;
                        if (n == argCount)
                        {
                            break;
                        }
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return Engine.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.IsInvoking(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            Engine.StartCoroutine(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = (IEnumerator)(value == null ? CallMessage(methodName) : CallMessage(methodName, value));
            // A method that is not found gives null here without any message, whereas Unity logs
            // that the coroutine couldn't be started.
            if (routine == null)
            {
                return null;
            }
            Coroutine c = StartCoroutine(routine);
            c.m_MethodName = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => c.m_Routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }
    }
}
