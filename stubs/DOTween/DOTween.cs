// Stand-in for DOTween's DG.Tweening.DOTween entry point, its enums (Ease, LoopType, LogBehaviour, RotateMode),
// IDOTweenInit and TweenCallback (Demigiant DOTween): tweens run on the engine's frame clock.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // The values are DOTween's own, so a serialized ease keeps its meaning (0 is DOTween's Unset: OutQuad).
    public enum Ease
    {
        Linear = 1,
        InSine = 2,
        InOutSine = 4,
        InQuad = 5,
        OutQuad = 6,
        InOutQuad = 7,
        InCubic = 8,
        OutCubic = 9,
        OutQuint = 15,
        InOutQuint = 16,
        InOutExpo = 19,
        OutElastic = 24,
        InBack = 26,
        OutBack = 27,
        OutBounce = 30,
        InOutBounce = 31,
        OutFlash = 34
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum LogBehaviour
    {
        Default = 0,
        ErrorsOnly = 2
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        private sealed class Initializer : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                TweenManager.SetCapacity(tweenersCapacity + sequencesCapacity);
                return this;
            }
        }

        // Tweens always run in safe mode here: a tween whose target is destroyed is killed silently.
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
            => new Initializer();

        public static int Kill(object targetOrId, bool complete = false) => TweenManager.Kill(targetOrId, complete);

        public static Sequence Sequence() => new Sequence();
    }
}
