// Stand-in for DOTween's internal TweenManager, EaseManager and value plugins (Demigiant DOTween): the playing tweens
// advance once a frame, after Update and coroutines, on Time.deltaTime (or unscaled time).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager() => Engine.AfterUpdate += Update;

        internal static void Add(Tween t) => s_Tweens.Add(t);

        internal static void Remove(Tween t) => s_Tweens.Remove(t);

        internal static void SetCapacity(int capacity) => s_Tweens.Capacity = Math.Max(capacity, s_Tweens.Count);

        // Forgets every tween, without callbacks.
        internal static void Clear()
        {
            foreach (Tween t in s_Tweens) t.m_Active = false;
            s_Tweens.Clear();
        }

        private static void Update()
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Active) continue;
                if (t.TargetDestroyed)
                {
                    t.Deactivate();
                    continue;
                }
                if (!t.m_Playing) continue;
                // Unlike DOTween, whose global DOTween.timeScale also scales each tween's delta,
                // only Unity's time scale, through Time.deltaTime, slows tweens here, and
                // independent tweens ignore both.
                float delta = t.m_IndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                t.Goto(t.m_Position + delta, true, true);
                if (t.m_Complete && t.m_Active) t.Deactivate();
            }
        }

        private static List<Tween> WithTarget(object target) => s_Tweens.FindAll(t => t.m_Active && ReferenceEquals(t.m_Target, target));

        /// <summary>
        /// Tweens are matched by target only; DOTween's Kill also matches a tween whose id equals
        /// the argument, and this stub has no ids.
        /// </summary>
        internal static int Kill(object target, bool complete)
        {
            List<Tween> found = WithTarget(target);
            foreach (Tween t in found) t.KillTween(complete);
            return found.Count;
        }

        internal static int SetPlaying(object target, bool playing)
        {
            int count = 0;
            foreach (Tween t in WithTarget(target))
            {
                if (t.m_Playing == playing || t.m_Complete) continue;
                t.m_Playing = playing;
                count++;
            }
            return count;
        }
    }

    // Robert Penner's easing equations as DOTween writes them, on a normalized time (0..1).
    internal static class EaseManager
    {
        private const float HalfPi = (float)(Math.PI / 2d);
        private const float TwoPi = (float)(Math.PI * 2d);

        internal static float Evaluate(Ease ease, float t, float overshoot)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    if ((t *= 2f) < 1f) return 0.5f * t * t;
                    t -= 1f;
                    return -0.5f * (t * (t - 2f) - 1f);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.OutQuint:
                    t -= 1f;
                    return t * t * t * t * t + 1f;
                case Ease.InOutQuint:
                    if ((t *= 2f) < 1f) return 0.5f * t * t * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t * t * t + 2f);
                case Ease.InOutExpo:
                    if (t == 0f) return 0f;
                    if (t == 1f) return 1f;
                    if ((t *= 2f) < 1f) return 0.5f * (float)Math.Pow(2d, 10d * (t - 1f));
                    return 0.5f * (-(float)Math.Pow(2d, -10d * (t - 1f)) + 2f);
                case Ease.OutElastic:
                    return OutElastic(t, overshoot);
                case Ease.InBack:
                    return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? (1f - OutBounce(1f - t * 2f)) * 0.5f : OutBounce(t * 2f - 1f) * 0.5f + 0.5f;
                case Ease.OutFlash:
                    return OutFlash(t, overshoot);
                // Every Ease value without a case falls here too, so an ease that DOTween has but
                // this enum lacks, such as a serialized OutSine, plays as OutQuad in this stub
                // instead of its own curve.
                default:
                    // OutQuad, DOTween's default (also for an unset ease)
                    return -t * (t - 2f);
            }
        }

        private static float OutElastic(float t, float amplitude)
        {
            if (t == 0f) return 0f;
            if (t == 1f) return 1f;
            // The period is fixed at 0.3 of the tween here; DOTween's SetEase(ease, amplitude,
            // period) lets a tween choose its own period.
            const float period = 0.3f;
            float s;
            if (amplitude < 1f)
            {
                amplitude = 1f;
                s = period / 4f;
            }
            else
            {
                s = period / TwoPi * (float)Math.Asin(1f / amplitude);
            }
            return amplitude * (float)Math.Pow(2d, -10d * t) * (float)Math.Sin((t - s) * TwoPi / period) + 1f;
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }

        // The overshoot is the number of flashes: an even number ends on the start value, an odd one on the end value.
        private static float OutFlash(float t, float flashes)
        {
            int step = (int)Math.Ceiling(t * flashes);
            float stepDuration = 1f / flashes;
            t -= stepDuration * (step - 1);
            float dir = step % 2 != 0 ? 1f : -1f;
            if (dir < 0f) t -= stepDuration;
            t = t * dir / stepDuration;
            return -t * (t - 2f);
        }
    }

    // The arithmetic of one kind of tweened value: T1 is the target's value, T2 the value tweened.
    internal abstract class TweenPlugin<T1, T2>
    {
        internal abstract T2 ToValue(T1 value);

        internal abstract T2 Add(T2 a, T2 b);

        internal abstract T2 Scale(T2 a, float f);

        internal abstract T2 Change(T2 start, T2 end, bool relative);

        internal abstract T1 Evaluate(T2 start, T2 change, float eased, bool snapping);
    }

    internal sealed class FloatPlugin : TweenPlugin<float, float>
    {
        internal static readonly FloatPlugin Instance = new FloatPlugin();

        internal override float ToValue(float value) => value;

        internal override float Add(float a, float b) => a + b;

        internal override float Scale(float a, float f) => a * f;

        internal override float Change(float start, float end, bool relative) => end - start;

        internal override float Evaluate(float start, float change, float eased, bool snapping)
            => snapping ? (float)Math.Round(start + change * eased) : start + change * eased;
    }

    internal sealed class Vector2Plugin : TweenPlugin<Vector2, Vector2>
    {
        internal static readonly Vector2Plugin Instance = new Vector2Plugin();

        internal override Vector2 ToValue(Vector2 value) => value;

        internal override Vector2 Add(Vector2 a, Vector2 b) => a + b;

        internal override Vector2 Scale(Vector2 a, float f) => a * f;

        internal override Vector2 Change(Vector2 start, Vector2 end, bool relative) => end - start;

        internal override Vector2 Evaluate(Vector2 start, Vector2 change, float eased, bool snapping)
        {
            Vector2 v = start + change * eased;
            return snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
        }
    }

    internal sealed class Vector3Plugin : TweenPlugin<Vector3, Vector3>
    {
        internal static readonly Vector3Plugin Instance = new Vector3Plugin();

        internal override Vector3 ToValue(Vector3 value) => value;

        internal override Vector3 Add(Vector3 a, Vector3 b) => a + b;

        internal override Vector3 Scale(Vector3 a, float f) => a * f;

        internal override Vector3 Change(Vector3 start, Vector3 end, bool relative) => end - start;

        internal override Vector3 Evaluate(Vector3 start, Vector3 change, float eased, bool snapping)
        {
            Vector3 v = start + change * eased;
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }

    internal sealed class ColorPlugin : TweenPlugin<Color, Color>
    {
        internal static readonly ColorPlugin Instance = new ColorPlugin();

        internal override Color ToValue(Color value) => value;

        internal override Color Add(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);

        internal override Color Scale(Color a, float f) => new Color(a.r * f, a.g * f, a.b * f, a.a * f);

        internal override Color Change(Color start, Color end, bool relative) => new Color(end.r - start.r, end.g - start.g, end.b - start.b, end.a - start.a);

        internal override Color Evaluate(Color start, Color change, float eased, bool snapping) => Add(start, Scale(change, eased));
    }

    // Rotations tween their Euler angles (RotateMode.Fast: each axis takes the short way unless relative;
    // RotateMode.FastBeyond360: the end value is reached, even beyond 360 degrees).
    internal sealed class QuaternionPlugin : TweenPlugin<Quaternion, Vector3>
    {
        internal static readonly QuaternionPlugin Instance = new QuaternionPlugin();
        private static readonly QuaternionPlugin Beyond360 = new QuaternionPlugin { beyond360 = true };
        private bool beyond360;

        internal static QuaternionPlugin For(RotateMode mode) => mode == RotateMode.FastBeyond360 ? Beyond360 : Instance;

        internal override Vector3 ToValue(Quaternion value) => value.eulerAngles;

        internal override Vector3 Add(Vector3 a, Vector3 b) => a + b;

        internal override Vector3 Scale(Vector3 a, float f) => a * f;

        internal override Vector3 Change(Vector3 start, Vector3 end, bool relative)
        {
            if (relative || beyond360) return end - start;
            Vector3 change = new Vector3(Wrap(end.x), Wrap(end.y), Wrap(end.z)) - start;
            return new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
        }

        private static float Wrap(float angle) => angle > 360f ? angle % 360f : angle;

        private static float Shortest(float delta)
        {
            float abs = Math.Abs(delta);
            if (abs <= 180f) return delta;
            return delta > 0f ? -(360f - abs) : 360f - abs;
        }

        internal override Quaternion Evaluate(Vector3 start, Vector3 change, float eased, bool snapping) => Quaternion.Euler(start + change * eased);
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These option structs are empty here, while DOTween's carry settings such as snapping, axis
    /// constraint and alpha-only; in this stub snapping sits on the tweener and the rotate mode in
    /// the plugin.
    /// </summary>
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
