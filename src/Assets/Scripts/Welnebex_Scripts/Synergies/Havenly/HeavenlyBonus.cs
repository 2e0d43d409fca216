/*
 * Each holder takes an armor buff whenever its health change is negative, while one king-tagged
 * holder pools every holder's losses into a shared meter. The king copy stores itself in a static
 * field, moves the explosion skill to the world origin and shows the pooled fill on its marker;
 * other copies destroy their detector and explosion objects. Once the pooled amount reaches the
 * cap, the detector is switched on, and the explosion's activation resets the meter to zero.
 */
using UnityEngine;


public class HeavenlyBonus : MonoBehaviour
{
    [SerializeField] private AttributeValue armorBonus;
    private float accMax = 50f;
    [SerializeField] private float duration;
    [SerializeField] private Sprite sprite;
    [SerializeField] private BaseSkill independentExplosion;
    [SerializeField] private ManualSwitchLegoSkill onKingDetector;
    [SerializeField] private HeavenlyCircle onKingMarker;

    private Health health;
    private BuffController buffController;
    private EntityController entityController;

    /// <summary>
    /// Set only by a king-tagged copy in SetUpMain; OnHeal on every copy reads it, so a king copy
    /// must have run Awake before any health change arrives.
    /// </summary>
    private static HeavenlyBonus mainBonus;

    private float accCurrent;
    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        if (entityController.IsOfTag("king"))
        {
            SetUpMain();
        }
        else
        {
            Destroy(onKingDetector.gameObject);
            Destroy(independentExplosion.gameObject);
        }

        buffController = gameObject.GetComponentPlugged<BuffController>();
        health = gameObject.GetComponentPlugged<Health>();
        health.OnChangedEvent += OnHeal;
    }

    private void SetUpMain()
    {
        onKingDetector.gameObject.SetActive(true);
        onKingMarker.UpdateValue(0f);

        independentExplosion.gameObject.transform.SetParent(null);
        independentExplosion.transform.position = Vector3.zero;
        independentExplosion.transform.rotation = Quaternion.identity;
        independentExplosion.gameObject.SetActive(true);
        mainBonus = this;
        independentExplosion.OnSkillActivated += Activation;
    }

    private void OnHeal(float amount)
    {
        if (amount >= 0f)
        {
            return;
        }

        mainBonus.AccumulateHeal(-amount);
        AttributeValue factor = new AttributeValue(armorBonus);
        // The flat part is raised on a new AttributeValue built from armorBonus, by one point per
        // loop.
        factor.Flat += MapGlobalInfo.currentLoop;
        buffController.ReceiveBuff(new GenericAttributeBuff
        {
            Id = "HeavenlyArmor",
            Sprite = sprite,
            Duration = duration,
            AttributeKey = "armor",
            AttributeValue = factor,
        });
    }

    private void AccumulateHeal(float accAmmount)
    {
        accCurrent += accAmmount;
        if (accCurrent < accMax)
        {
            onKingMarker.UpdateValue(accCurrent / accMax);
        }
        else
        {
            // Past the cap the ratio can exceed one, e.g. losses of 30 then 25 give 55 / 50 = 1.1,
            // and the marker receives that value as is.
            float result = accCurrent / accMax;
            onKingMarker.UpdateValue(result);
            onKingDetector.SetState(true);
        }
    }

    private void Activation()
    {
        accCurrent = 0f;
        onKingMarker.UpdateValue(0f);
        onKingDetector.SetState(false);
    }
}
