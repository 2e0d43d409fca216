/*
 * Bobs the object up and down around its starting local height with an endless yoyo tween, and
 * lets callers pause, resume, restart or stop it.
 */
using DG.Tweening;
using UnityEngine;

namespace BRAVETOR.Tweens {
    public class TweenFloaty : MonoBehaviour {
        [SerializeField] private float duration = 0.2f;
        [SerializeField] private float floatAmount = 0.25f;
        [SerializeField] private Ease ease;
        private float startingPosition;

        void Start() {
            startingPosition = transform.localPosition.y;
            Activate();
        }

        public void Activate() {
            // Killing first keeps repeated calls from stacking tweens; startingPosition is only
            // set in Start, so a call before Start floats around local y 0.
            transform.DOKill();
            transform.DOLocalMoveY(startingPosition + floatAmount, duration).SetEase(ease).SetLoops(-1, LoopType.Yoyo);
        }

        public void Play() {
            transform.DOPlay();
        }

        public void Pause() {
            transform.DOPause();
        }

        public void Stop() {
            transform.DOKill();
            var localPosition = transform.localPosition;
            localPosition.y = startingPosition;
            transform.localPosition = localPosition;
        }

        void OnDestroy() {
            transform.DOKill();
        }
    }
}
