/*
 * Moves the entity to layerNew when cast and back after duration seconds; a recast restarts the
 * timer, and a non-positive duration never reverts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToogleLayerSkill : BaseSkill
{
    [SerializeField] private float duration = 6f;
    [SerializeField] private int layerOriginal;
    [SerializeField] private int layerNew;
    private EntityController entityController;
    private Coroutine toogleRef = null;
    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }
    public override bool TrySkill(out float cooldown)
    {
        entityController.gameObject.layer = layerNew;

        if (toogleRef != null)
        {
            StopCoroutine(toogleRef);
        }
        if (duration > 0f)
        {
            toogleRef = StartCoroutine(ToogleOff());
        }
        cooldown = 0f;
        return true;
    }

    private IEnumerator ToogleOff()
    {
        yield return new WaitForSeconds(duration);
        // Reverts to the serialized layerOriginal, not to whatever layer the entity had before the
        // cast.
        entityController.gameObject.layer = layerOriginal;
    }
}
