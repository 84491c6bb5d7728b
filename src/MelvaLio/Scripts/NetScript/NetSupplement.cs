// The game's hub of server replies: pages register handlers by name, replies are processed to them, and a request that waits for its reply blocks others until that reply comes.
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using MelvaLio.Scripts.NetScript.Connection;

namespace MelvaLio.Scripts.NetScript
{
    /// <summary>
    /// All state is static and shared: one table of handlers and at most one waiting request at a
    /// time.
    /// </summary>
    public static class NetSupplement
    {
        private static Dictionary<string, ResponseHandlerDelegate> handlers = new Dictionary<string, ResponseHandlerDelegate>();
        private static NewSmartFoxNetConnection waitingConnection;
        private static VelteviaNetRequest waitingRequest;

        public static bool Blocked
        {
            get { return waitingRequest != null; }
        }

        /// <summary>
        /// Handlers for the same command are combined into a multicast delegate, so each one is
        /// called; registering the same handler twice makes it run twice.
        /// </summary>
        public static void RegisterHandler(string command, ResponseHandlerDelegate handler)
        {
            ResponseHandlerDelegate current;
            handlers.TryGetValue(command, out current);
            handlers[command] = current + handler;
        }

        public static void UnregisterHandler(string command, ResponseHandlerDelegate handler)
        {
            ResponseHandlerDelegate current;
            if (handlers.TryGetValue(command, out current))
            {
                // Removing the last handler leaves a null entry, which ProcessHandler skips.
                handlers[command] = current - handler;
            }
        }

        public static void ProcessHandler(string command, object parameter)
        {
            ResponseHandlerDelegate current;
            if (handlers.TryGetValue(command, out current) && current != null)
            {
                current(parameter);
            }
        }

        /// <summary>
        /// A new wait replaces any earlier waiting request without ending it, and the
        /// "OnHangUpRequest" handlers receive the request.
        /// </summary>
        public static void WaitResponse(NewSmartFoxNetConnection connection, VelteviaNetRequest request)
        {
            waitingConnection = connection;
            waitingRequest = request;
            ProcessHandler("OnHangUpRequest", request);
        }

        /// <summary>
        /// Only a reply whose command matches the waiting request clears it. Example: while waiting
        /// on "a", a reply "b" leaves Blocked true, and a reply "a" clears it and raises
        /// "OnHangUpResponse" with that reply.
        /// </summary>
        public static void ResponseArrived(string command, ISFSObject response)
        {
            if (waitingRequest == null || waitingRequest.Command != command)
            {
                return;
            }
            waitingRequest = null;
            ProcessHandler("OnHangUpResponse", response);
        }

        /// <summary>
        /// Resends the same waiting request on its stored connection and keeps the wait in place.
        /// </summary>
        public static void Retry()
        {
            if (waitingRequest != null)
            {
                waitingConnection.Send(waitingRequest);
            }
        }

        /// <summary>
        /// Drops the wait without raising any handler; registered handlers stay in place.
        /// </summary>
        public static void ReStart()
        {
            waitingConnection = null;
            waitingRequest = null;
        }
    }
}
