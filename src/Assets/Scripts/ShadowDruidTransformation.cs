/*
 * Cycles through skill packages every 7 seconds. Each step clears all skills, destroys the
 * previous package and spawns the next prefab as a child, wrapping to the first after the last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowDruidTransformation : MonoBehaviour
{
    [SerializeField] private List<GameObject> TransformationPackages = new List<GameObject>();
    private int transformationIndex;
    private GameObject packageRef;
    
    private SkillController skillController;
    private void Awake()
    {
        skillController = gameObject.GetComponentPlugged<SkillController>();
    }

    private IEnumerator Start()
    {
        while (true)
        {
            skillController.RemoveAllSkills();
            if (packageRef)
            {
                Destroy(packageRef);
            }
            // The index advances before spawning, so three packages run in the order 0, 1, 2, 0
            // and so on.
            var packageToSpawn = TransformationPackages[transformationIndex];
            transformationIndex++;
            if (transformationIndex >= TransformationPackages.Count)
            {
                transformationIndex = 0;
            }

            packageRef = Instantiate(packageToSpawn, transform);
            packageRef.SetActive(true);
            yield return new WaitForSeconds(7);
        }
    }
}
