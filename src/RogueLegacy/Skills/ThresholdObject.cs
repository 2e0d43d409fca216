/*
 * Serializable ThresholdObject entry that adds a reference to a skill GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class SkillBonusInfo : ThresholdObject
{
    public GameObject Skill;
}
