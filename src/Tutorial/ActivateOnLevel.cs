/*
 * On start, picks one entry from objectsPerLevel using the attribute level and switches on only
 * that entry's objects.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// activates the objects of the highest entry up to the current level
/// </summary>
public class ActivateOnLevel : MonoBehaviour
{
    [SerializeField] private List<ActivationAux> objectsPerLevel = new List<ActivationAux>();
    private void Start()
    {
        var l = gameObject.GetComponentPlugged<AttributeController>().GetLevel();
        var _list = new List<GameObject>();
        for (int i = 0; i < objectsPerLevel.Count; i++)
        {
            // Levels are stored 0-based, so l + 1 matches the 1-based entry levels, and entries
            // must be in ascending order. Example: with entries 1, 3 and 5 and level 2, the loop
            // stops at 5 and keeps entry 3. If the first entry exceeds the level, nothing
            // activates.
            if (objectsPerLevel[i].Level > l + 1) 
            {
                break;
            }
            else
            {
                _list = objectsPerLevel[i].GameObjects;
            }
        }
        foreach (var item in _list)
        {
            item.SetActive(true);
        }
    }
}
[System.Serializable]
class ActivationAux
{
    public int Level;
    public List<GameObject> GameObjects = new List<GameObject>();
}
