// The engine's part that the stand-in plays: the scene's root objects and the frame loop that runs the scripts.
// examples/Start and the tests call RunFrame/RunFrames/RunSeconds; nothing here is of the game.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static string s_PendingLevel;

        // Seconds of game time that one frame lasts (before Time.timeScale).
        public static float FrameTime = 1f / 30f;

        // Raised after a level is loaded (the scene cleared), with its name: the place to build that scene's objects.
        public static event Action<string> SceneLoaded;

        internal static void AddRoot(GameObject go)
        {
            go.m_InScene = true;
            if (!s_Roots.Contains(go))
            {
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        internal static bool IsRoot(GameObject go)
        {
            return s_Roots.Contains(go);
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return s_Roots.ToList();
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var stack = new Stack<Transform>(s_Roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.m_Children[i]);
                }
            }
        }

        internal static void Register(MonoBehaviour b)
        {
            s_Behaviours.Add(b);
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Invokes.Add(new PendingInvoke { Owner = owner, Method = method, Due = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Any(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static void StartCoroutine(Coroutine c)
        {
            c.Step();
            if (!c.m_Done)
            {
                s_Coroutines.Add(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.Where(c => c.m_Owner == (object)owner && match(c)).ToList())
            {
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        internal static void LoadLevel(string name)
        {
            s_PendingLevel = name;
        }

        // Runs one frame: Start, FixedUpdate, Update, Invokes, coroutines, LateUpdate, end of frame, destroys, level load.
        public static void RunFrame()
        {
            Time.Advance(FrameTime);
            List<MonoBehaviour> live = s_Behaviours.Where(b => !b.m_Destroyed).ToList();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (MonoBehaviour b in live)
            {
                if (b.CanUpdate && !b.m_Started)
                {
                    b.m_Started = true;
                    var routine = b.CallMessage("Start") as System.Collections.IEnumerator;
                    if (routine != null)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it as many
            // times as fixed timesteps have passed, zero or more.
            Call(live, "FixedUpdate");
            Call(live, "Update");
            foreach (PendingInvoke i in s_Invokes.Where(i => i.Due <= Time.time).ToList())
            {
                if (i.Owner.m_Destroyed)
                {
                    s_Invokes.Remove(i);
                    continue;
                }
                if (i.Repeat > 0f)
                {
                    i.Due += i.Repeat;
                }
                else
                {
                    s_Invokes.Remove(i);
                }
                i.Owner.CallMessage(i.Method);
            }
            ResumeCoroutines(false);
            Call(live, "LateUpdate");
            ResumeCoroutines(true);
            foreach (var d in s_Destroys.Where(d => d.Value <= Time.time).ToList())
            {
                s_Destroys.Remove(d);
                Object.DestroyImmediate(d.Key);
            }
            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                s_PendingLevel = null;
                ClearScene(false);
                Application.s_LoadedLevelName = level;
                SceneLoaded?.Invoke(level);
            }
        }

        static void Call(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live)
            {
                if (b.m_Started && b.CanUpdate)
                {
                    b.CallMessage(message);
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToList())
            {
                if (c.m_Done || c.m_Owner.m_Destroyed)
                {
                    s_Coroutines.Remove(c);
                    continue;
                }
                if (c.Ready(endOfFrame))
                {
                    c.Step();
                    if (c.m_Done)
                    {
                        s_Coroutines.Remove(c);
                    }
                }
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        // Runs frames until the given seconds of game time have passed.
        // Counts the passed time from zero: Time.time grows large over a run and loses the precision to compare.
        public static void RunSeconds(float seconds)
        {
            float passed = 0f;
            while (passed < seconds - 1e-4f)
            {
                RunFrame();
                passed += Time.deltaTime;
            }
        }

        // Destroys every scene object (all of them, or all but those kept by DontDestroyOnLoad); all of them is a fresh start in the first scene.
        public static void ClearScene(bool all)
        {
            foreach (GameObject root in s_Roots.ToList())
            {
                if (all || !root.m_DontDestroy)
                {
                    Object.DestroyImmediate(root);
                }
            }
            if (all)
            {
                s_Invokes.Clear();
                s_Coroutines.Clear();
                s_Destroys.Clear();
                s_PendingLevel = null;
                Application.s_LoadedLevelName = "InitGame";
            }
        }
    }
}
