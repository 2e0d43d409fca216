// Stand-in for DOTween's shortcuts (Demigiant DOTween): ShortcutExtensions on Transform and Component, and the
// DOTweenModuleAudio, DOTweenModuleSprite and DOTweenModuleUI modules. Each shortcut tweens one value of its target.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.position, v => target.position = v, endValue, duration, Vector3Plugin.Instance)
            {
                m_Snapping = snapping
            };

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.position,
                v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0f, 0f), duration, Vector3Plugin.Instance)
            {
                m_Snapping = snapping
            };

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.position,
                v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0f, endValue, 0f), duration, Vector3Plugin.Instance)
            {
                m_Snapping = snapping
            };

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition,
                v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0f, 0f), duration, Vector3Plugin.Instance)
            {
                m_Snapping = snapping
            };

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition,
                v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), new Vector3(0f, endValue, 0f), duration, Vector3Plugin.Instance)
            {
                m_Snapping = snapping
            };

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, () => target.rotation, q => target.rotation = q, endValue, duration, QuaternionPlugin.For(mode));

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, QuaternionPlugin.For(mode));

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3Plugin.Instance);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localScale,
                v => target.localScale = new Vector3(v.x, target.localScale.y, target.localScale.z), new Vector3(endValue, 0f, 0f), duration, Vector3Plugin.Instance);

        public static int DOKill(this Component target, bool complete = false) => TweenManager.Kill(target, complete);

        public static int DOPause(this Component target) => TweenManager.SetPlaying(target, false);

        public static int DOPlay(this Component target) => TweenManager.SetPlaying(target, true);
    }

    public static class DOTweenModuleAudio
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
            => new TweenerCore<float, float, FloatOptions>(target, () => target.volume, v => target.volume = v, Mathf.Clamp01(endValue), duration, FloatPlugin.Instance);
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration, ColorPlugin.Instance);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, c => target.color = WithAlpha(target.color, c.a),
                new Color(0f, 0f, 0f, endValue), duration, ColorPlugin.Instance);

        internal static Color WithAlpha(Color color, float alpha) => new Color(color.r, color.g, color.b, alpha);
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
            => new TweenerCore<float, float, FloatOptions>(target, () => target.alpha, v => target.alpha = v, endValue, duration, FloatPlugin.Instance);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, c => target.color = DOTweenModuleSprite.WithAlpha(target.color, c.a),
                new Color(0f, 0f, 0f, endValue), duration, ColorPlugin.Instance);

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
            => new TweenerCore<float, float, FloatOptions>(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration, FloatPlugin.Instance);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition,
                v => target.anchoredPosition = new Vector2(v.x, target.anchoredPosition.y), new Vector2(endValue, 0f), duration, Vector2Plugin.Instance)
            {
                m_Snapping = snapping
            };

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition,
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.y), new Vector2(0f, endValue), duration, Vector2Plugin.Instance)
            {
                m_Snapping = snapping
            };
    }
}
