/*
 * Casts up to three configured skills when the sibling BuffController reports that a buff with the
 * configured id was received, stacked or removed. A handler is hooked up only if its skill is
 * assigned.
 */
using UnityEngine;

public class CastBuffWatcher : MonoBehaviour
{
    [SerializeField] private string buffId = "ChangeMeee";
    [SerializeField] private BaseSkill skillReceive;
    [SerializeField] private BaseSkill skillStack;
    [SerializeField] private BaseSkill skillRemove;

    private BuffController buffController;

    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
        if (skillReceive) buffController.OnBuffReceive += OnReceive;
        if (skillStack) buffController.OnBuffStack += OnStack;
        if (skillRemove) buffController.OnBuffRemove += OnRemove;
    }

    private void OnDisable()
    {
        // Unsubscribes under the same conditions as Awake, so each removal matches a subscription.
        if (skillReceive) buffController.OnBuffReceive -= OnReceive;
        if (skillStack) buffController.OnBuffStack -= OnStack;
        if (skillRemove) buffController.OnBuffRemove -= OnRemove;
    }

    private void OnReceive(BuffBase buff)
    {
        // Buffs with any other id are ignored, and the skill's out value is discarded.
        if (buff.Id != buffId) return;
        skillReceive?.TrySkill(out float _);
    }

    private void OnStack(BuffBase buff)
    {
        if (buff.Id != buffId) return;
        skillStack?.TrySkill(out float _);
    }

    private void OnRemove(BuffBase buff)
    {
        if (buff.Id != buffId) return;
        skillRemove?.TrySkill(out float _);
    }
}
