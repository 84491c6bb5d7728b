// The result of a net action: no error, or the error it ended with.
using MelvaLio.Scripts.NetScript.Action;

namespace MelvaLio.Scripts.Netscript
{
    public class VelteviaActionResult
    {
        /// <summary>
        /// Starts as None, so a result that is never given an error counts as a success.
        /// </summary>
        private VelteviaActionErrorType error = VelteviaActionErrorType.None;

        public VelteviaActionErrorType Error
        {
            get { return error; }
        }

        public bool IsSuccess
        {
            get { return error == VelteviaActionErrorType.None; }
        }

        public void SetError(VelteviaActionErrorType error)
        {
            this.error = error;
        }
    }
}
