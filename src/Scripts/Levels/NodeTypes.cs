/*
 * Map node kinds that PrepareRoomData switches on to pick a scene.
 */
namespace BRAVETOR.Levels
{
    public enum NodeTypes
    {
        Combat,
        Elite,
        Shop,
        Boss,
        Mystery,
        Treasure,
        EventNode
    }
}
