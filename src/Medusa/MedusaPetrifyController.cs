/*
 * Aims a cone at the nearest target and fires a cone effect at it. A coroutine picks a target from
 * TargetClosestLegoSkill every 0.15 s after a one-second start delay. Update turns the cone toward
 * that target, fades it with distance and fires the cone effect at most once per
 * cooldownConeTarget. The skill controller's stop and refresh events halt and restart the
 * coroutine, and with no target the cone fades out over one second.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class MedusaPetrifyController : MonoBehaviour
{
    [SerializeField] private TargetAllInConeEffect coneTarget = null;
    [SerializeField] private SpriteRenderer coneRenderer = null;
    [SerializeField] private GameObject coneBase = null;
    [SerializeField] private TargetClosestLegoSkill targetClosest = null;

    private EntityController targetEntity;
    private EntityController ownerEntity;
    private SkillController skillController;

    private float cooldownConeTarget = 0.15f;
    private Coroutine coneCoroutine = null;

    /// <summary>
    /// Time.time after which the cone may fire again.
    /// </summary>
    private float timer;

    /// <summary>
    /// Keeps the one-second fade-out from restarting every frame while there is no target.
    /// </summary>
    private bool fading = false;

    void Awake()
    {
        ownerEntity = gameObject.GetComponentPlugged<EntityController>();
        skillController = gameObject.GetComponentPlugged<SkillController>();
    }

    private void OnEnable()
    {
        skillController.OnStop += OnStun;
        skillController.OnRefresh += OnRemoveStun;
    }

    private void OnDisable()
    {
        skillController.OnStop -= OnStun;
        skillController.OnRefresh -= OnRemoveStun;
    }

    /// <summary>
    /// Acts only once the coroutine has been started. It hides the cone and clears the target, so
    /// Update begins the fade-out.
    /// </summary>
    private void OnStun()
    {
        if (coneCoroutine != null)
        {
            StopCoroutine(coneCoroutine);
            coneBase.SetActive(false);
            targetEntity = null;
        }
    }

    private void OnRemoveStun(bool a)
    {
        // Stopping the old coroutine first keeps only one running.
        if (coneCoroutine != null) StopCoroutine(coneCoroutine);
        coneCoroutine = StartCoroutine(ConeCoroutine());
    }

    void Start()
    {
        coneCoroutine = StartCoroutine(ConeCoroutine());
    }

    private IEnumerator ConeCoroutine()
    {
        coneBase.SetActive(true);
        // The cone is shown at once, but targeting starts only after one second.
        yield return new WaitForSeconds(1);

        while (true)
        {
            targetEntity = targetClosest.GetTarget();
            yield return new WaitForSeconds(.15f);
        }
    }

    void Update()
    {
        if (!targetEntity)
        {
            if (fading) return;

            fading = true;
            coneRenderer.DOFade(0, 1);
            return;
        }
        else
        {
            fading = false;
            // Kills the fade-out tween so it does not override the alpha set below.
            coneRenderer.DOKill();
        }

        float distance = Vector3.Distance(targetEntity.transform.position, ownerEntity.transform.position);

        var range = coneTarget.GetRadius();
        var longRange = targetClosest.GetRange();

        // Example: with range 3, longRange 9 and distance 6, alpha is 1 - 3/6 = 0.5.
        if(distance <= range)
        {
            SetRenderAlpha(1);
        }
        else if(distance >= longRange)
        {
            SetRenderAlpha(0);
        }
        else
        {
            SetRenderAlpha(1 - (distance - range) / (longRange - range));
        }
            

        // Points the cone's local x axis at the target.
        coneBase.transform.right = targetEntity.transform.position - ownerEntity.transform.position;

        if (Time.time < timer) return;

        // Fires whenever a target exists, even if the cone is fully transparent.
        coneTarget.Activate(targetEntity, ownerEntity, gameObject);
        timer = Time.time + cooldownConeTarget;
    }

    private void SetRenderAlpha(float value)
    {
        Color color = coneRenderer.color;
        color.a = value;

        coneRenderer.color = color;
    }
}
