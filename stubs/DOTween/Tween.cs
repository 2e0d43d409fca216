// Stand-in for DOTween's Tween, Tweener, Sequence and Core.TweenerCore<T1, T2, TPlugOptions> (Demigiant DOTween):
// a tween moves its target's value from start to end over its duration with its ease, loops, and fires its callbacks;
// a sequence plays its children on its own timeline.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens here have no delay, no per-tween time scale and no id, all of which DOTween's tweens
    /// support through SetDelay, timeScale and SetId.
    /// </summary>
    public abstract class Tween
    {
        /// <summary>
        /// Only onComplete and onStepComplete exist here, and onStepComplete is internal; DOTween's
        /// tweens also have public onPlay, onUpdate and onKill callbacks.
        /// </summary>
        public TweenCallback onComplete;
        internal TweenCallback onStepComplete;

        internal readonly object m_Target;
        internal float m_Duration;
        /// <summary>
        /// The loop count, loop type and ease are fixed here at 1, Restart and OutQuad; a new
        /// DOTween tween takes its loop type and ease from DOTween.defaultLoopType and
        /// DOTween.defaultEaseType, which start at these values but can be changed.
        /// </summary>
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease = Ease.OutQuad;
        internal float m_Overshoot = 1.70158f;
        internal bool m_Relative;
        internal bool m_IndependentUpdate;
        internal Sequence m_Parent;

        internal bool m_Active = true;
        internal bool m_Playing = true;
        internal bool m_Started;
        internal bool m_Complete;
        internal double m_Position;
        internal int m_CompletedLoops;

        internal Tween(object target, float duration)
        {
            m_Target = target;
            m_Duration = duration;
            TweenManager.Add(this);
        }

        internal double FullDuration => m_Duration <= 0f ? 0d : m_Loops < 0 ? double.PositiveInfinity : (double)m_Duration * m_Loops;

        // Safe mode: a tween whose target object was destroyed does nothing more.
        internal bool TargetDestroyed => m_Target is UnityEngine.Object o && o == null;

        // Reads the start values, the first time the tween is played.
        internal abstract void Startup();

        // Shows the tween at a time (0..1) of one of its loops.
        internal abstract void Apply(int loop, float time);

        // Moves the tween to a position of its whole timeline; going forward fires its callbacks.
        internal void Goto(double to, bool forward, bool stepCallbacks)
        {
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            double full = FullDuration;
            to = Math.Max(0d, Math.Min(to, full));
            bool complete = to >= full && (forward || full > 0d);
            int done = complete ? Math.Max(m_Loops, 1) : m_Duration > 0f ? (int)Math.Floor(to / m_Duration) : 0;
            int loop = complete ? done - 1 : done;
            float time = m_Duration > 0f ? (complete ? 1f : (float)((to - done * (double)m_Duration) / m_Duration)) : (complete ? 1f : 0f);
            int steps = done - m_CompletedLoops;
            bool wasComplete = m_Complete;
            m_Position = to;
            m_CompletedLoops = done;
            m_Complete = complete;
            Apply(loop, time);
            if (!forward) return;
            for (int i = 0; i < steps && stepCallbacks && m_Active; i++) Fire(onStepComplete);
            if (complete && !wasComplete && m_Active) Fire(onComplete);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }

        internal void KillTween(bool complete)
        {
            if (!m_Active || m_Parent != null) return;
            if (complete && m_Loops >= 0) Goto(FullDuration, true, false);
            Deactivate();
        }

        internal virtual void Deactivate()
        {
            m_Active = false;
            TweenManager.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration) : base(target, duration)
        {
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Entry
        {
            internal double m_Start;
            internal Tween m_Tween;
            internal TweenCallback m_Callback;
            internal bool m_Fired;
        }

        private readonly List<Entry> m_Entries = new List<Entry>();
        internal double m_LastInsert;
        private int m_AppliedLoop;
        private double m_At;

        internal Sequence() : base(null, 0f) => m_Ease = Ease.Linear;

        internal void Insert(double at, Tween t)
        {
            if (t == null || !t.m_Active || t.m_Parent != null || t == this) return;
            TweenManager.Remove(t);
            t.m_Parent = this;
            if (t.m_Loops < 0) t.m_Loops = 1;
            m_LastInsert = at;
            m_Entries.Add(new Entry { m_Start = at, m_Tween = t });
            m_Duration = (float)Math.Max(m_Duration, at + t.FullDuration);
        }

        internal void InsertCallback(double at, TweenCallback callback)
        {
            m_LastInsert = at;
            m_Entries.Add(new Entry { m_Start = at, m_Callback = callback });
            m_Duration = (float)Math.Max(m_Duration, at);
        }

        internal override void Startup()
        {
        }

        internal override void Apply(int loop, float time)
        {
            while (m_AppliedLoop < loop && m_Active)
            {
                bool backwards = m_LoopType == LoopType.Yoyo && m_AppliedLoop % 2 == 1;
                Move(backwards ? 0d : m_Duration);
                m_AppliedLoop++;
                if (m_LoopType != LoopType.Yoyo) Move(0d);
            }
            if (m_AppliedLoop > loop) m_AppliedLoop = loop;
            if (!m_Active) return;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) time = 1f - time;
            double at = time <= 0f ? 0d : time >= 1f ? m_Duration : m_Duration * (double)EaseManager.Evaluate(m_Ease, time, m_Overshoot);
            Move(at);
        }

        // Plays the children forward, in order, up to a position; or rewinds them, last first, back to it.
        private void Move(double to)
        {
            if (to >= m_At)
            {
                for (int i = 0; i < m_Entries.Count && m_Active; i++)
                {
                    Entry e = m_Entries[i];
                    if (e.m_Start > to) continue;
                    if (e.m_Callback != null)
                    {
                        if (e.m_Fired) continue;
                        e.m_Fired = true;
                        Fire(e.m_Callback);
                        continue;
                    }
                    Tween t = e.m_Tween;
                    if (!t.m_Active || t.m_Complete) continue;
                    double full = t.FullDuration;
                    double local = to - e.m_Start >= full - 1e-6 ? full : to - e.m_Start;
                    if (t.m_Started && local == t.m_Position) continue;
                    t.Goto(local, true, true);
                }
            }
            else
            {
                for (int i = m_Entries.Count - 1; i >= 0; i--)
                {
                    Entry e = m_Entries[i];
                    if (e.m_Callback != null)
                    {
                        if (e.m_Start >= to) e.m_Fired = false;
                        continue;
                    }
                    Tween t = e.m_Tween;
                    if (!t.m_Active || !t.m_Started) continue;
                    double local = Math.Max(0d, Math.Min(to - e.m_Start, t.FullDuration));
                    if (local == t.m_Position && !t.m_Complete) continue;
                    t.Goto(local, false, false);
                }
            }
            m_At = to;
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (Entry e in m_Entries)
                e.m_Tween?.Deactivate();
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal readonly Func<T1> m_Getter;
        internal readonly Action<T1> m_Setter;
        internal readonly TweenPlugin<T1, T2> m_Plugin;
        internal T2 m_Start;
        internal T2 m_End;
        internal T2 m_Change;
        internal bool m_HasStart;
        internal bool m_Snapping;

        internal TweenerCore(object target, Func<T1> getter, Action<T1> setter, T2 endValue, float duration, TweenPlugin<T1, T2> plugin)
            : base(target, duration)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_End = endValue;
            m_Plugin = plugin;
        }

        internal override void Startup()
        {
            if (TargetDestroyed) return;
            if (!m_HasStart) m_Start = m_Plugin.ToValue(m_Getter());
            if (m_Relative) m_End = m_Plugin.Add(m_Start, m_End);
            m_Change = m_Plugin.Change(m_Start, m_End, m_Relative);
        }

        // From: the tween goes from this value to its end value (relative: both are offsets of the current value).
        internal void SetFrom(T2 fromValue, bool setImmediately, bool isRelative)
        {
            if (isRelative)
            {
                T2 current = m_Plugin.ToValue(m_Getter());
                m_End = m_Plugin.Add(m_End, current);
                fromValue = m_Plugin.Add(fromValue, current);
            }
            m_Start = fromValue;
            m_HasStart = true;
            if (setImmediately && !TargetDestroyed) m_Setter(m_Plugin.Evaluate(fromValue, default, 0f, m_Snapping));
        }

        internal override void Apply(int loop, float time)
        {
            if (TargetDestroyed) return;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) time = 1f - time;
            float eased = EaseManager.Evaluate(m_Ease, time, m_Overshoot);
            T2 start = m_LoopType == LoopType.Incremental && loop > 0 ? m_Plugin.Add(m_Start, m_Plugin.Scale(m_Change, loop)) : m_Start;
            m_Setter(m_Plugin.Evaluate(start, m_Change, eased, m_Snapping));
        }
    }
}
