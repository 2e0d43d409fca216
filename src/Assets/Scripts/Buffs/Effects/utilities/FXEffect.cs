/*
 * Plays a visual prefab and up to two sound clips for an effect, and can make the owner play its
 * attack animation. The spawn point is the target when createOnTarget is set, otherwise the
 * activator when createOnActivator is set, otherwise the owner. The prefab can be parented to that
 * point and rotated to face the other party.
 */
using System;
using Audio;
using UnityEngine;
using Random = System.Random;

public class FXEffect : EffectBase
{
    [Range(0,1)][SerializeField] private float sfxVolume = 1;
    [SerializeField] private bool attackAnim;
    [SerializeField] private bool aimAtTarget;
    [SerializeField] private bool attach;
    [SerializeField] private bool createOnTarget;
    [SerializeField] private bool createOnActivator;
    [SerializeField] private AudioClip sfx;
    [SerializeField] private AudioClip sfx2;
    [SerializeField] protected GameObject vfx;

    /// <summary>
    /// With no target or owner, this only does something when a sound is set and no visual prefab
    /// needs a spawn point.
    /// </summary>
    public void Activate() => Activate(null, null);

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target && createOnTarget)
            return;
        AttackAnim(target, owner);
        
        if (vfx)
        {
            var atk = createOnTarget ? target.transform : createOnActivator ? (activator ? activator.transform : null) : (owner ? owner.transform : null);

            // When no spawn point exists, the method returns here, so the sounds below are skipped
            // as well.
            if (!atk)
                return;

            var gameObject = Instantiate(vfx, atk.position, vfx.transform.rotation, attach ? atk : null);
            if (aimAtTarget)
            {
                // Aims from the spawn point toward the other party: the owner when spawned on the
                // target, otherwise the target.
                Transform transform1 = createOnTarget ? (owner ? owner.transform : null) : (target ? target.transform : null);
                if (transform1)
                    gameObject.transform.right = (transform1.position - atk.transform.position);
            }
            
            // The prefab is activated explicitly, so prefabs stored inactive still show.
            gameObject.SetActive(true);
        }

        if (sfx)
            SoundManager.Play(sfx, sfxVolume * AudioVolumes.EffectVolume);
        
        if (sfx2)
            SoundManager.Play(sfx2, sfxVolume * AudioVolumes.EffectVolume);
    }

    public override void LoadAttributes(AttributeController attributeController)
    { }

    /// <summary>
    /// Bounces the owner's weapon and turns the owner toward the target for 2 seconds. The turn is
    /// skipped when the owner targets itself.
    /// </summary>
    private void AttackAnim(EntityController target, EntityController owner)
    {
        if (!attackAnim || !owner)
            return;
        
        //if attackAnim is true, force reaction from the target animation
        GraphicsContainer graphicsContainer = owner.gameObject.GetComponentPlugged<GraphicsContainer>();
        if (!graphicsContainer)
            return;
        
        graphicsContainer.AttackAnimation();
        
        if(!target || target == owner)
            return;
        graphicsContainer.LookAt(target.transform, 2);
        
    }
}
