/*
 * Activation only logs the Factor value and the names of the target's root object and, when one is
 * given, the owner's root object, then reports success. Stacking and deactivation do nothing.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

// DEPRECATED DEPRECATED DEPRECATED DEPRECATED DEPRECATED DEPRECATED DEPRECATED DEPRECATED
public class MassIncreaseBuff : BuffBase
{
    public float Duration = -1f;
    public float Factor = 5;

    public MassIncreaseBuff()
    {
        this.Id = "MassIncrease";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        Debug.Log("DEPRECATED MASS INCREASER - Factor: " + Factor);
        // The owner can be missing, so its name is logged only when it exists; the target's
        // controller is assumed present.
        if (owner)
        {
            Debug.Log("Owner: " + owner.transform.root.gameObject.name);
        }
        Debug.Log("Target: " + buffController.transform.root.gameObject.name);

        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
    }

    public override void Deactivate()
    {
    }
}
