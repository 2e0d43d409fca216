/*
 * Drives the boss's entrance and its switch between two phases. Start drops the boss in from
 * positionOut with skills stopped and the health bar hidden, and restores both when the tween
 * ends. Awake hooks TriggerSpecial to health changes. The first time health falls to half or
 * below, it strips the skills, holds health through Immortality, locks movement and runs
 * SecondPhaseTimer. That timer casts murderAllies four times; stopDuration seconds after the
 * switch, it destroys the first-phase objects and enables the second-phase ones. The same
 * stopDuration is passed to the hands and the moon movement.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SoulBenderController : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> firstPhaseObjects = new List<GameObject>();

    [SerializeField]
    private List<GameObject> secondPhaseObjects = new List<GameObject>();

    [SerializeField]
    private GameObject chaseKingMovement;

    [SerializeField]
    private QuickCutEffect repositionCut;

    [SerializeField]
    private BaseSkill murderAllies;

    private float stopDuration = 5;
    private Vector2 position = new Vector2(0f, .75f);
    private Vector2 positionOut = new Vector2(0f, 9f);

    [SerializeField]
    private Color secondPhaseColor;

    [SerializeField]
    private BaseSkill midAudio;

    private EntityController entityController;
    private Health bossHealth;
    private SkillController skillController;
    private HealthBarBoss healthBarBoss;
    private BuffController buffController;
    private SoulBenderHands soulBenderHands;
    private MovementController movementController;
    private AttributeController attributeController;

    /// <summary>
    /// Because the subscription is made in Awake, a hit landing during the entrance tween can
    /// already start the phase switch.
    /// </summary>
    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
        bossHealth = gameObject.GetComponentPlugged<Health>();
        movementController = gameObject.GetComponentPlugged<MovementController>();
        healthBarBoss = gameObject.GetComponentPlugged<HealthBarBoss>();
        soulBenderHands = gameObject.GetComponentPlugged<SoulBenderHands>();
        skillController = gameObject.GetComponentPlugged<SkillController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();

        bossHealth.OnChangedEvent += TriggerSpecial;
    }

    private IEnumerator Start()
    {
        // The boss uses the Skill entity type during the entrance. It switches back to Unit only
        // when the tween completes, together with the skill refresh and the health bar.
        entityController.Type = EntityType.Skill;
        skillController.Stop();
        entityController.transform.position = positionOut;
        healthBarBoss.enabled = false;

        entityController.transform.DOMove(position, 2f).From(positionOut).onComplete += () =>
        {
            skillController.Refresh(true);
            entityController.Type = EntityType.Unit;
            healthBarBoss.enabled = true;
        };

        // The koyDelay bonus is added one frame after Start begins, and only on difficulty 1 or
        // lower.
        yield return null;
        if (DifficultyManager.Instance.Difficulty <= 1)
            attributeController.AddAttributeValue("koyDelay", new AttributeValue(0.5f));
    }

    private void TriggerSpecial(float amount)
    {
        // Ignores every change while health is above half.
        if (bossHealth.GetPercentage() > 0.5f)
            return;

        bossHealth.SetCurrent(0.5f);
        skillController.RemoveAllSkills();
        // Unsubscribing before adding Immortality makes the phase switch run once. Afterwards
        // every health change calls SetCurrent(0.5f) again, until StartSecondPhase removes that
        // handler.
        bossHealth.OnChangedEvent -= TriggerSpecial;
        entityController.Type = EntityType.Skill;
        bossHealth.OnChangedEvent += Immortality;
        healthBarBoss.enabled = false;

        soulBenderHands.StartSecondPhase(stopDuration);
        chaseKingMovement.SetActive(false);
        // Aborts the effect's smack, stops a teleport pending from its Activate, and teleports the
        // boss to (0, 1.2), subject to the screen clamp.
        repositionCut.ForceUse(new Vector3(0f, 1.2f), entityController);
        buffController.ClearDebuffs();
        movementController.LockMovement();

        // The moon movement is optional and is notified only when an instance exists.
        if (WanderingMoonMovement.Instance != null)
            WanderingMoonMovement.Instance.SecondPhase(stopDuration);

        BossTrackController.Instance.PlayMoment();
        StartCoroutine(SecondPhaseTimer());
    }

    private IEnumerator SecondPhaseTimer()
    {
        float cooldown;
        // Casts land at 0, 0.5, 1 and 2 seconds. The last wait of stopDuration - 2 = 3 s puts the
        // phase swap at 5 s, equal to stopDuration. The cooldown output is discarded.
        murderAllies.TrySkill(out cooldown);
        yield return new WaitForSeconds(0.5f);

        murderAllies.TrySkill(out cooldown);
        yield return new WaitForSeconds(0.5f);

        murderAllies.TrySkill(out cooldown);
        yield return new WaitForSeconds(1f);

        murderAllies.TrySkill(out cooldown);
        yield return new WaitForSeconds(stopDuration - 2f);
        EndFirstPhase();
        StartSecondPhase();
    }

    private void Immortality(float a)
    {
        bossHealth.SetCurrent(0.5f);
    }

    private void EndFirstPhase()
    {
        // The loop variable shadows the component's gameObject property: each list entry is
        // destroyed after 0.1 s, not this boss.
        foreach (GameObject gameObject in firstPhaseObjects)
        {
            Destroy(gameObject, 0.1f);
        }
    }

    private void StartSecondPhase()
    {
        // Undoes the locks set by TriggerSpecial (movement, the Immortality hook, entity type,
        // health bar and chase movement), then recolours the bar.
        movementController.UnlockMovement();
        bossHealth.OnChangedEvent -= Immortality;
        entityController.Type = EntityType.Unit;
        healthBarBoss.enabled = true;
        chaseKingMovement.SetActive(true);
        healthBarBoss.BossHPRef.SetColor(secondPhaseColor);

        foreach (GameObject gameObject in secondPhaseObjects)
        {
            gameObject.SetActive(true);
        }
    }
}
