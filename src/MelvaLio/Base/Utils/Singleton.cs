/*
 * Gives each subclass T one lazily created shared instance that also holds a table of named
 * callback chains. The first read of Instance builds the object under a lock and runs Initialize
 * before returning it, while Exists checks for the object without creating it. Callers add
 * handlers under a command string with RegisterHandler, run them with ProcessHandler, and detach
 * them with UnregisterHandler or ClearHandler.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelvaLio.Base.Utils
{
    public abstract class Singleton<T> where T : Singleton<T>
    {
        private static T instance;

        /// <summary>
        /// Maps a command string to one multicast delegate, so several handlers on the same command
        /// share a single entry rather than separate ones.
        /// </summary>
        private Dictionary<string, CallbackHandlerDelegate> handlerHolder = new Dictionary<string, CallbackHandlerDelegate>();
        private static readonly object locker = new object();

        protected Parameters handlerParameters = new Parameters();

        public static bool Exists
        {
            get { return !(instance == null); }
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (locker)
                    {
                        // The second null check stops a thread that waited on the lock from
                        // building another object, so Initialize runs once for each T.
                        if (instance == null)
                        {
                            // T must have a public parameterless constructor for this call to
                            // succeed.
                            instance = (T)System.Activator.CreateInstance(typeof(T));
                            instance.Initialize();
                        }
                    }
                }
                return instance;
            }
        }

        protected Singleton()
        {      
        }

        protected virtual void Initialize()
        {
        }

        public virtual void Start()
        {
        }

        public void ClearHandler()
        {
            handlerHolder.Clear();
        }

        public void RegisterHandler(string command, CallbackHandlerDelegate handler)
        {

            if (handlerHolder.ContainsKey(command))
            {
                handlerHolder[command] += handler;
            }
            else
            {
                handlerHolder[command] = handler;
            }
        }

        public void UnregisterHandler(string command, CallbackHandlerDelegate handler)
        {
            if (handlerHolder.ContainsKey(command))
            {
                // Delegate subtraction gives null when handler was the only one left, and then the
                // entry is removed so ProcessHandler no longer finds the command. Subtracting a
                // handler that was never added leaves the chain as it was.
                if (handlerHolder[command] - handler == null)
                {
                    handlerHolder[command] -= handler;
                    handlerHolder[command] = null;
                    handlerHolder.Remove(command);
                }
                else
                {
                    handlerHolder[command] -= handler;
                }
            }
        }

        /// <summary>
        /// Runs the whole chain with the same parameter, in the order the handlers were registered;
        /// an unknown command does nothing.
        /// </summary>
        public void ProcessHandler(string command, object parameter)
        {
            if (handlerHolder.ContainsKey(command))
            {
                handlerHolder[command](parameter);
            }

        }
    }


    class SingletonTest:Singleton<SingletonTest>
    {

    }

    class SingletonTestGameObject : MonoBehaviour
    {
        int count = 0;
        int count1 = 0;
        void Info(object parm)
        {
            count++;
        }

        void Info2(object parm)
        {
            count1++;
        }

        void Info3(object oldData, MelvaLio.Game.DataAnalytics.DataMonitor newData, string reson)
        {
        }
        void Info4(object oldData, MelvaLio.Game.DataAnalytics.DataMonitor newData, string reson)
        {
        }

        /// <summary>
        /// Info and Info2 both go under TEST, so one press of A runs both and leaves count and
        /// count1 at 1.
        /// </summary>
        void Start()
        {
            SingletonTest.Instance.Start();
            SingletonTest.Instance.RegisterHandler("TEST",Info);
            SingletonTest.Instance.RegisterHandler("TEST", Info2);
            MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RecordIncrment("Test.Value", 1);
            MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RegisterDataHandler("Test.Value", Info3);
            MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RegisterDataHandler("Test.Value", Info4);
        }
        void Update()
        {
            if(Input.GetKeyDown(KeyCode.A))
            {
                count = 0;
                count1 = 0;
                SingletonTest.Instance.ProcessHandler("TEST",1);
            }
            // After B removes both handlers the TEST entry is gone, so later presses of A run
            // nothing and the counters stay at 0.
            if (Input.GetKeyDown(KeyCode.B))
            {
                SingletonTest.Instance.UnregisterHandler("TEST", Info);
                SingletonTest.Instance.UnregisterHandler("TEST", Info2);
            }

            if (Input.GetKeyDown(KeyCode.C))
            {
                MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RecordIncrment("Test.Value", 1);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.UnregisterDataHandler("Test.Value", Info3);
                MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.UnregisterDataHandler("Test.Value", Info4);
            }
        }
    }
}
