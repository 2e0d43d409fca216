/*
 * Moves a boomerang projectile. Move launches it at full speed toward the target and arms a
 * maxDuration timer, and Reverse turns it back either at once (hard) or after a reverseDelay
 * slowdown (soft). ReverseAct sends it back along the launch line, bent by up to 30 degrees toward
 * boomerangOwner, at speed times speedReturnFactor. It then fires OnReverse so the targeter can
 * react. Coroutines run on the projectile's MonoBehaviour because this object is created with new,
 * so they stop with that object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoomerangMove : ProjectileMove
{
    public float speed = 6f;
    public float speedReturnFactor = 0.5f;
    public float maxDuration;
    public float reverseDelay = 0.3f;
    
    public EntityController boomerangOwner;

    public Action OnReverse;
    
    Rigidbody2D rb;
    
    Vector3 reverseDir;

    bool reversing = false;
    bool spedUp = false;
    MonoBehaviour projectileMonoRef;
    Coroutine autoReturnary;
    
    public override void Move(Vector3 target, IProjectileEntity projectile)
    {

        var projectileTransform = ((Component)projectile).transform;
        // Example: from (0,0) toward (3,4), velocity becomes (0.6,0.8) times 6, which is
        // (3.6,4.8), and reverseDir is (-3,-4).
        var finalVector = (target - projectileTransform.position);
        reverseDir = (projectileTransform.position - target);
        
        projectileTransform.right = finalVector; 

        projectile.RigidBody.velocity = finalVector.normalized * speed;
        rb = projectile.RigidBody;

        projectileMonoRef = (MonoBehaviour) projectile;
        autoReturnary = projectileMonoRef.StartCoroutine(AutoReverseTimer());

    }

    /// <summary>
    /// Velocity is set only in Move, ReverseAct and the delay timer, and physics carries the
    /// projectile between them.
    /// </summary>
    public override void MoveUpdate()
    {

    }

    /// <summary>
    /// A hard call re-aims immediately even if a reversal already began. A soft call after the
    /// first reversal does nothing.
    /// </summary>
    public void Reverse( bool hard = false) {

        if(hard) {
            ReverseAct();
            reversing = true;
        }

        if(reversing) return;

        if(autoReturnary is not null)
            projectileMonoRef.StopCoroutine(autoReturnary);
        
        projectileMonoRef.StartCoroutine(DelayReverseTimer());
        reversing = true;
    }

    private void ReverseAct() {

        

        var defReverseDir = reverseDir;

        if(boomerangOwner) {

            var pos1 = rb.transform.position;
            var pos2 = boomerangOwner.transform.position;

            // rayPoint lies one unit along reverseDir, so ang2 is reverseDir's angle and ang1 is
            // the angle to the owner, both brought into the range (-180, 180].
            var rayPoint = new Ray2D(pos1, reverseDir.normalized).GetPoint(1f);

            var ang1 = Mathf.Atan2(pos2.y - pos1.y, pos2.x - pos1.x) * Mathf.Rad2Deg;
            ang1 = (ang1 + 360f) % 360;
            ang1 = ang1 > 180 ? ang1 - 360 : ang1;
            var ang2 = Mathf.Atan2(rayPoint.y - pos1.y, rayPoint.x - pos1.x) * Mathf.Rad2Deg;
            ang2 = (ang2 + 360f) % 360;
            ang2 = ang2 > 180 ? ang2 -360 : ang2;

            // Example: ang2 of 180 with the owner at 160 gives -20, which scales to -30 and stays
            // inside plus or minus 30, so the return heading becomes 150 degrees. An owner at 90
            // gives -135, which clamps to -30.
            var diffAng = ang1 - ang2;
            diffAng = diffAng > 180 ? diffAng - 360 : diffAng;
            diffAng = diffAng < -180 ? diffAng + 360 : diffAng;  
            
            diffAng = diffAng * 1.5f;
            diffAng = Mathf.Clamp(diffAng, -30f, 30f);

            defReverseDir = Quaternion.AngleAxis(diffAng, Vector3.forward) * reverseDir;

        }

        rb.transform.right = defReverseDir;
        // With the defaults of 6 and 0.5, the return speed is 3.
        rb.velocity = defReverseDir.normalized * speed * speedReturnFactor;
        
        OnReverse?.Invoke();
    }

    IEnumerator AutoReverseTimer() {

        yield return new WaitForSeconds(maxDuration);
        Reverse(true);

    }

    IEnumerator DelayReverseTimer() {
        
        // A soft reverse first slows to the return speed along the current heading, then turns
        // after reverseDelay (0.3 s by default).
        rb.velocity = (rb.transform.right.normalized * speed * speedReturnFactor);

        yield return new WaitForSeconds(reverseDelay);

        ReverseAct();
       
    }

    private float ModularClamp(float val, float min, float max){
        while(val > 360)
            val -= 360;
        while(val < -360)
            val += 360;
        return Mathf.Clamp(val, min, max);
    }

}
