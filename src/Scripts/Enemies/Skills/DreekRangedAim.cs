/*
 * Runs an aimed enemy shot. TrySkill starts the FindTarget coroutine, which tracks a target for
 * most of the aim delay while LateUpdate redraws the line indicator toward the tracked position.
 * It then freezes the aim, flashes the laser head, waits out the rest of the delay and fires.
 * currentTarget is the flag the coroutine and LateUpdate share: clearing it stops the line from
 * following. DreekRangedLaserColorChanger styles and flashes the laser image.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DreekRangedAim : BaseSkill
{
    [field: SerializeField] private float fireDelay = 2f;
    [SerializeField] private string fireDelayScale = "spearAimDelay";
    /// <summary>
    /// Fraction of the total aim delay spent with the aim frozen before firing; the remainder is
    /// spent tracking.
    /// </summary>
    [SerializeField] private float aimStopFactor = 0.25f;
    [SerializeField] private bool canInterrupt;
    [SerializeField] private TargetClosestLegoSkill targeter;
    [SerializeField] private bool targetKing;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private SmartShootEffect shootEffect;
    [SerializeField] private LineAoEDrawer lineDrawer;
    [SerializeField] private Image laserMark;
    private EntityController entityController;
    private EntityController currentTarget;
    private AttributeController attributeController;
    private Vector3 lastPos;
    private SkillController skillController;
    private Coroutine findTargetRef;
    private GraphicsContainer graphicsContainer;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        skillController = gameObject.GetComponentPlugged<SkillController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    private void OnEnable()
    {
        skillController.OnStop += Interrupt;
    }

    private void OnDisable()
    {
        skillController.OnStop -= Interrupt;
    }

    /// <summary>
    /// Does nothing unless canInterrupt is set, so by default a started shot always completes.
    /// </summary>
    private void Interrupt()
    {
        if (!canInterrupt) return;

        if (findTargetRef != null) StopCoroutine(findTargetRef);
        currentTarget = null;
        lineDrawer.Abort();
    }

    /// <summary>
    /// Always reports success with zero cooldown; each call starts a new aim coroutine and
    /// overwrites findTargetRef.
    /// </summary>
    public override bool TrySkill(out float cooldown)
    {
        findTargetRef = StartCoroutine(FindTarget());
        cooldown = 0;
        return true;
    }

    private IEnumerator FindTarget()
    {
        // Example: if the scaled delay is 1.5 and the attribute adds 0.5, aimDelay is 2, and with
        // aimStopFactor 0.25 the target is tracked for 1.5 seconds and the aim is frozen for 0.5.
        float aimDelay = attributeController.CalculateCooldown(fireDelay) + attributeController.GetAttribute("spearAimDelay").Value;

        float stopAimTime = aimDelay * aimStopFactor;
        float aimTime = (aimDelay - stopAimTime);
        float timer = Time.time + aimTime;

        while (timer > Time.time)
        {
            if (targetKing && KingController.Instance)
            {
                currentTarget = KingController.Instance.GetComponent<EntityController>();
            }
            else
            {
                currentTarget = targeter.GetTarget();
            }

            if (currentTarget)
            {
                lastPos = currentTarget.transform.position;
                graphicsContainer.LookAt(currentTarget.transform, 2f);
            }
            yield return null;
        }

        var laserHead = lineDrawer.GetAreaObject();
        if (laserHead && laserHead.TryGetComponent(out DreekRangedLaserColorChanger colorChanger))
        {
            colorChanger.SetAlpha(0.75f);
            colorChanger.SetThickness(1);
            colorChanger.Flash(stopAimTime);
        }

        // Takes a final snapshot and clears currentTarget so LateUpdate stops redrawing, which
        // leaves the line fixed during the warning phase. If no target was ever found, lastPos
        // keeps its earlier value.
        if (currentTarget)
        {
            lastPos = currentTarget.transform.position;
            currentTarget = null;
        }

        // The offset is fixed before the wait, so the shot follows the warning line even if the
        // target moves.
        var dir = lastPos - transform.position;

        yield return new WaitForSeconds(stopAimTime);

        graphicsContainer.LookAt(dir + transform.position, false);
        shootEffect.ActivateDirect(dir + transform.position);

        // Detaches the line so it fades out on its own; the next aim creates a new one.
        lineDrawer.Clear();

        effects.ForEach(a =>
        {
            a.LoadAttributes(attributeController);
            a.Activate(null, entityController, gameObject);
        });
    }

    private void LateUpdate()
    {
        // Coroutines resume before LateUpdate, so the line uses the lastPos set this frame.
        if (!currentTarget) return;

        lineDrawer.DrawArea(lastPos);
    }
}

public class DreekRangedLaserColorChanger : MonoBehaviour
{
    [SerializeField] private Image mainColor;

    public void SetAlpha(float value)
    {
        var c = mainColor.color;
        c.a = value;
        mainColor.color = c;
    }

    public void SetThickness(float value)
    {
        var r = mainColor.rectTransform.sizeDelta;
        r.y = value;
        mainColor.rectTransform.sizeDelta = r;
    }

    public void Flash(float baseTime = 0.6f)
    {
        float c = mainColor.color.a;
        // Fades alpha from 0 back up to its current value over baseTime; for flash eases, DOTween
        // reads the 6 as the number of flashes.
        mainColor.DOFade(c, baseTime).From(0, true).SetEase(DG.Tweening.Ease.OutFlash, 6);
    }
}
