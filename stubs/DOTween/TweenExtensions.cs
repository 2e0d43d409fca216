// Stand-in for DOTween's TweenExtensions (control: Kill, Play, WaitForCompletion) and TweenSettingsExtensions
// (settings, callbacks, From, and building sequences) (Demigiant DOTween).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // What a coroutine yields to wait for a tween: it waits while the tween is alive and not complete.
        private sealed class WaitForTween : YieldInstruction
        {
            private readonly Tween m_Tween;

            internal WaitForTween(Tween t) => m_Tween = t;

            internal override bool KeepWaiting => m_Tween.m_Active && !m_Tween.m_Complete;
        }

        // As DOTween: killing a null tween does nothing.
        public static void Kill(this Tween t, bool complete = false) => t?.KillTween(complete);

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.m_Active && t.m_Parent == null) t.m_Playing = true;
            return t;
        }

        public static YieldInstruction WaitForCompletion(this Tween t) => new WaitForTween(t);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.m_Ease = ease;
            t.m_Overshoot = overshoot;
            return t;
        }

        /// <summary>
        /// Unlike DOTween, where SetLoops has no effect once a tween has started or been nested in
        /// a sequence, this stub changes the loop count at any time, and a -1 set after nesting
        /// stays infinite.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_LoopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.m_Relative = true;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.m_IndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t, T2 fromValue,
            bool setImmediately = true, bool isRelative = false) where TPlugOptions : struct
        {
            t.SetFrom(fromValue, setImmediately, isRelative);
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> From(this TweenerCore<Color, Color, ColorOptions> t, float fromAlphaValue,
            bool setImmediately = true, bool isRelative = false)
        {
            t.SetFrom(new Color(0f, 0f, 0f, fromAlphaValue), setImmediately, isRelative);
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> From(this TweenerCore<Vector3, Vector3, VectorOptions> t, float fromValue,
            bool setImmediately = true, bool isRelative = false)
        {
            t.SetFrom(new Vector3(fromValue, fromValue, fromValue), setImmediately, isRelative);
            return t;
        }

        /// <summary>
        /// DOTween refuses to append to a sequence that has already started; this stub still
        /// inserts the tween and lengthens the running sequence.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.m_Duration, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.m_LastInsert, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.m_LastInsert = s.m_Duration;
            s.m_Duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.InsertCallback(s.m_Duration, callback);
            return s;
        }
    }
}
