/*
 * Asset holding a bless's icon, tooltip key and skill prefab.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Dreek Bless", menuName = "Dreek/Bless")]
public class DreekBlessData : ScriptableObject
{
    public Sprite Icon;
    public string TooltipKey;
    public GameObject SkillPrefab;
}
