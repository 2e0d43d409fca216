/*
 * Runs the boss's change at half health. A health listener waits until health falls to half or
 * below, then sets health to half, makes the boss take zero damage, stops its skills, sends it
 * away, turns off bonfires, thickens the snow and activates the chicken bombers. The bombers call
 * Comeback when their run ends. Comeback returns the boss, lifts the immunity and starts an
 * endless loop of chicken summons.
 */
using UnityEngine;
using System.Collections;

public class BossFrostHalfController : MonoBehaviour
{
    [SerializeField]
    private BossFrostMovement bossFrostMovement;
    [SerializeField]
    private ChickenBombers chickenBombers;
    [SerializeField]
    private GameObject blizzard;
    private Health bossHealth;
    private SkillController skillController;
    private BuffController buffController;
    private AttributeController attributeController;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        skillController = gameObject.GetComponentPlugged<SkillController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
        bossHealth = gameObject.GetComponentPlugged<Health>();
        bossHealth.OnChangedEvent += Trigger;
        // Detaches the bombers from the boss, so their positions no longer move with the boss
        // transform.
        chickenBombers.transform.SetParent(null);
    }

    private void Trigger(float amount)
    {
        if (bossHealth.GetPercentage() > 0.5f)
        {
            return;
        }
        bossHealth.SetCurrent(0.5f, true);
        bossHealth.OnBeforeDamageDealt += (999, Immortality);
        skillController.Stop();
        bossFrostMovement.Retreat();
        // Unsubscribed so the phase change runs only once.
        bossHealth.OnChangedEvent -= Trigger;
        BonfireManager.Instance?.TurnAllOff();
        BitterColdManager.Instance?.EternalEntropy();
        chickenBombers.gameObject.SetActive(true);
        // On difficulty 2 or higher the boss also gains 5 armor.
        if (DifficultyManager.Instance.Difficulty >= 2)
        {
            attributeController.AddAttributeValue("armor", new AttributeValue(5f, 0f));
        }
    }

    public void Comeback()
    {
        bossFrostMovement.GoToCenter();
        buffController.ClearDebuffs(false);
        StartCoroutine(Delayer());
    }

    private IEnumerator Delayer()
    {
        yield return new WaitForSeconds(1.5f);
        // Removes the same tuple that Trigger added, ending the immunity 1.5 seconds after the
        // return starts.
        bossHealth.OnBeforeDamageDealt -= (999, Immortality);
        blizzard.SetActive(true);
        skillController.Refresh(true);
        yield return new WaitForSeconds(0.5f);
        BonfireManager.Instance?.TurnAllOn();
        yield return new WaitForSeconds(3f);
        // Never exits on its own; it summons every 8 seconds on difficulty exactly 2 and every 12
        // seconds otherwise.
        while (true)
        {
            chickenBombers.SummonChickens();
            if (DifficultyManager.Instance.Difficulty == 2)
            {
                yield return new WaitForSeconds(8f);
            }
            else
            {
                yield return new WaitForSeconds(12f);
            }
        }
    }

    private DamagePayload Immortality(DamagePayload payload)
    {
        payload.Value = 0f;
        return payload;
    }
}
