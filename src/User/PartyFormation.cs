/*
 * Holds the transforms that mark the slots of a party formation.
 */
using UnityEngine;

public class PartyFormation : MonoBehaviour {
    public Transform[] Formation;
}
