// Stand-in for UnityEngine.Input (Unity engine's old input manager), fed by the start's typed input.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly List<(KeyCode key, bool down)> s_Queue = new List<(KeyCode, bool)>();

        public static Vector3 mousePosition { get; internal set; }

        // Queues a key (or mouse button) going down or up; it takes effect at the start of the next frame.
        internal static void Queue(KeyCode key, bool down) => s_Queue.Add((key, down));

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            var later = new List<(KeyCode, bool)>();
            foreach ((KeyCode key, bool down) in s_Queue)
            {
                // A key released in the same frame it went down is released on the next one.
                if (!down && s_Down.Contains(key)) later.Add((key, false));
                else if (down && s_Held.Add(key)) s_Down.Add(key);
                else if (!down && s_Held.Remove(key)) s_Up.Add(key);
            }
            s_Queue.Clear();
            s_Queue.AddRange(later);
        }

        // A mouse button the pointer presses or releases now: the input module's events come in the frame the button changes.
        internal static void SetButton(KeyCode key, bool down)
        {
            if (down && s_Held.Add(key)) s_Down.Add(key);
            else if (!down && s_Held.Remove(key)) s_Up.Add(key);
        }

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        public static bool GetMouseButtonDown(int button) => s_Down.Contains(KeyCode.Mouse0 + button);

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Queue.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
