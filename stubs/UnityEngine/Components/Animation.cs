// Stand-in for Unity's animation and particle components (Animator, StateMachineBehaviour, ParticleSystem and its
// modules): they hold their parameters and play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        internal readonly HashSet<string> m_Triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name) => Shader.PropertyToID(name);

        /// <summary>
        /// Any name is stored here; Unity warns when the controller has no parameter of that name.
        /// </summary>
        public void SetBool(string name, bool value) => m_Bools[name] = value;

        /// <summary>
        /// A trigger stays set here until ResetTrigger removes it, since no transition consumes it
        /// as one does in Unity.
        /// </summary>
        public void SetTrigger(string name) => m_Triggers.Add(name);

        public void SetTrigger(int id) => m_Triggers.Add(Shader.NameOf(id));

        public void ResetTrigger(string name) => m_Triggers.Remove(name);
    }

    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class ParticleSystem : Component
    {
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        private bool m_EmissionEnabled = true;
        private MinMaxCurve m_RateOverTime = 10f;

        internal bool isPlaying { get; private set; } = true;

        public MainModule main => new MainModule(this);

        public EmissionModule emission => new EmissionModule(this);

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void Clear() { }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) => m_System = system;

            public float duration => m_System.m_Duration;

            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }

            public MinMaxGradient startColor { get => m_System.m_StartColor; set => m_System.m_StartColor = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) => m_System = system;

            public bool enabled { get => m_System.m_EmissionEnabled; set => m_System.m_EmissionEnabled = value; }

            public MinMaxCurve rateOverTime { get => m_System.m_RateOverTime; set => m_System.m_RateOverTime = value; }
        }

        public struct MinMaxCurve
        {
            internal float m_Constant;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { m_Constant = constant };
        }

        public struct MinMaxGradient
        {
            internal Color m_Color;

            public MinMaxGradient(Color color) => m_Color = color;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
