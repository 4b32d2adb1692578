// Stand-in for the Unity engine: Input, with the host's and tests' injection (SimulateKey,
// SimulateTouch): an injected press lasts for the next Step.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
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
        X = 120,
        Y = 121,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static bool pendingTouch;
        private static bool touch;
        private static Vector3 pendingPosition;
        private static Vector3 mouse = new Vector3(360f, 640f, 0f);

        /// The key is down during the next Step.
        public static void SimulateKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        /// One touch (and a left mouse press) at the screen position during the next Step.
        public static void SimulateTouch(Vector3 screenPos)
        {
            pendingTouch = true;
            pendingPosition = screenPos;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>
        /// This reads the same one-Step set as GetKeyDown, so an injected key counts as held for
        /// that Step only, whereas Unity's GetKey stays true for every frame a key is held down.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return keys.Count > 0 || touch; }
        }

        public static int touchCount
        {
            get { return touch ? 1 : 0; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 ever reports a press, and only through SimulateTouch.
            return button == 0 && touch;
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        internal static void BeginFrame()
        {
            keys = new HashSet<KeyCode>(pendingKeys);
            pendingKeys.Clear();
            touch = pendingTouch;
            if (touch)
            {
                mouse = pendingPosition;
            }
            pendingTouch = false;
        }

        internal static void EndFrame()
        {
            keys.Clear();
            touch = false;
        }

        internal static void Clear()
        {
            pendingKeys.Clear();
            keys.Clear();
            pendingTouch = false;
            touch = false;
            mouse = new Vector3(360f, 640f, 0f);
        }
    }
}
