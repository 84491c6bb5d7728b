// A timer that goes off on the game's frames: Interval in milliseconds, of scaled or real time, once or again and again.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelvaLio.Base.Timer
{
    /// <summary>
    /// All timers are ticked by one MonoTimerRunner. It is created on the first Start and kept
    /// across scene loads. A timer ticks only while it is in the static running list.
    /// </summary>
    public class MonoTimer
    {
        private static List<MonoTimer> running = new List<MonoTimer>();
        private static MonoTimerRunner runner;

        private double elapsed;
        private int intervalCount;

        public double Interval;
        public bool AutoReset = true;
        public bool IgnoreTimeScale = true;
        public bool Enabled;
        public event ElapsedEventHandler Elapsed;

        /// <summary>
        /// Interval is kept in milliseconds, so 1.5 seconds gives 1500.
        /// </summary>
        public MonoTimer(float seconds)
        {
            Interval = seconds * 1000.0;
        }

        public void Start()
        {
            Enabled = true;
            elapsed = 0;
            intervalCount = 0;
            if (!running.Contains(this))
            {
                running.Add(this);
            }
            // Unity treats a destroyed component as false, so a runner that was destroyed is
            // created again here.
            if (!runner)
            {
                GameObject go = new GameObject("MonoTimer");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<MonoTimerRunner>();
            }
        }

        public void Stop()
        {
            Enabled = false;
            running.Remove(this);
        }

        public static void TickAll()
        {
            // The loop walks a copy of the list, so handlers may Start or Stop timers, this one
            // included, while it runs.
            foreach (MonoTimer timer in running.ToArray())
            {
                timer.Tick();
            }
        }

        private void Tick()
        {
            if (!Enabled)
            {
                return;
            }
            elapsed += (IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * 1000.0;
            if (elapsed < Interval)
            {
                return;
            }
            // The count restarts at 0 and the overshoot is dropped. With Interval 1000 and 300 ms
            // frames, the timer fires at 1200 ms, then at 2400 ms.
            elapsed = 0;
            intervalCount++;
            if (!AutoReset)
            {
                // A one-shot timer is stopped before its handlers run, so a handler can Start it
                // again.
                Stop();
            }
            if (Elapsed != null)
            {
                Elapsed(this, new ElapsedEventArgs(intervalCount));
            }
        }
    }
}
