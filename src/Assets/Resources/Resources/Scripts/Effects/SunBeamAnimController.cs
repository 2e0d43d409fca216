/*
 * Plays a sun beam animation once, at Start. The beam sprite is placed 15 units above this object
 * and stretched tall and thin. It is widened, then narrowed while fading, and finally hidden, all
 * within delay seconds.
 */
using DG.Tweening;
using UnityEngine;

public class SunBeamAnimController : MonoBehaviour
{
    [SerializeField]
    private float delay;
    [SerializeField]
    private SpriteRenderer beamObj;
    [SerializeField]
    private SpriteRenderer splashObj;

    private void Start()
    {
        Vector3 targetPos = transform.position + Vector3.up * 15;

        Sequence sequence = DOTween.Sequence();

        beamObj.transform.position = targetPos;
        beamObj.transform.localScale = new Vector3(.1f, 30, 0);

        beamObj.gameObject.SetActive(true);
        splashObj.gameObject.SetActive(true);

        // Widening takes delay / 2, then narrowing and fading run together for another delay / 2.
        // The splash object is shown but not animated here.
        sequence.Append(beamObj.transform.DOScaleX(.25f, delay / 2))
        .Append(beamObj.transform.DOScaleX(.05f, delay / 2))
        .Join(beamObj.DOFade(0, delay / 2))
        .AppendCallback(() => {
            beamObj.gameObject.SetActive(false);
        });
        sequence.Play();
    }
}
