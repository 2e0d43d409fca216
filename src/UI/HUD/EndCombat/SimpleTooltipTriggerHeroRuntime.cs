using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The tooltip of the party hero at a slot, with the attributes the hero has right now: those of its entity when
/// it is in combat, else those of its hero data.
/// </summary>
public class SimpleTooltipTriggerHeroRuntime : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private int index;

    public AttributeController GetAttributeController
    {
        get
        {
            if (PartyController.Instance)
            {
                foreach ((int position, HeroDataRework _, EntityController entity) in PartyController.Instance.PartyPairingList)
                {
                    if (position == index && entity)
                        return entity.GetComponent<AttributeController>();
                }
            }
            HeroDataRework heroData = PartyData.Instance.HeroesRework[index];
            return heroData ? heroData.GetComponent<AttributeController>() : null;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        HeroDataRework heroData = PartyData.Instance.HeroesRework[index];
        if (heroData)
            TooltipManager.Instance?.SetHeroRework(heroData, GetAttributeController);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance?.End();
    }
}
