/*
 * Once at start, if the current difficulty is at least difficultyActive, sets the referenced
 * repeater skill's value to valueWicked; otherwise it leaves the skill unchanged.
 */
using UnityEngine;

public class RepeaterSetValueOnWicked : MonoBehaviour
{
    [Range(0, 2)]
    [SerializeField] private int difficultyActive = 2;
    [SerializeField] private int valueWicked = 3;
    [SerializeField] private RepeaterSkill repeaterSkill;

    void Start()
    {
        if (DifficultyManager.Instance.Difficulty < difficultyActive)
            return;

        repeaterSkill.SetRepeater(valueWicked);
    }
}
