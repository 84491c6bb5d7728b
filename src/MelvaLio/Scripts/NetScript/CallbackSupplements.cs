/*
 * Keeps one multicast handler per command string so that responses can be dispatched by name.
 * RegisterHandler chains a handler onto the command's delegate, and UnregisterHandler removes one.
 * ProcessHandler invokes the chain in registration order with the given parameter; an unknown
 * command or an empty chain is ignored.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;

using UnityEngine;
using Sfs2X.Entities.Data;

using MelvaLio.Commom;


namespace MelvaLio.Scripts.NetScript
{
    public class CallbackSupplements
    {
        protected Parameters handlerParameters = new Parameters();


        private Dictionary<string, ResponseHandlerDelegate> handlerHolder = new Dictionary<string, ResponseHandlerDelegate>();

        public void ClearHandler()
        {
            handlerHolder.Clear();
        }


        public void RegisterHandler(string command, ResponseHandlerDelegate handler)
        {
            if (handlerHolder.ContainsKey(command))
            {
                // Registering the same handler twice makes it run twice on each ProcessHandler
                // call.
                handlerHolder[command] += handler;
            }
            else
            {
                handlerHolder[command] = handler;
            }
        }


        public void UnregisterHandler(string command, ResponseHandlerDelegate handler)
        {
            if (handlerHolder.ContainsKey(command))
            {
                // Removing the last handler leaves the key mapped to a null delegate, which
                // ProcessHandler checks for.
                handlerHolder[command] -= handler;
            }
        } 


        public void ProcessHandler(string command, object parameter)
        {
            if (handlerHolder.ContainsKey(command) && handlerHolder[command] != null)
            {
                handlerHolder[command](parameter);
            }
        }     
    }
}
