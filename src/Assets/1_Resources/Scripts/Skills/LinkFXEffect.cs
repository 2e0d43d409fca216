/*
 * Draws a line from an origin transform to one or more targets by cloning a LineRenderer and
 * refreshing its points every frame in a coroutine. Optional point-ender faders are parented to
 * each endpoint and activated when the link ends. The link ends after duration seconds, when the
 * origin or every target is destroyed, when EndLink is called, or when this component is
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LinkFXEffect : EffectBase
{
    [SerializeField] private FadeAndDie pointEnderFX;
    [SerializeField] private LineRenderer lineRendererRef;
    /// <summary>
    /// Seconds the link lasts. Any negative value removes the time limit, so the link lasts until
    /// an endpoint disappears or EndLink runs.
    /// </summary>
    [SerializeField] private float duration = -1f;
    /// <summary>
    /// Added to each target's position, both for the line points and for the target faders' spawn
    /// points. The origin gets no offset.
    /// </summary>
    [SerializeField] private Vector3 targetOffset;

    private Transform originTransform;
    private LineRenderer lineRenderer;
    private List<Transform> targetTransforms = new();
    private List<(FadeAndDie, Transform)> pointEnders = new();
    private Coroutine linkUpdater;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || (!owner && !activator)) return;

        // The activator's transform takes precedence over the owner's.
        var origin = activator ? activator.transform : owner.transform;
        CreateLink(origin, new() { target.transform });
    }

    public override void LoadAttributes(AttributeController attributeController)
    { }

    public void CreateLink(Transform origin, List<Transform> targets)
    {
        if (!origin || targets.Count < 1) return;

        originTransform = origin;
        // Copies the caller's list, so removing destroyed targets later leaves the caller's list
        // untouched.
        targetTransforms = new(targets);
        pointEnders.Clear();

        if (pointEnderFX)
        {
            AddFader(originTransform, false);
            targets.ForEach(x => AddFader(x.transform));
        }

        // Each call clones the referenced LineRenderer. EndLink destroys this clone's GameObject.
        lineRenderer = Instantiate(lineRendererRef);
        lineRenderer.gameObject.SetActive(true);

        // Sets the points right away so the line is correct before the coroutine's first yield.
        UpdatePositions();

        // Restarting the updater leaves a single coroutine driving the current lineRenderer.
        if (linkUpdater != null) StopCoroutine(linkUpdater);
        linkUpdater = StartCoroutine(UpdateLink());
    }

    private void AddFader(Transform transformPivot, bool isTarget = true)
    {
        // The fader is parented to its pivot, so it follows that endpoint.
        FadeAndDie newFader = Instantiate(pointEnderFX, transformPivot.transform.position + (isTarget ? targetOffset : Vector3.zero), Quaternion.identity, transformPivot);
        newFader.gameObject.SetActive(true);

        pointEnders.Add((newFader, transformPivot));
    }

    private void UpdatePositions()
    {
        // Example: one target gives 2 points, with the origin at index 0 and the target at index
        // 1.
        int totalLength = 1 + targetTransforms.Count;
        lineRenderer.positionCount = totalLength;

        Vector3[] positions = new Vector3[totalLength];

        positions[0] = originTransform.position;

        int index = 1;

        targetTransforms.ForEach(x =>
        {
            positions[index] = x.transform.position + targetOffset;
            index++;
        });

        lineRenderer.SetPositions(positions);
    }

    public void EndLink()
    {
        if (linkUpdater != null) StopCoroutine(linkUpdater);

        if (lineRenderer) Destroy(lineRenderer.gameObject);

        // Only faders whose pivot and instance both still exist are triggered.
        pointEnders.ForEach(x => { if (x.Item2 && x.Item1) x.Item1?.Activate(); });
    }

    private void OnDestroy()
    {
        EndLink();
    }

    private IEnumerator UpdateLink()
    {
        // With the default duration of -1 the timer is already in the past, which is why the loop
        // also tests duration < 0.
        float timer = duration + Time.time;

        while (duration < 0 || timer > Time.time)
        {
            // The loop yields first, so the first refresh happens one frame after CreateLink.
            yield return null;

            if (!originTransform) break;

            // Destroyed Unity objects compare equal to null, so they are pruned here; the link
            // ends once no targets remain.
            targetTransforms = targetTransforms.Where(x => x != null).ToList();
            if (targetTransforms.Count < 1) break;

            UpdatePositions();
        }

        EndLink();
    }
}
