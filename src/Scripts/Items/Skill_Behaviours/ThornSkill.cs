/*
 * Raises the hero's damage as health falls. Each health change recomputes a flat "dmg" bonus and
 * replaces the one added before. Awake looks up the Health and AttributeController, and the
 * handler is subscribed only while the component is enabled.
 */
using UnityEngine;

public class ThornSkill : MonoBehaviour
{
    //Esencialmente cuando el heroe está debajo de cierta porción de vida este recibe un bonus de daño máximo

    [SerializeField] private float healthPercentageMax = 0.2f;
    [SerializeField] private float maxBonusDamage = 2f;
    private AttributeValue attHist = new AttributeValue();
    private AttributeController attribute;
    private Health health;


    private void Awake()
    {
        health = gameObject.GetComponentPlugged<Health>();
        attribute = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void OnEnable()
    {
        health.OnChangedEvent += SetBonus;
    }

    private void OnDisable()
    {
        health.OnChangedEvent -= SetBonus;
    }

    private void SetBonus(float variance)
    {
        // With the 0.2 threshold, health 0.6 gives 1 - (0.4 / 0.8) = 0.5, so the bonus is 1.
        // Health at or below 0.2 gives the full 2, and full health gives 0.
        var percentage = 1f - Mathf.Clamp((health.GetPercentage() - healthPercentageMax) / (1f - healthPercentageMax), 0,
            1f
        );

        var bonusValue = maxBonusDamage * percentage;

        attribute.RemoveAttributeValue("dmg", attHist);

        attHist = new AttributeValue(0f, bonusValue);
        attribute.AddAttributeValue("dmg", attHist);
    }
}
