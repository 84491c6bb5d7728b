// The game's connection over the SmartFox client: sends its requests and hands each extension reply to the handler registered for its command.
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

namespace MelvaLio.Scripts.NetScript.Connection
{
    /// <summary>
    /// Wraps one SmartFox client. Each extension reply goes first to NetSupplement and then to at
    /// most one handler for its command.
    /// </summary>
    public class NewSmartFoxNetConnection
    {
        private SmartFox client;
        private Dictionary<string, Action<ISFSObject>> handlers = new Dictionary<string, Action<ISFSObject>>();

        public NewSmartFoxNetConnection()
        {
            client = new SmartFox(false);
            client.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }

        public SmartFox Client
        {
            get { return client; }
        }

        public void RegisterHandler(string command, Action<ISFSObject> handler)
        {
            // Assigning by key replaces any earlier handler for the same command, whereas
            // NetSupplement combines them.
            handlers[command] = handler;
        }

        public void Send(VelteviaNetRequest request)
        {
            client.Send(request.ToExtensionRequest());
        }

        /// <summary>
        /// The request is marked as waited for before it is sent, so NetSupplement is blocked and
        /// can match the reply's command.
        /// </summary>
        public void SendAndWaitResponse(VelteviaNetRequest request)
        {
            NetSupplement.WaitResponse(this, request);
            Send(request);
        }

        public void ProcessEvents()
        {
            client.ProcessEvents();
        }

        private void OnExtensionResponse(BaseEvent evt)
        {
            // Reads "cmd" and "params" from the event; NetSupplement sees the reply even when no
            // handler is registered here.
            string command = (string)evt.Params["cmd"];
            ISFSObject response = (ISFSObject)evt.Params["params"];
            NetSupplement.ResponseArrived(command, response);
            Action<ISFSObject> handler;
            if (handlers.TryGetValue(command, out handler))
            {
                handler(response);
            }
        }
    }
}
