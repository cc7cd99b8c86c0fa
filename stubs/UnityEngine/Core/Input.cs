// Stand-in for Unity's Input and KeyCode (UnityEngine): keys and mouse set by the host; Down/Up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
        static readonly HashSet<int> nextHeld = new HashSet<int>(), nextDown = new HashSet<int>(), nextUp = new HashSet<int>();
        const int Mouse = 100000;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains((int)key);
        public static bool GetKeyUp(KeyCode key) => up.Contains((int)key);
        public static bool GetMouseButtonDown(int button) => down.Contains(Mouse + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(Mouse + button);
        public static bool anyKeyDown => down.Count > 0;

        // Stand-in only: the host's input, seen from the next frame on.
        public static void PressKey(KeyCode key) => Press((int)key);
        public static void ReleaseKey(KeyCode key) => Release((int)key);
        public static void PressMouse(int button) => Press(Mouse + button);
        public static void ReleaseMouse(int button) => Release(Mouse + button);
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        static void Press(int code) { if (nextHeld.Add(code)) nextDown.Add(code); }
        static void Release(int code) { if (nextHeld.Remove(code)) nextUp.Add(code); }

        internal static void NextFrame()
        {
            Copy(nextHeld, held);
            Copy(nextDown, down);
            Copy(nextUp, up);
            nextDown.Clear();
            nextUp.Clear();
        }

        static void Copy(HashSet<int> from, HashSet<int> to) { to.Clear(); to.UnionWith(from); }

        internal static void Reset()
        {
            foreach (var s in new[] { held, down, up, nextHeld, nextDown, nextUp }) s.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278
    }
}
