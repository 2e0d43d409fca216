/*
 * Turns on a list of skill objects at Start based on the entity's tags. Normally it does so when
 * the entity has any unlock tag, and with invertConditional only when it has none of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TagUnlockSkillLego : MonoBehaviour
{
    [SerializeField] private List<string> unlockTags = new List<string>();
    [SerializeField] private List<GameObject> skillsToUnlock = new List<GameObject>();
    [SerializeField] private bool invertConditional;

    private EntityController entityController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    private void Start()
    {
        bool notContains = true;
        foreach (string unlockTag in unlockTags)
        {
            // An empty tag list leaves notContains true, so the skills unlock only in inverted
            // mode.
            if (!entityController.Tags.Contains(unlockTag)) continue;
            if (invertConditional) return;

            notContains = false;
            break;
        }

        if (notContains && !invertConditional) return;

        skillsToUnlock.ForEach(x => x.SetActive(true));
    }
}
