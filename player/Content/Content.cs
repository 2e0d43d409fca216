// The content set of this start, made in code: the assets (prefabs and ScriptableObjects) that the editor's
// asset files would hold. Made anew at every boot; art is a blank placeholder.
using System.Collections.Generic;

namespace Player
{
    internal static partial class Content
    {
        // Hero prefabs (HeroDataRework on their root) and the King's.
        internal static List<HeroDataRework> Heroes = new List<HeroDataRework>();

        // The King's HeroDataRework (also in Heroes): PartyData's king, not one of the shop's heroes.
        internal static HeroDataRework King;

        // Item prefabs (ItemData on their root).
        internal static List<ItemData> Items = new List<ItemData>();

        // The Cooker's dishes: the item index (in Items) cooked from each synergy's tokens, in Synergies' order.
        internal static List<int> Foods = new List<int>();

        // Synergy prefabs (SynergyData with its SynergyBonusBase).
        internal static List<SynergyData> Synergies = new List<SynergyData>();

        // Enemy prefabs by their wave-file keys.
        internal static List<EnemyKeyPair> Enemies = new List<EnemyKeyPair>();

        internal static void Load()
        {
            Heroes = new List<HeroDataRework>();
            Items = new List<ItemData>();
            Synergies = new List<SynergyData>();
            Enemies = new List<EnemyKeyPair>();
            LoadSynergies();
            LoadUnits();
            LoadBosses();
            LoadItems();
        }
    }
}
