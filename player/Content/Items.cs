// The item prefabs: an ItemData filled from its data file (Resources/Items/Data/<id>.txt, read by the
// editor's "LoadItem" context menu as the prefab was made) and its image (Resources/Items/Image/<id>.png), plus the
// components some items carry: a combat skill, a sell or after-combat behaviour, the Smith's refine steps.
// The game numbers items by their place in ItemManager.itemList, so the list is in id order and the ids the
// code asks for by number are there: 96 (OnWukongPurchase), 101-105 (Frost boss rewards), 106 (Christmas coal),
// 118 (the elites' green book).
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    internal static partial class Content
    {
        private static void LoadItems()
        {
            using (Engine.Deferred())
            {
                TextAsset data;
                for (int i = 0; (data = Resources.Load<TextAsset>("Items/Data/" + i)) != null; i++) Items.Add(Item(data));

                Items[10].Skill = ItemSkill("Slingshot", s => Every(s, 4, 3, 1, Shoot(s, -1, 0.3f, 5, 0.3f, Damage(s, 1, 2, 3))));
                Items[11].Skill = ItemSkill("WoodenShield", s => Every(s, 4, 12, 1, OnSelf(s, Block(s, 1, 6))));
                Items[30].Skill = ItemSkill("FrostCharm", s => Every(s, 4, 6, 1, OnClosest(s, 2.5f, Frost(s, 35))));
                Items[31].Skill = ItemSkill("VenomVial", s => Every(s, 4, 5, 1, OnClosest(s, 3, Dot(s, "Venom", 2, 4))));
                Items[32].Skill = ItemSkill("HealingCharm", s => Every(s, 4, 5, 1, Heal(s, -1, 0.3f, 4, 4, true)));
                Items[54].Skill = ItemSkill("WarHorn", s => Every(s, 4, 10, 2,
                    OnSelf(s, Area(s, 4, TargetType.Ally, false, Stacking(s, "WarHorn", "dmg", new AttributeValue(1), 5, 6)))));
                Items[55].Skill = ItemSkill("ThornMail", s => Every(s, 4, 12, 1, OnSelf(s, Barkskin(s, 3, 8))));
                Items[56].Skill = ItemSkill("RageAxe", s => Every(s, 4, 3, 0,
                    OnClosest(s, 1.5f, Damage(s, 2, 3, 4), Self(s, Stacking(s, "AxeRage", "cdr", new AttributeValue(0, 5), 10, 6)))));
                Items[72].Skill = ItemSkill("BoneWhistle", s => Summon(s, 4, wolfPrefab, 1, 10));
                Items[73].Skill = ItemSkill("StarStaff", s => Every(s, 4, 8, 2, Shoot(s, -1, 0.3f, 6, 2, Damage(s, 6, 8, 10))));
                Items[100].Skill = ItemSkill("PiggyBank", s => s.AddComponent<ItemMetaPigbank>().Set("bonusGold", 2));

                Items[97].gameObject.AddComponent<ItemMetaLootbox>();
                Items[98].gameObject.AddComponent<ItemMetaGoldenReroll>().Set("sfx", Items[98].gameObject.AddComponent<FXEffect>());
                Items[99].gameObject.AddComponent<ItemMetaRerollOnSell>().Set("effect", Items[99].gameObject.AddComponent<FXEffect>());

                // The Cooker's dishes, one a synergy in Synergies' order.
                Foods = Enumerable.Range(109, Synergies.Count).ToList();
                foreach (int food in Foods) Items[food].IsBasicConsumable = true;
            }
        }

        private static ItemData Item(TextAsset data)
        {
            GameObject go = Engine.MakeAsset(new GameObject("Item"));
            ItemData item = go.AddComponent<ItemData>().Set("DataText", data);
            typeof(ItemData).GetMethod("LoadItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, null);
            go.name = item.Name;
            // A basic item is refined by the Smith: each refine adds its stats once more; its level is kept as "refine".
            if (item.IsBasic)
            {
                go.AddComponent<AttributeController>();
                go.AddComponent<RefineController>().upgradeValues = item.itemEffects
                    .Select(e => new ItemAux { Group = e.Group, Attribute = new AttributeKeyValue { Key = e.Attribute.Key, Value = new AttributeValue(e.Attribute.Value) } })
                    .ToList();
            }
            return item;
        }

        // The combat skill an item gives its hero: made under the hero in combat, it finds the hero's controllers.
        // A skill that can always fire waits on its own cooldown (CooldownLegoSkill), so the hero's attacks still run.
        private static GameObject ItemSkill(string name, System.Action<GameObject> build)
        {
            GameObject go = Engine.MakeAsset(new GameObject(name + "Skill"));
            go.AddComponent<ItemMeta>();
            build(go);
            return go;
        }
    }
}
