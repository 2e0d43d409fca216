/*
 * Builds BoomerangTargeters bound to the BoomerangMove the SmartProjectile already holds, which is
 * read before base.Awake. Reversals therefore act on the instance steering the projectile. The
 * cast yields null if the movement is another type.
 */
using UnityEngine;

public class BoomerangTargeterInjector : ProjectileTargeterInjector {

    [SerializeField] BaseSkill failSkill;
    
    private BoomerangMove boomerangMove;

    protected override void Awake()
    {

        var sp = gameObject.GetComponentPlugged<SmartProjectile>();
        boomerangMove = sp.GetMovement() as BoomerangMove;

        base.Awake();

    }

    public override ProjectileTargeter GetTargeter()
    {
        return new BoomerangTargeter(boomerangMove, failSkill);
    }
}
