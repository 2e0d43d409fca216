/*
 * Swaps two sets of objects when cast, disabling one list and enabling the other. It swaps them
 * back after duration seconds or when CancelToogle is called. The skill always succeeds with zero
 * cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToogleGameObjectsSkill : BaseSkill
{
    [SerializeField] private float duration = 6f;
    [SerializeField] private List<GameObject> disabledObjects = new List<GameObject>();
    [SerializeField] private List<GameObject> enableObjects = new List<GameObject>();
    private Coroutine toogleRef = null;
    private EntityController entityController;
    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }
    public override bool TrySkill(out float cooldown)
    {
        foreach (GameObject gameObject1 in disabledObjects)
        {
            gameObject1.SetActive(false);
        }
        foreach (GameObject gameObject1 in enableObjects)
        {
            gameObject1.SetActive(true);
        }
        // Stopping the running timer makes a recast restart the full duration; a non-positive
        // duration leaves the swap in place until CancelToogle.
        if(toogleRef != null)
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
        foreach (GameObject gameObject1 in disabledObjects)
        {
            gameObject1.SetActive(true);
        }
        foreach (GameObject gameObject1 in enableObjects)
        {
            gameObject1.SetActive(false);
        }
    }

    public void CancelToogle()
    {
        // Applies the restored state even if the skill was never cast, enabling disabledObjects
        // and disabling enableObjects.
        if(toogleRef != null)
            StopCoroutine(toogleRef);
        foreach (GameObject gameObject1 in disabledObjects)
        {
            gameObject1.SetActive(true);
        }
        foreach (GameObject gameObject1 in enableObjects)
        {
            gameObject1.SetActive(false);
        }
    }
}
