/*
 * Spawns a copy of a particle prefab at the activator's position and sets its start color. The
 * color is the target's main graphics color, or the base color when the force flag is set or there
 * is no target. Attribute loading does nothing here.
 */
using UnityEngine;

public class HitParticlesEffect : EffectBase
{
    [SerializeField] private ParticleSystem hitParticles;
    [SerializeField] private Color baseColor = Color.white;
    [SerializeField] private bool focerBaseColor;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // A null parent leaves the spawned particles unattached to the activator.
        ParticleSystem particles = Instantiate(hitParticles, activator.transform.position, Quaternion.identity, null);
        Color particleColor = baseColor;
        if (!focerBaseColor && target)
        {
            particleColor = target.gameObject.GetComponentPlugged<GraphicsContainer>().MainColor;
        }
        ParticleSystem.MainModule particlesMain = particles.main;
        particlesMain.startColor = particleColor;
        particles.gameObject.SetActive(true);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
