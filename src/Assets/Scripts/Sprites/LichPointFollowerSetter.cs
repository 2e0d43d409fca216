/*
 * Holds Inspector references to a lich's Health, EntityController and PointFollowerMovement so
 * spawning code can reach them directly after instantiating it.
 */
using UnityEngine;

public class LichPointFollowerSetter : MonoBehaviour
{
    public Health LichHealth;
    public EntityController Entity;
    public PointFollowerMovement Movement;
}
