using Synergies;
using UnityEngine;
using UnityEngine.Serialization;

namespace Heroes {
    [CreateAssetMenu(fileName = "New Hero", menuName = "King/Hero")] //Hero assets creation menu entry
    public class Hero : ScriptableObject {
        public string Name; //hero name

        /// <summary>
        /// FormerlySerializedAs keeps values already stored under the old lowercase field names.
        /// </summary>
        [FormerlySerializedAs("flavorText")] [TextArea(2, 5)] public string FlavorText; //hero circumstantial flavors

        public Sprite Sprite; //hero sprite
        public Health HeroPrefab; //hero prefab linked to this hero, showed on the battlefield
        public SynergyData[] HeroSynergies; //hero synergy associated with this hero

        [FormerlySerializedAs("tooltipText")] [TextArea(5, 20)] public string TooltipText; //hero tooltip short description
        [FormerlySerializedAs("tooltipTextExtended")] [TextArea(5, 20)] public string TooltipTextExtended; //hero tooltip long description

        /// <summary>
        /// The default applies only to newly created assets; existing assets keep their serialized
        /// cost.
        /// </summary>
        public int Cost = 3; //hero cost in gold
    }
}
