/*
 * When a scene starts, spawns the prefab matching the interaction recorded in MapGlobalInfo at the
 * world origin, then clears that record to Noone so a later scene start does not spawn it again.
 */
using UnityEngine;

public class InteractionManager : MonoBehaviour
{
    [SerializeField] private GameObject bardInteraction;
    [SerializeField] private GameObject treasureInteraction;

    private void Start() {
        // Any other value spawns nothing.
        switch(MapGlobalInfo.nodeInteraction) {
            case Interaction.Default: {
                Instantiate(bardInteraction, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            }
            case Interaction.Treasure: {
                Instantiate(treasureInteraction, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            }
        }
        
        MapGlobalInfo.nodeInteraction = Interaction.Noone;
    }
}
