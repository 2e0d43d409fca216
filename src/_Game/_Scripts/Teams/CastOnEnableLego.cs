/*
 * Fires the assigned skill whenever this object is enabled, ignoring its cooldown output.
 */
using UnityEngine;

public class CastOnEnableLego : MonoBehaviour
{
    [SerializeField] private BaseSkill nextSkill;
    private void OnEnable()
    {
        nextSkill?.TrySkill(out var _);
    }
}
