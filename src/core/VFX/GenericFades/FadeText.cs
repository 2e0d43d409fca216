/*
 * Fades a TMP text to transparent after a hold, without destroying it. It starts in Start unless
 * waitExternalTrigger is set, and accepts only one activation.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class FadeText : MonoBehaviour
{
    [SerializeField] float holdTime = 0.5f;
    [SerializeField] float fadeTime = 1f;
    [SerializeField] TMP_Text renderer;
    [SerializeField] private bool waitExternalTrigger;

    private Sequence sequence;
    private bool singleActivation;
    private void Awake()
    {
        if (!renderer)
        {
            renderer = GetComponent<TMP_Text>();
        }
    }

    void Start()
    {
        if (waitExternalTrigger)
        {
            return;
        }

        Activate();
    }

    private void OnDestroy()
    {
        sequence.Kill(false);
    }

    public void SetUp(Color color, bool waitExternalTrigger = false)
    {
        // Sets the full color including alpha, so the fade starts from this color's alpha.
        renderer.color = color;
        this.waitExternalTrigger = waitExternalTrigger;
    }
    public void SetUp(bool waitExternalTrigger)
    {
        this.waitExternalTrigger = waitExternalTrigger;
    }

    public void Activate(float holdFor, float dieAfter)
    {
        if (singleActivation)
        {
            return;
        }
        singleActivation = true;

        sequence = DOTween.Sequence();
        // The fade starts at holdFor and lasts dieAfter - holdFor. The defaults of 0.5 and 1 fade
        // the text over 0.5 seconds, finishing 1 second after activation.
        sequence.AppendInterval(holdFor).Append(renderer.DOFade(0, dieAfter - holdFor));

        sequence.Play();
    }

    public void Activate()
    {
        // fadeTime is passed as the end time, not as the fade length.
        Activate(holdTime, fadeTime);
    }
}
