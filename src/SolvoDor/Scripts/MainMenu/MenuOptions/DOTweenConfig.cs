/*
 * Initializes DOTween with safe mode, no recycling, capacity for 1250 tweeners and 125 sequences;
 * hideStuff logs errors only.
 */
using DG.Tweening;
using UnityEngine;

public class DOTweenConfig : MonoBehaviour
{
    [SerializeField]
    private bool hideStuff;
    private void Start()
    {
        DOTween.Init(recycleAllByDefault: false, useSafeMode: true, hideStuff ? LogBehaviour.ErrorsOnly : LogBehaviour.Default).SetCapacity(1250, 125);
    }
}
