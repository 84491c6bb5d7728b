// An action of the game's net layer that runs until it finishes, with its result, and the time it may take.
using System;
using MelvaLio.Scripts.NetScript.Action;

namespace MelvaLio.Scripts.Netscript
{
    /// <summary>
    /// Lifecycle is CREATED, then STARTED, then FINISHED. This class only stores and exposes the
    /// timeout.
    /// </summary>
    public class VelteviaActionDelay
    {
        private float timeout;
        private ActionState state = ActionState.CREATED;
        private VelteviaActionResult result = new VelteviaActionResult();

        public event Action<VelteviaActionDelay> OnFinished;

        public VelteviaActionDelay(float timeout)
        {
            this.timeout = timeout;
        }

        public float Timeout
        {
            get { return timeout; }
        }

        public ActionState State
        {
            get { return state; }
        }

        public VelteviaActionResult Result
        {
            get { return result; }
        }

        public virtual void Start()
        {
            state = ActionState.STARTED;
        }

        /// <summary>
        /// Subclasses call this when done. OnFinished fires after the state becomes FINISHED, so
        /// listeners see the final state and Result.
        /// </summary>
        protected void Finish()
        {
            state = ActionState.FINISHED;
            if (OnFinished != null)
            {
                OnFinished(this);
            }
        }
    }
}
