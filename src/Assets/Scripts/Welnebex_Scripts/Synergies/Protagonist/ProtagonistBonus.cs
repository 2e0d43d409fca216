/*
 * Grants cooldown reduction that scales with how many units the radius helper returns around the
 * holder, capped at stackcap. A coroutine polls every 0.2 seconds; when the capped count changes
 * it adds or removes only the difference on the cdr attribute and mirrors the count on a counter
 * buff, which is removed while the count is zero.
 */
using System.Collections;
using UnityEngine;

public class ProtagonistBonus : MonoBehaviour
{
    [SerializeField] private Sprite buffIcon;
    [SerializeField] private float radius;
    [SerializeField] private float attkSpeedPerTarget = 0.3f;
    [SerializeField] private int stackcap = 10;

    private EntityController entity;
    private AttributeController attributeController;
    private BuffController buffController;

    private int enemyCount;
    private GenericCounterBuff counterBuff;
    private void Awake()
    {
        // Each loop adds 5 to the per-unit amount, so loop 1 turns the default 0.3 into 5.3.
        attkSpeedPerTarget += 5 * MapGlobalInfo.currentLoop;
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    private void Start()
    {
        counterBuff = new GenericCounterBuff(0, "Protagonist", buffIcon);
        StartCoroutine(Refresh());
    }

    private IEnumerator Refresh()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            TargetSelectionHelper.GetAllUnitsInRadius(transform.position, radius, out var targets, entity.Team);

            int count = Mathf.Min(stackcap, targets.Count);
            if (count != enemyCount)
            {
                // Working in differences keeps the total at count times the per-unit amount: with
                // 0.3 per unit, going from 0 to 3 adds 0.9, then going from 3 to 1 removes 0.6.
                int difference = count - enemyCount;
                enemyCount = count;

                if (!buffController.TryGetBuff("Protagonist", out _))
                {
                    buffController.ReceiveBuff(counterBuff, entity);
                }

                counterBuff.SetValue(enemyCount, true);

                if (enemyCount == 0)
                {
                    buffController.RemoveBuff("Protagonist");
                }

                if (difference > 0)
                {
                    attributeController.AddAttributeValue("cdr", new AttributeValue(0f, attkSpeedPerTarget * difference));
                }
                else
                {
                    attributeController.RemoveAttributeValue("cdr", new AttributeValue(0f, attkSpeedPerTarget * difference * -1f));
                }
            }
        }
    }
}
