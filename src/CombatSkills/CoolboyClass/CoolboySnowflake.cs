/*
 * Plays a 0.2 second burst in which the snowflake grows to 1.5 scale, then shrinks to 0.8 while
 * fading out in parallel, and then destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class CoolboySnowflake : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;

    private Sequence sequence;

    private void Start()
    {
        sequence = DOTween.Sequence();

        sequence.Append(transform.DOScale(new Vector3(1.5f,1.5f),.1f));
        sequence.Append(transform.DOScale(new Vector3(.8f, .8f), .1f));
        sequence.Join(spriteRenderer.DOFade(0f, .1f));
        sequence.AppendCallback(() =>
        {
            Destroy(gameObject);
        });

        sequence.Play();
    }

    private void OnDestroy()
    {
        // Kills the tween if the object is destroyed early, so it never drives a destroyed
        // transform.
        if (sequence != null)
            sequence.Kill();
    }

}
