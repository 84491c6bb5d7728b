// Stands for SmartFoxServer 2X's Sfs2X.Core.BaseEvent: an event of the client, with its named parameters.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        private readonly string type;
        private readonly Dictionary<string, object> arguments;

        public BaseEvent(string type, Dictionary<string, object> arguments)
        {
            this.type = type;
            this.arguments = arguments;
        }

        public string Type
        {
            get { return type; }
        }

        public Dictionary<string, object> Params
        {
            get { return arguments; }
        }
    }
}
