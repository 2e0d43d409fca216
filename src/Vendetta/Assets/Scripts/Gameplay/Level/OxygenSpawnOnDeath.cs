/*
 * When an entity dies, spawns a stationary bubble projectile at its position that expires after 8
 * seconds, launched on behalf of this object's own entity. Pets spawn nothing, and heroes get
 * their own effect list.
 */
using System.Collections.Generic;
using UnityEngine;

public class OxygenSpawnOnDeath : DeathTrigger
{
    [SerializeField] private DummyProjectile bubble;
    [SerializeField] private List<EffectBase> effects;
    [SerializeField] private List<EffectBase> effectsHero;

    private EntityController entityController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    public override void Activate(Health dyingHealth)
    {
        var stats = dyingHealth.GetComponent<EntityController>();
        if (stats.Tags.Contains("pet"))
            return;
        var pos = (Vector2)dyingHealth.transform.position;
        var proj = Instantiate(bubble, pos, Quaternion.identity);
        proj.gameObject.SetActive(true);
        proj.GetComponent<ProjectileExpirationTimer>().SetUp(8f);
        // Heroes use effectsHero and return here; every other non-pet entity falls through to
        // effects.
        if (stats.Tags.Contains("hero"))
        {
            proj.Launch(Vector3.zero, entityController, effectsHero, new NoMove(), null);
            return;
        }
        proj.Launch(Vector3.zero, entityController, effects, new NoMove(), null);
    }
}
