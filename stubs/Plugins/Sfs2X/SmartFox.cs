// Stands for SmartFoxServer 2X's Sfs2X.SmartFox client: it opens no socket and talks to the in-process StandInServer.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private readonly Queue<BaseEvent> events = new Queue<BaseEvent>();

        /// <summary>
        /// The debug flag is ignored in this stub, unlike the SmartFox client, which then logs its
        /// traffic.
        /// </summary>
        public SmartFox(bool debug)
        {
        }

        public bool IsConnected { get; internal set; }

        public Room LastJoinedRoom { get; internal set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            listeners.TryGetValue(eventType, out current);
            listeners[eventType] = current + listener;
        }

        public void RemoveAllEventListeners()
        {
            listeners.Clear();
        }

        public void Connect(string host, int port)
        {
            StandInServer.Connect(this, host, port);
        }

        public void Disconnect()
        {
            if (IsConnected)
            {
                StandInServer.Disconnect(this);
                DispatchEvent(SFSEvent.CONNECTION_LOST, "reason", "manual");
            }
        }

        public void Send(IRequest request)
        {
            if (IsConnected)
            {
                StandInServer.Serve(this, request);
            }
        }

        // Hands the queued events to their listeners, on the caller's thread as the real client does.
        public void ProcessEvents()
        {
            while (events.Count > 0)
            {
                BaseEvent evt = events.Dequeue();
                EventListenerDelegate listener;
                if (listeners.TryGetValue(evt.Type, out listener) && listener != null)
                {
                    listener(evt);
                }
            }
        }

        internal void DispatchEvent(string eventType, params object[] keysAndValues)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                args[(string)keysAndValues[i]] = keysAndValues[i + 1];
            }
            events.Enqueue(new BaseEvent(eventType, args));
        }
    }
}
