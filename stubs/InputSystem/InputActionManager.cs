// Stand-in for the Input System package's update loop and devices (UnityEngine.InputSystem): the enabled actions
// are updated once a frame; keyboard and mouse paths read UnityEngine.Input, stick paths the stand-in gamepad.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    // The stand-in gamepad's sticks, set by the start's typed `move X Y` (left stick).
    internal static class Gamepad
    {
        internal static Vector2 LeftStick;
        internal static Vector2 RightStick;
    }

    internal static class InputActionManager
    {
        private static readonly List<InputAction> s_Enabled = new List<InputAction>();

        private static readonly Dictionary<string, KeyCode> s_Keys = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
        {
            ["space"] = KeyCode.Space, ["enter"] = KeyCode.Return, ["escape"] = KeyCode.Escape, ["tab"] = KeyCode.Tab,
            ["backspace"] = KeyCode.Backspace, ["leftShift"] = KeyCode.LeftShift, ["rightShift"] = KeyCode.RightShift,
            ["leftCtrl"] = KeyCode.LeftControl, ["rightCtrl"] = KeyCode.RightControl,
            ["upArrow"] = KeyCode.UpArrow, ["downArrow"] = KeyCode.DownArrow, ["leftArrow"] = KeyCode.LeftArrow, ["rightArrow"] = KeyCode.RightArrow,
        };

        static InputActionManager()
        {
            for (int i = 0; i < 26; i++) s_Keys[((char)('a' + i)).ToString()] = KeyCode.A + i;
            for (int i = 0; i < 10; i++) s_Keys["digit" + i] = KeyCode.Alpha0 + i;
            Engine.BeforeUpdate += Update;
        }

        internal static void Add(InputAction action) => s_Enabled.Add(action);

        internal static void Remove(InputAction action) => s_Enabled.Remove(action);

        // Once a frame; also when the pointer moves between frames (the start's gestures), for the actions that read it.
        internal static void Update()
        {
            foreach (InputAction action in s_Enabled.ToArray())
                if (s_Enabled.Contains(action)) action.Update();
        }

        private static Func<Vector2> Button(KeyCode key) => () => Input.GetKey(key) ? Vector2.right : Vector2.zero;

        // The control a path such as "<Keyboard>/space" names; null when the stand-in devices have no such control.
        internal static Func<Vector2> Control(string path)
        {
            int slash = path.IndexOf('/');
            string device = slash < 0 ? path : path.Substring(0, slash);
            string name = slash < 0 ? "" : path.Substring(slash + 1);
            switch (device)
            {
                case "<Keyboard>":
                    if (s_Keys.TryGetValue(name, out KeyCode key)) return Button(key);
                    break;
                case "<Mouse>":
                    if (name == "leftButton") return Button(KeyCode.Mouse0);
                    if (name == "rightButton") return Button(KeyCode.Mouse1);
                    if (name == "middleButton") return Button(KeyCode.Mouse2);
                    if (name == "position") return () => Input.mousePosition;
                    break;
                case "<Gamepad>":
                    if (name == "leftStick") return () => Gamepad.LeftStick;
                    if (name == "rightStick") return () => Gamepad.RightStick;
                    // The stand-in gamepad has only its sticks: its buttons are never pressed.
                    return null;
            }
            Debug.LogWarning($"[InputSystem] no control at '{path}'");
            return null;
        }

        // Forgets every action and the gamepad's state: a fresh input system.
        internal static void Clear()
        {
            foreach (InputAction action in s_Enabled) action.Reset();
            s_Enabled.Clear();
            Gamepad.LeftStick = Gamepad.RightStick = Vector2.zero;
        }
    }
}
