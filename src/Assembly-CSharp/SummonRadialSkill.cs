/*
 * Summons in a ring: it spreads up to SummonCap points evenly over angleTotal degrees around this
 * object, at SummonRadius. It can mirror the pattern to match the side the graphics face. It also
 * shows an icon buff while the skill is off its inner cooldown. The icon is removed when summoning
 * starts and comes back after the inner cooldown that starts when a summon dies at full cap.
 */
using System.Collections;
using UnityEngine;

public class SummonRadialSkill : SummonSkill
{
    [SerializeField]
    private Vector3 startingLocation = Vector3.up;
    [SerializeField]
    private bool randomStartingRotation = true;

    [SerializeField]
    private bool lookAtLocation;
    [SerializeField]
    private bool lookAtInvert;
    [SerializeField]
    private float angleTotal = 360;
    [SerializeField] 
    private Sprite cdSprite;

    private EmptyBuff cdBuffRef;
    private BuffController buffController;

    protected override void Awake()
    {
        base.Awake();
        // Fetched after base.Awake so the base references exist first.
        buffController = gameObject.GetComponentPlugged<BuffController>();

    }

    protected override void Start()
    {
        base.Start();
        // The icon is shown from the start, since no summons are out yet.
        buffController.ReceiveBuff(new EmptyBuff("SummonRadialCooldown", cdSprite), entity);
        // The base class raises this when a summon dies at full cap and passes the inner cooldown
        // length. The icon comes back only after that wait.
        OnSummonDieFirst += duration => StartCoroutine(CdIcon(duration));
    }

    private IEnumerator CdIcon(float duration)
    {
        yield return new WaitForSeconds(duration);
        buffController.ReceiveBuff(new EmptyBuff("SummonRadialCooldown", cdSprite), entity);
    }

    protected override void SummonBehaviour()
    {
        bool flipSummoning;

        if (lookAtLocation)
        {
            // The starting side disagrees with the look direction when startingLocation.x is
            // positive but the graphics face negative, or the reverse.
            var positiveLooking = startingLocation.x > 0 && graphicsContainer.GetLookingSide() < 0;
            var negativeLooking = startingLocation.x < 0 && graphicsContainer.GetLookingSide() > 0;
            // Flip is on when lookAtInvert equals that disagreement. So with lookAtInvert false, a
            // start at x = 1 facing side 1 is mirrored, while facing side -1 is not.
            flipSummoning = lookAtInvert == (positiveLooking || negativeLooking);
        }
        else
        {
            flipSummoning = false;
        }

        // The step between summons. For example, 360 degrees with a cap of 4 gives 90 degree
        // steps; a negative step turns the ring the other way.
        var angle = angleTotal / SummonCap;

        if (flipSummoning)
        {
            angle *= -1;
        }
        
        var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        
        var origin = transform.position;

        // A random start rotates up by a fraction of one step, so the ring's phase varies while
        // the spacing stays even.
        var newVector = randomStartingRotation ?  Quaternion.AngleAxis(angle * Random.value, Vector3.forward) * Vector3.up : startingLocation;
        
        if (flipSummoning)
        {
            newVector.x *= -1;
        }

        // Only open slots are filled. With a cap of 4 and 1 summon alive, three points are used
        // before SummonActive reaches 4 and ends the loop.
        for (var i = 0; i < SummonCap && SummonActive < SummonCap; i++)
        {
            Ray2D ray = new Ray2D(origin, newVector);

            // Ray2D normalizes its direction, so each point lies SummonRadius from the origin
            // before it is clamped to the screen.
            var point = CombatSpawner.Instance.ClampToScreen(ray.GetPoint(SummonRadius));
            
            newVector = rotation * newVector;
            
            StartCoroutine(SummonDelay(point));

            SummonActive++;
        }
        
        // Removing the icon marks the skill as used until the inner cooldown puts it back.
        buffController.RemoveBuff("SummonRadialCooldown");
    }
}
