// The synergy prefabs: a SynergyData with its bonus (SynergyBonusAttribute or SynergyBonusSkill) on the same
// object, tiers by hero count. The first seven are the heroes' factions (their first synergy), the last two
// their classes (the second).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    internal static partial class Content
    {
        private static void LoadSynergies()
        {
            using (Engine.Deferred())
            {
                Synergies.Add(Attribute("Frenzy", new Color(0.9f, 0.3f, 0.2f), "cdr",
                    (2, new AttributeValue(0, 15), Extra("mSpeed", 0.3f)), (3, new AttributeValue(0, 30), Extra("mSpeed", 0.6f))));
                Synergies.Add(Attribute("Heavenly", new Color(1f, 0.9f, 0.5f), "heal",
                    (2, new AttributeValue(1), Extra("armor", 1)), (3, new AttributeValue(3), Extra("armor", 2))));
                Synergies.Add(Skill("Protagonist", new Color(0.3f, 0.6f, 1f), (2, Protagonist(3f, 5)), (3, Protagonist(4.5f, 10))));
                Synergies.Add(Attribute("Woodlander", new Color(0.3f, 0.7f, 0.3f), "armor",
                    (2, new AttributeValue(2), Extra("hp", 10)), (3, new AttributeValue(4), Extra("hp", 20))));
                Synergies.Add(Attribute("Cold", new Color(0.5f, 0.8f, 1f), "frostbiteStun",
                    (2, new AttributeValue(0.5f), Extra("ap", 1)), (3, new AttributeValue(1f), Extra("ap", 3))));
                Synergies.Add(Attribute("Deep", new Color(0.1f, 0.3f, 0.6f), "hp",
                    (2, new AttributeValue(15), Extra("heal", 1)), (3, new AttributeValue(30), Extra("heal", 2))));
                Synergies.Add(Attribute("Mythic", new Color(0.7f, 0.4f, 0.9f), "ap",
                    (2, new AttributeValue(3), null), (4, new AttributeValue(6), null)));
                Synergies.Add(Attribute("Tough", new Color(0.6f, 0.5f, 0.4f), "armor",
                    (2, new AttributeValue(1), null), (4, new AttributeValue(3), Extra("hp", 15))));
                Synergies.Add(Attribute("Rusher", new Color(1f, 0.6f, 0.1f), "dmg",
                    (2, new AttributeValue(1), null), (4, new AttributeValue(2), Extra("cdr", 0, 15))));
            }
        }

        private static SynergyData Synergy(string name) => Synergies.First(s => s.Name == name);

        private static AttributeBonusInfoAux Extra(string attribute, float flat, float mult = 0)
            => new AttributeBonusInfoAux { AttributeType = attribute, Value = new AttributeValue(flat, mult) };

        private static SynergyData Data(string name, Color color)
        {
            var go = Engine.MakeAsset(new GameObject(name));
            return go.AddComponent<SynergyData>().Set("Name", name).Set("Color", color).Set("Sprite", Art("synergy" + name));
        }

        // Tiers of an attribute bonus: from its threshold on, a hero gets the bonus (and the extras) of the highest tier reached.
        private static SynergyData Attribute(string name, Color color, string attribute,
            params (int threshold, AttributeValue bonus, AttributeBonusInfoAux extra)[] tiers)
        {
            SynergyData data = Data(name, color);
            data.gameObject.AddComponent<SynergyBonusAttribute>().Set("attributeConstant", attribute).Set("BonusInfos", tiers
                .Select(t => new AttributeBonusInfo
                {
                    Threshold = t.threshold, Bonus = t.bonus,
                    ExtraBonuses = t.extra == null ? new List<AttributeBonusInfoAux>() : new List<AttributeBonusInfoAux> { t.extra },
                }).ToList());
            return data;
        }

        // Tiers of a skill bonus: the skill prefab of the highest tier reached is made on each hero.
        private static SynergyData Skill(string name, Color color, params (int threshold, GameObject skill)[] tiers)
        {
            SynergyData data = Data(name, color);
            data.gameObject.AddComponent<SynergyBonusSkill>().Set("createOnTargets", true)
                .Set("BonusInfos", tiers.Select(t => new SkillBonusInfo { Threshold = t.threshold, Skill = t.skill }).ToList());
            return data;
        }

        // Faster attacks for each foe near the hero.
        private static GameObject Protagonist(float radius, int stackCap)
        {
            var go = Engine.MakeAsset(new GameObject("ProtagonistBonus"));
            go.AddComponent<ProtagonistBonus>().Set("buffIcon", Art("buffProtagonist")).Set("radius", radius)
                .Set("attkSpeedPerTarget", 5f).Set("stackcap", stackCap);
            return go;
        }
    }
}
