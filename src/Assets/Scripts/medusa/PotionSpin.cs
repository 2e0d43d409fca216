/*
 * On Start, rotates the object to -630 degrees about z over duration seconds with DOTween, taking
 * the full path past 360.
 */
using DG.Tweening;
using UnityEngine;

public class PotionSpin : MonoBehaviour
{
    [SerializeField] private float duration = 0.8f;

    private void Start()
    {
        transform.DORotate(Vector3.forward * -630f, duration, RotateMode.FastBeyond360);
    }
}
