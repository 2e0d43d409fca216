/*
 * A UI Image version of the fade-and-destroy effect. After holdFor, the main Image and any extras
 * fade to transparent together, and the object is destroyed dieAfter seconds after activation, as
 * the fade ends. It starts in Start unless waitExternalTrigger is set, and accepts only one
 * activation.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FadeAndDieImage : MonoBehaviour
{
    [SerializeField] float holdTime = 0.5f;
    [SerializeField] float dieTime = 1f;
    [SerializeField] Image renderer;
    [SerializeField] List<Image> renderersExtra = new List<Image>();
    [SerializeField] private bool waitExternalTrigger;

    private Sequence sequence;
    private bool singleActivation;
    private void Awake()
    {
        if (!renderer)
        {
            renderer = GetComponent<Image>();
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
        // Only the main Image is recolored; extras keep their own color.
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
        // The extras are joined to the main fade, so all start at holdFor and last dieAfter -
        // holdFor, which is 0.5 to 1 second with the defaults.
        sequence.AppendInterval(holdFor).Append(renderer.DOFade(0, dieAfter - holdFor));

        foreach (Image _render in renderersExtra)
        {
            sequence.Join(_render.DOFade(0, dieAfter - holdFor));
        }
        sequence.Play();

        // Destruction is scheduled by Unity's timer, independently of the sequence.
        Destroy(gameObject, dieAfter);
    }

    public void Activate()
    {
        Activate(holdTime, dieTime);
    }
}
