// Stands for Yunva IM's EventListenerManager: the listeners of each protocol's events.
using System;
using System.Collections.Generic;

namespace YunvaIM
{
    public static class EventListenerManager
    {
        private static readonly Dictionary<ProtocolEnum, Action<object>> listeners = new Dictionary<ProtocolEnum, Action<object>>();

        public static void AddListener(ProtocolEnum protocol, Action<object> listener)
        {
            Action<object> current;
            listeners.TryGetValue(protocol, out current);
            listeners[protocol] = current + listener;
        }

        public static void RemoveListener(ProtocolEnum protocol, Action<object> listener)
        {
            Action<object> current;
            if (listeners.TryGetValue(protocol, out current))
            {
                listeners[protocol] = current - listener;
            }
        }

        public static void Invoke(ProtocolEnum protocol, object data)
        {
            Action<object> listener;
            if (listeners.TryGetValue(protocol, out listener) && listener != null)
            {
                listener(data);
            }
        }
    }
}
