/*
 * Keeps two inspector-assigned lists of EntityController references; SpawnArmy has an empty body
 * and Start only yields a one-second WaitForSeconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CaptainSummonSkill : MonoBehaviour
{
    [SerializeField] List<EntityController> armyRef = new List<EntityController>();
    [SerializeField] List<EntityController> armyInstanceRef = new List<EntityController>();

    IEnumerable Start()
    {
        yield return new WaitForSeconds(1f);
    }

    void SpawnArmy()
    {

    }
}
