/*
 * Holds a hero's data and a shadow entity for other components.
 */
using UnityEngine;

public class HeroDataRef : MonoBehaviour {
    public HeroDataRework HeroData;
    public bool CanSaveData;
    public EntityController ShadowHeroEntity;
}
