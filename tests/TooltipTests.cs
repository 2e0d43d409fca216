// Tooltips (TooltipManager from every hover handler, its columns and cells, TooltipTextFormatting) and the
// tutorial hints (TutorialMaw, TutorialInput) and the items' speech balloon, played through the start.
using System.Linq;
using Newtonsoft.Json.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

using static Tests.Game;

namespace Tests
{
    public class TooltipTests
    {
        private const string Tooltip = "CoreManagers/TooltipManager/TooltipCanvas/Move/List";

        /// <summary>
        /// Carriage returns are stripped so the expected strings, written with "\n" only, match on
        /// every platform.
        /// </summary>
        private static string Shown(string path) => Commands.Show(Commands.Find(path)).Replace("\r", "");

        /// <summary>
        /// Find may throw for a path that isn't there, so a throw counts as inactive just like a
        /// null result.
        /// </summary>
        private static bool Active(string path)
        {
            try
            {
                return Commands.Find(path) != null;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        // A new run in the Forest up to its first shop, a hero bought (a knight), then the shop after a fight (the map and
        // the fight stand in: the run reaches the layer, the fight pays its gold).
        private static void ToShop(int gold, int layer = 1, string first = "knight")
        {
            Game.Fresh();
            Program.Boot();
            Frames.Run(120);
            Run("click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 1");
            // The hero is instantiated under ShopData so the shop gets its own copy rather than
            // the asset HeroDataManager returns.
            HeroDataRework hero = Object.Instantiate(HeroDataManager.Instance.GetHeroByID(first), ShopData.Instance.transform);
            Commands.Find("Canvas/Shop/Heroes/ShopHero(Clone)[0]").GetComponent<ShopHero>().SetHero(hero);
            Run("drag Canvas/Shop/Heroes/ShopHero(Clone)[0] Canvas/Party/PartyHero[0]");
            NextShop(gold, layer);
        }

        private static void NextShop(int gold, int layer)
        {
            // Setting actualLayer is what places the run at a given node, which is what the Maw
            // hint checks.
            MapGlobalInfo.LoadSavableData(new JObject { ["actualLayer"] = layer });
            ShopData.Instance.ChangeGold(gold);
            LevelLoader.Instance.GoToScene("Shop Rework");
            Frames.Run(90);
            // This fails early if 90 frames were not enough for the scene load, instead of failing
            // later on a missing path.
            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
        }

        private static void Buy(int cell, string id, string slot)
        {
            HeroDataRework hero = Object.Instantiate(HeroDataManager.Instance.GetHeroByID(id), ShopData.Instance.transform);
            Commands.Find($"Canvas/Shop/Heroes/ShopHero[{cell}]").GetComponent<ShopHero>().SetHero(hero);
            Run($"drag Canvas/Shop/Heroes/ShopHero[{cell}] {slot}");
        }

        // Hovering a hero for sale, an item for sale and one of the party's synergies shows its tooltip: the hero's name,
        // synergies and skill at its level; the item's name in its rarity's colour, its text and stats; the synergy's tier
        // and what it does. Holding Shift shows the longer text; leaving the object hides the tooltip.
        [Fact]
        public void HoveringAHeroAnItemAndASynergyShowsItsTooltip()
        {
            ToShop(10);
            Run("hover Canvas/Shop/Heroes/ShopHero[0]");
            HeroDataRework hero = Commands.Find("Canvas/Shop/Heroes/ShopHero[0]").GetComponent<ShopHero>().HeroDataL;
            string shown = Shown(Tooltip);
            Assert.Contains($"TooltipHero(Clone)\n      Title \"{hero.Name}\"", shown);
            Assert.Contains("Synergy \"Level 1\\n<color=", shown);
            Assert.Contains("Small \"Hold Shift for more info\"", shown);

            Run("hover Canvas/Shop/Items/ShopItem[0]");
            ItemData item = Commands.Find("Canvas/Shop/Items/ShopItem[0]").GetComponent<ShopItem>().ItemDataL;
            shown = Shown(Tooltip);
            Assert.Contains($"TooltipItem(Clone)\n      Title \"<color=#{ColorUtility.ToHtmlStringRGB(ColorManager.Instance.GetKeyColor(item.Rarity))}>", shown);
            Assert.Contains(Lean.Localization.LeanLocalization.GetTranslationText("itemTitle_" + item.Name), shown);

            Run("hover Canvas/Synergies/List/Synergy(Clone)[0]");
            shown = Shown(Tooltip);
            Assert.Contains("Title \"<color=#4C99FF>Protagonist</color>\"", shown);
            Assert.Contains("Synergy \"(Tier locked <sprite=10>)\\n(+1 hero for the next tier)\"", shown);
            Assert.Contains("Description \"Attacks faster for each foe close by", shown);
            Run("hold LeftShift");
            shown = Shown(Tooltip);
            Assert.Contains("Description \"With 2 / 3 Protagonist heroes: attacks faster", shown);
            Assert.Contains("Small \"Every story needs one.\"", shown);
            Run("release LeftShift", "hover");
            // With Shift released and nothing hovered, the tooltip list must be left with no
            // children at all.
            Assert.Equal("List\n", Shown(Tooltip));
            Assert.Empty(Engine.Exceptions);
        }

        // TooltipTextFormatting colours a hero's text by its level: of "(3/4/5)" the value of its level is
        // highlighted and the others faded, so a knight levelled to 2 shows its 4; a "Label:" line takes the info colour.
        // An attribute scaling ({stat-percent/percent}) adds the stat, scaled for the level, and shows its share and icon.
        [Fact]
        public void TheTooltipTextIsColouredByLevelAndScaledByStats()
        {
            ToShop(10);
            // The 5 XP bring the knight to level 2, so its description highlights the middle value
            // of (3/4/5).
            Run("menu CoreManagers/PartyData/Heroes/KnightData(Clone) \"Add 5 XP\"", "hover Canvas/Party/PartyHero[0]");
            Assert.Contains("Description \"Strikes for (<color=#999999>3</color>/<color=#FFD600>4</color>/<color=#999999>5</color>) damage.", Shown(Tooltip));

            TooltipTextFormatting formatter = TooltipManager.Instance.formatter;
            // The colour (1, 0.84, 0) renders as FFD600, since 0.84 × 255 = 214.2 rounds to D6;
            // the "Cooldown:" label takes the info colour 80CCFF.
            Assert.Equal("<color=#80CCFF>Cooldown:</color> <color=#FFD600>8</color>",
                formatter.ColorizeByTier("Cooldown: 8", 1, new Color(1f, 0.84f, 0f)));
            AttributeController stats = new GameObject("Stats").AddComponent<AttributeController>();
            stats.AddAttributeValue("ap", new AttributeValue(4));
            stats.level = 1;
            // With 4 ap at 100% (the level-1 share, as stats.level = 1 picks the second entry)
            // every value gains 4, so 10/12 shows as 14/16.
            Assert.Equal("Deals (<color=#999999>14</color>/<color=#8066FF>16</color>) <color=#8066FF>(+</color><color=#999999>50</color>"
                + "<color=#8066FF>/</color><color=#8066FF>100</color><color=#8066FF>%</color><sprite=25><color=#8066FF>)</color> damage.",
                formatter.ParseAttributeValue("Deals (10/12){ap-50/100} damage.", stats));
            Assert.Empty(Engine.Exceptions);
        }

        // A mythic deity's tooltip is made of presets (TooltipManager.GenerateColumnSetUp): one column with the
        // deity's basic cell and a cell for its skill, each filled from its phrases.
        [Fact]
        public void ADeitysTooltipIsAColumnOfItsPresetCells()
        {
            ToShop(20, 1, "mage");
            Buy(0, "mage", "Canvas/Party/PartyHero[1]");
            Run("hover Canvas/ShrineOverlay/Panel/Deity[1]");
            Assert.Equal("List\n  TooltipColumn(Clone)\n    TooltipBasic(Clone)\n      Title \"The Storm\"\n      Synergy \"Mythic deity\"\n"
                + "      Description \"Strikes your foes.\"\n      Small \"Loud and quick.\"\n    TooltipSkill(Clone)\n      Title \"Thunder\"\n"
                + "      Synergy \"Every 6s\"\n      Description \"Strikes every foe for <color=#FFFFFF>3</color> damage.\"\n", Shown(Tooltip));
            Assert.Empty(Engine.Exceptions);
        }

        // The selling hint by the Maw shows from node 3 while no hero has levelled: not before, it fades once
        // something is fed to the Maw, and once a hero has levelled it no longer shows.
        [Fact]
        public void TheSellingHintShowsFromNodeThreeUntilAHeroHasLevelled()
        {
            ToShop(20, 2);
            Assert.DoesNotContain("MawTutorial", Shown("Canvas/Maw"));
            // Gold is 0 here because this shop only needs to reach node 3, not to buy anything.
            NextShop(0, 3);
            Assert.Contains("MawTutorial [speechBalloon]\n    Text \"Feed heroes to the Maw: their tokens level up your party!\"", Shown("Canvas/Maw"));

            // Dragging onto Canvas/Maw feeds the hero to the Maw; the 2 seconds let the hint fade
            // out.
            Buy(0, "berserker", "Canvas/Maw");
            Run("wait 2");
            Assert.DoesNotContain("MawTutorial", Shown("Canvas/Maw"));
            // The hint comes back at the next node because no hero has levelled yet.
            NextShop(0, 4);
            Assert.Contains("MawTutorial", Shown("Canvas/Maw"));

            // Levelling the knight is what stops the hint from showing at node 5.
            Run("menu CoreManagers/PartyData/Heroes/KnightData(Clone) \"Add 5 XP\"");
            NextShop(0, 5);
            Assert.DoesNotContain("MawTutorial", Shown("Canvas/Maw"));
            Assert.Empty(Engine.Exceptions);
        }

        // The movement hint shows in the run's first fight (map layer 0) until the King first moves, then fades
        // away; a later fight (layer 1 on) doesn't show it.
        [Fact]
        public void TheMovementHintShowsUntilTheKingFirstMovesAndNotInLaterFights()
        {
            Game.Fresh();
            Program.Boot();
            Frames.Run(120);
            Commands.Find("Canvas/MainMenu").GetComponent<ContinueGame>().NewGame();
            ZonesManager.Instance.SetCurrentZone(Content.Zone(ZoneId.Forest));
            Fight();
            Assert.Contains("TutorialInput (0.0, 0.0) [tutorialMove]", Shown("Combat"));
            Run("wait 1");
            // After a second the hint is fully visible, before any key is pressed.
            Assert.Equal(1f, Commands.Find("Combat/TutorialInput").GetComponent<SpriteRenderer>().color.a);
            // Half opacity is the threshold, so the check passes even if the fade has not quite
            // reached zero.
            Run("hold W", "wait 0.2", "release W", "wait 3");
            Assert.True(Commands.Find("Combat/TutorialInput").GetComponent<SpriteRenderer>().color.a < 0.5f);

            // Layer 1 makes the next fight a later one, which must not show the hint.
            MapGlobalInfo.LoadSavableData(new JObject { ["actualLayer"] = 1 });
            Fight();
            Assert.DoesNotContain("TutorialInput", Shown("Combat"));
            Assert.Empty(Engine.Exceptions);
        }

        private static void Fight()
        {
            CombatManager.Instance.LoadSpawn(CombatDifficulties.Normal1);
            LevelLoader.Instance.GoToScene(CombatManager.Instance.CombatNameZone);
            // The scene assertion below catches a load that needs more than 12 frames.
            Frames.Run(12);
            Assert.Equal("Combat", SceneManager.GetActiveScene().name);
        }

        // A run that starts with items (the Forest beaten, here by the UnlockAll cheat) opens its first shop with
        // the items' speech balloon; each click shows its next line and the last one closes it. A first run has none.
        [Fact]
        public void TheItemsSpeechBalloonTellsItsLinesOneAClickWhenTheRunStartsWithItems()
        {
            Game.Fresh();
            Program.Boot();
            Frames.Run(120);
            Run("click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 1");
            Assert.False(Active("ItemsSpeech"));
            // The run is left through the options menu so that a new run can be started after the
            // cheat.
            Run("key Escape", "click CoreManagers/Options/Buttons/Menu", "wait 1");

            Run("menu CoreManagers/Cheats UnlockAll");
            Run("click Canvas/MainMenu/NewRun", "wait 0.5", "click Canvas/World/Zones/Forest", "click Canvas/World/Play", "wait 1");
            const string balloon = "ItemsSpeech/Panel/Balloon";
            Assert.Equal("These are your starting items.", Text(balloon + "/Text"));
            Run($"click {balloon}");
            Assert.Equal("Drag one onto a hero to equip it.", Text(balloon + "/Text"));
            Run($"click {balloon}");
            Assert.Equal("The bag keeps the rest for later.", Text(balloon + "/Text"));
            // The short wait lets the balloon close before its absence is checked.
            Run($"click {balloon}", "wait 0.1");
            Assert.False(Active("ItemsSpeech"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
