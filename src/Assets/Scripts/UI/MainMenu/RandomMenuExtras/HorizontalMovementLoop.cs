/*
 * Moves the object back and forth along x with a DOTween sequence, using the anchored position for
 * RectTransforms and the local position otherwise. Animate tweens by range times startDirection
 * over speed seconds, and Start calls it only when forceStart is set. With loop on, the tween
 * repeats as a yoyo indefinitely and each step flips startDirection. With loop off, End destroys
 * the whole root object when the step completes.
 */
using DG.Tweening;
using UnityEngine;

public class HorizontalMovementLoop : MonoBehaviour
{
    [SerializeField] public float startDirection = 1f;          
    [SerializeField] public float range;                 
    /// <summary>
    /// Used as the tween's duration in seconds, so a larger value means slower movement.
    /// </summary>
    [SerializeField] public float speed = 5f;            
    [SerializeField] public Ease easeType = Ease.InOutSine; 
    [SerializeField] public bool loop = true;            
    [SerializeField] public bool forceStart = false;
    [SerializeField] public bool randomStartDirection = false;

    private Sequence mySequence;

    private void Start()
    {
        if(forceStart)
            Animate();

    }

    public void Animate()
    {
        // Range(0, 100) returns 0 to 99, so the direction flips with a one-in-two chance.
        if (randomStartDirection)
            if (UnityEngine.Random.Range(0, 100) >= 50f)
                startDirection = -startDirection;

        RectTransform rectTransform = GetComponent<RectTransform>();
        
        if (rectTransform != null)
        {
            mySequence = DOTween.Sequence().Append(rectTransform.DOAnchorPosX(rectTransform.anchoredPosition.x + range * startDirection, speed)).SetEase(easeType).SetLoops(loop ? -1 : 0, LoopType.Yoyo).OnStepComplete(loop ? Loop : End);
        }
        else
        {
            mySequence = DOTween.Sequence().Append(transform.DOLocalMoveX(transform.localPosition.x + range * startDirection, speed)).SetEase(easeType).SetLoops(loop ? -1 : 0, LoopType.Yoyo).OnStepComplete(loop ? Loop : End);;
        }
    }

    private void OnDestroy()
    {
        // Kills the sequence so it does not keep tweening a destroyed transform.
        mySequence.Kill();
    }

    private void Loop()
    {
        // startDirection is read only in Animate, so this flip affects the next Animate call; the
        // yoyo itself reverses the running tween.
        startDirection = -startDirection;
    }

    private void End()
    {
        // Destroys the top of the hierarchy, not just this object.
        Destroy(transform.root.gameObject);
        mySequence.Kill();

    }
}
