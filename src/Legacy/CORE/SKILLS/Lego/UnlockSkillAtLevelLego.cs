/*
 * At start, turns on a list of skill objects if the owner's level, checked once, is at least
 * unlockLevel minus one; the objects are never turned off again.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockSkillAtLevelLego : MonoBehaviour
{
    [SerializeField]
    private int unlockLevel = 3;

    [SerializeField]
    private List<GameObject> skillsToUnlock = new List<GameObject>();

    private AttributeController attributeController;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        if (unlockLevel - 1 > attributeController.GetLevel())
            return;

        skillsToUnlock.ForEach(a => a.SetActive(true));
    }
}
