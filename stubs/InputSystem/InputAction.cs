// Stand-in for UnityEngine.InputSystem.InputAction (Unity's Input System package): an action with bindings to
// control paths, read each frame from the engine's input state; the shape generated input classes use.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            internal CallbackContext(InputAction action)
            {
                this.action = action;
            }

            public InputAction action { get; }

            public TValue ReadValue<TValue>() where TValue : struct => action.ReadValue<TValue>();
        }

        // Builds a composite binding part by part: .With("Up", "<Keyboard>/w").With("Down", ...).
        public struct CompositeSyntax
        {
            private readonly Binding m_Composite;

            internal CompositeSyntax(Binding composite)
            {
                m_Composite = composite;
            }

            public CompositeSyntax With(string name, string binding)
            {
                Func<Vector2> control = InputActionManager.Control(binding);
                if (control != null) m_Composite.Parts.Add((name, control));
                return this;
            }
        }

        // A single control, or a "2DVector" composite of Up/Down/Left/Right parts.
        internal sealed class Binding
        {
            internal Func<Vector2> Control;
            internal readonly List<(string part, Func<Vector2> control)> Parts = new List<(string, Func<Vector2>)>();

            internal Vector2 Read()
            {
                if (Control != null) return Control();
                var value = new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down"));
                return value.normalized;
            }

            private float Part(string name)
            {
                float value = 0f;
                foreach ((string part, Func<Vector2> control) in Parts)
                    if (string.Equals(part, name, StringComparison.OrdinalIgnoreCase))
                        value = Math.Max(value, control().magnitude);
                return value;
            }
        }

        private readonly string m_Name;
        private readonly InputActionType m_Type;
        private readonly List<Binding> m_Bindings = new List<Binding>();
        private bool m_Enabled;
        private bool m_Pressed;
        private bool m_PressedThisFrame;
        private bool m_ReleasedThisFrame;
        private Vector2 m_Value;

        public event Action<CallbackContext> performed;

        public InputAction(string name = null, InputActionType type = default, string binding = null)
        {
            m_Name = name;
            m_Type = type;
            if (binding != null) AddBinding(binding);
        }

        public void AddBinding(string path)
        {
            Func<Vector2> control = InputActionManager.Control(path);
            if (control != null) m_Bindings.Add(new Binding { Control = control });
        }

        public CompositeSyntax AddCompositeBinding(string composite)
        {
            if (composite != "2DVector") Debug.LogWarning($"[InputSystem] {m_Name}: composite '{composite}' is not known");
            var binding = new Binding();
            m_Bindings.Add(binding);
            return new CompositeSyntax(binding);
        }

        public void Enable()
        {
            if (m_Enabled) return;
            m_Enabled = true;
            // A Value action checks its controls' state on the next frame; a Button or PassThrough action only
            // reacts to changes from the state they are in now.
            if (m_Type != InputActionType.Value)
            {
                m_Value = ReadControls();
                m_Pressed = m_Value != Vector2.zero;
            }
            InputActionManager.Add(this);
        }

        public void Disable()
        {
            if (!m_Enabled) return;
            m_Enabled = false;
            m_Pressed = m_PressedThisFrame = m_ReleasedThisFrame = false;
            m_Value = Vector2.zero;
            InputActionManager.Remove(this);
        }

        public bool IsPressed() => m_Pressed;

        public bool WasPressedThisFrame() => m_PressedThisFrame;

        public bool WasReleasedThisFrame() => m_ReleasedThisFrame;

        public TValue ReadValue<TValue>() where TValue : struct
        {
            if (typeof(TValue) == typeof(Vector2)) return (TValue)(object)m_Value;
            if (typeof(TValue) == typeof(bool)) return (TValue)(object)m_Pressed;
            return (TValue)(object)m_Value.magnitude;
        }

        // The control with the largest actuation drives the action, as in Unity.
        private Vector2 ReadControls()
        {
            Vector2 value = Vector2.zero;
            foreach (Binding binding in m_Bindings)
            {
                Vector2 read = binding.Read();
                if (read.magnitude > value.magnitude) value = read;
            }
            return value;
        }

        // Called once a frame, after the engine's input state moved on.
        internal void Update()
        {
            Vector2 previous = m_Value;
            bool wasPressed = m_Pressed;
            m_Value = ReadControls();
            // Any non-zero value counts as pressed in this stub, so a slight stick tilt presses
            // the action, and this also decides when a Button action performs; Unity compares the
            // actuation with the press point, 0.5 by default.
            m_Pressed = m_Value != Vector2.zero;
            m_PressedThisFrame = m_Pressed && !wasPressed;
            m_ReleasedThisFrame = !m_Pressed && wasPressed;
            bool perform = m_Type == InputActionType.Button ? m_PressedThisFrame
                : m_Type == InputActionType.Value ? m_Pressed && m_Value != previous
                : m_Value != previous;
            if (perform) Perform();
        }

        private void Perform()
        {
            if (performed == null) return;
            var context = new CallbackContext(this);
            foreach (Action<CallbackContext> handler in performed.GetInvocationList())
            {
                try
                {
                    handler(context);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
        }

        internal void Reset()
        {
            m_Enabled = false;
            m_Pressed = m_PressedThisFrame = m_ReleasedThisFrame = false;
            m_Value = Vector2.zero;
        }
    }
}
