/*
 * Persistent singleton that maps combat difficulties to gold rewards through two serialized lists
 * matched by index; any later copy destroys only its own component.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldPerCombatLayer : MonoBehaviour
{
    public static GoldPerCombatLayer Instance;

    [SerializeField]
    private List<CombatDifficulties> difficultyArray = new List<CombatDifficulties>();
    [SerializeField]
    private List<int> goldRewards = new List<int>();
    private void Awake()
    {
        if (Instance)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(Instance);
    }
    /// <summary>
    /// Returns the reward at the first matching difficulty's position, e.g. a difficulty at index 2
    /// gives goldRewards[2]; a difficulty not in the list gives 0.
    /// </summary>
    public int GetGoldUsingDificulty(CombatDifficulties _difficulty)
    {
        int i = 0;
        foreach (var diff in difficultyArray)
        {
            if (diff == _difficulty)
            {
                return goldRewards[i];
            }
            i++;
        }
        return 0;
    }
}
