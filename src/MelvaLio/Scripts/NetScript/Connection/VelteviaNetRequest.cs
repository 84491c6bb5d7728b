// One request of the game to its server: an extension command with its parameters.
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace MelvaLio.Scripts.NetScript.Connection
{
    /// <summary>
    /// Keeps a command and its parameters as given; NetSupplement compares Command with the command
    /// of each reply.
    /// </summary>
    public class VelteviaNetRequest
    {
        private string command;
        private ISFSObject parameter;

        public VelteviaNetRequest(string command, ISFSObject parameter)
        {
            this.command = command;
            this.parameter = parameter;
        }

        public string Command
        {
            get { return command; }
        }

        public ISFSObject Parameter
        {
            get { return parameter; }
        }

        /// <summary>
        /// Builds a new SmartFox extension request on each call, so resending the same request gets
        /// a fresh one.
        /// </summary>
        public ExtensionRequest ToExtensionRequest()
        {
            return new ExtensionRequest(command, parameter);
        }
    }
}
