/*
 * One-charge reactive skill: while loaded, the first positive health change damages units in the
 * radius and applies the listed effects to them. Firing clears the loaded flag and removes the
 * "Bloodboil" marker buff. Reload then waits out the combined cooldown, and ReloadRearm restores
 * both.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Audio;

public class BloodboilSkill : MonoBehaviour
{
    [SerializeField]
    private float cooldown = 6f;
    [SerializeField]
    private float damage = 3;
    [SerializeField]
    private float radius = 1.5f;
    [SerializeField]
    private List<EffectBase> effects;
    [SerializeField]
    private GameObject fx;

    [SerializeField]
    private Sprite loadedIcon;

    [SerializeField]
    private AudioClip sfx;

    private readonly AttributeValue cooldownAttribute = new();
    private AttributeController attributeController;
    private BuffController buffController;
    private EntityController entity;
    private Health health;
    private bool loaded;

    private float timer;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        health = gameObject.GetComponentPlugged<Health>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }


    private void Start()
    {
        // Copies the serialized cooldown into the attribute that Reload combines with the owner's
        // cdr.
        cooldownAttribute.Flat = cooldown;
        ReloadRearm();
    }

    private void OnEnable()
    {
        // Awake on the same object runs before OnEnable, so health is already assigned here.
        health.OnChangedEvent += TakeDamage;
    }

    private void OnDisable()
    {
        health.OnChangedEvent -= TakeDamage;
    }

    public void SetUp(int tier)
    {
        // Only tier 2 changes the radius, but every call re-arms at once, even while a Reload is
        // still pending.
        if (tier == 2) radius = 2.5f;
        ReloadRearm();
    }

    private void TakeDamage(float amount)
    {
        if (!loaded || amount <= 0) return;
        // If nothing is in range, the charge is kept for the next hit.
        if (!Activate()) return;
        loaded = false;
        buffController.RemoveBuff("Bloodboil");
        StartCoroutine(Reload());
    }

    private IEnumerator Reload()
    {
        // The wait combines the owner's cdr attribute with this skill's own cooldown attribute.
        var time = (attributeController.GetAttribute("cdr") + cooldownAttribute).Value;
        yield return new WaitForSeconds(time);
        ReloadRearm();
    }

    private void ReloadRearm()
    {
        loaded = true;
        buffController.ReceiveBuff(new EmptyBuff("Bloodboil", loadedIcon, -1f), entity);
    }

    private bool Activate()
    {
        // When the query finds no units, this returns false with no damage, fx or sound.
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, radius, out var result, entity.Team, false, false)) return false;
        foreach (var unit in result)
        {
            unit.GetComponent<Health>()?.TakeDamage(new DamagePayload(damage, entity));
            foreach (var effect in effects) effect.Activate(unit, entity, gameObject);
        }

        if (fx)
            Instantiate(fx, transform.position, Quaternion.identity);

        if (sfx)
            SoundManager.Play(sfx, AudioVolumes.EffectVolume);

        return true;
    }
}
