// A timer counted on the frame loop: raises Elapsed every Interval milliseconds while enabled.
using System.Collections.Generic;
using UnityEngine;

namespace MelvaLio.Base.Timer
{
    public class MonoTimer
    {
        private class Ticker : MonoBehaviour
        {
            private void Update()
            {
                foreach (MonoTimer timer in new List<MonoTimer>(running))
                {
                    timer.Tick(timer.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
        }

        private static readonly List<MonoTimer> running = new List<MonoTimer>();
        private static Ticker ticker;

        private float elapsed;

        public long Interval;

        public bool AutoReset = true;

        public bool IgnoreTimeScale;

        public bool Enabled;

        public event ElapsedEventHandler Elapsed;

        public MonoTimer(float seconds)
        {
            Interval = (long)(seconds * 1000f);
        }

        public void Start()
        {
            Enabled = true;
            elapsed = 0f;
            if (!running.Contains(this))
            {
                running.Add(this);
            }
            if (!ticker)
            {
                GameObject go = new GameObject("MonoTimer");
                Object.DontDestroyOnLoad(go);
                ticker = go.AddComponent<Ticker>();
            }
        }

        public void Stop()
        {
            Enabled = false;
            running.Remove(this);
        }

        private void Tick(float delta)
        {
            if (!Enabled)
            {
                return;
            }
            elapsed += delta * 1000f;
            if (elapsed < Interval)
            {
                return;
            }
            elapsed -= Interval;
            if (!AutoReset)
            {
                Stop();
            }
            if (Elapsed != null)
            {
                Elapsed(this, new ElapsedEventArgs(Time.time));
            }
        }
    }
}
