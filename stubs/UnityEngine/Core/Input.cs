// Stand-in of UnityEngine.Input: nothing is pressed unless a test or a try sets it (SetKey, SetMouseButton, touches).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> s_KeyChanged = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly Dictionary<int, int> s_MouseDown = new Dictionary<int, int>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>
        /// Here a writable field that tests assign, unlike Unity, where mousePosition is a
        /// read-only property fed by the pointer.
        /// </summary>
        public static Vector3 mousePosition;

        public static readonly List<Touch> touches = new List<Touch>();

        // Presses or releases a key from the next frame on.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                s_Held.Add(key);
            }
            else
            {
                s_Held.Remove(key);
            }
            s_KeyChanged[key] = Time.frameCount + 1;
        }

        // Presses a mouse button in the next frame.
        public static void SetMouseButton(int button)
        {
            s_MouseDown[button] = Time.frameCount + 1;
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        static bool ChangedNow(KeyCode key)
        {
            int frame;
            return s_KeyChanged.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Held.Contains(key) && ChangedNow(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !s_Held.Contains(key) && ChangedNow(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            int frame;
            return s_MouseDown.TryGetValue(button, out frame) && frame == Time.frameCount;
        }

        /// <summary>
        /// An axis name never set gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis not defined in the input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        Space = 32,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        I = 105,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        Y = 121,
        Z = 122,
        Escape = 27,
        Home = 278,
        F10 = 291
    }
}
