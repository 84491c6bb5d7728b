// Stand-in of UnityEngine.Events.UnityEvent and UnityEvent<T0>: a list of listeners that Invoke calls in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Only listeners added through AddListener are kept and run; Unity's UnityEvent also runs
    /// persistent listeners set in the Inspector.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_Listeners.RemoveAll(l => l == call);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_Listeners.RemoveAll(l => l == call);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
