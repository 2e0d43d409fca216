// The first shop, the shop, the party, items and the bag, the shopkeepers and the mythic shrine, played
// through the player's commands on the "Shop Rework First" and "Shop Rework" scenes.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Player;
using Synergies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

using static Tests.Game;

namespace Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Party slot 0. The King sits in slot 4.
        /// </summary>
        private const string Front = "Canvas/Party/PartyHero[0]";

        /// <summary>
        /// No frames are run after the command.
        /// </summary>
        private static void Run(string line) => Assert.True(Commands.Execute(line));

        private static T Get<T>(string path) where T : Component => Commands.Find(path).GetComponent<T>();

        // Whether an object is on screen (active) at that path.
        private static bool Shown(string path)
        {
            try
            {
                // Find may throw or return null for a path it cannot reach, and either counts as
                // not shown.
                return Commands.Find(path) != null;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        private static ShopData Shop => ShopData.Instance;

        private static List<HeroDataRework> Party => PartyData.Instance.HeroesRework;

        /// <summary>
        /// 0 for a synergy with no tokens.
        /// </summary>
        private static int Tokens(string synergy) => Shop.Tokens.Where(t => t.Item1.Name == synergy).Sum(t => t.Item2);

        // A new run from the menu in the Forest, up to its first shop.
        private static void NewRun()
        {
            Game.Fresh();
            Program.Boot();
            Frames.Run(120);
            Run("click Canvas/MainMenu/NewRun");
            Frames.Run(30);
            Run("click Canvas/World/Zones/Forest");
            Run("click Canvas/World/Play");
            Frames.Run(60);
            Assert.Equal("Shop Rework First", SceneManager.GetActiveScene().name);
        }

        // Stands in for the map and a won fight (their own jobs): the run reaches the next layer, the fight pays its
        // gold, and CombatManager.LevelComplete's way back to the shop.
        private static void WinFight(int gold)
        {
            // Only actualLayer is given, one past the current layer.
            MapGlobalInfo.LoadSavableData(new JObject { ["actualLayer"] = MapGlobalInfo.actualLayer + 1 });
            Shop.ChangeGold(gold);
            LevelLoader.Instance.GoToScene("Shop Rework");
            Frames.Run(90);
            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
        }

        // A run in the shop after its first fight: a knight picked in the first shop, then the fight's gold.
        private static void ToShop(int gold, string firstHero = "knight")
        {
            NewRun();
            // A copy parented to the shop, so changes to it and its later Destroy leave
            // HeroDataManager's hero as it is.
            HeroDataRework pick = Object.Instantiate(HeroDataManager.Instance.GetHeroByID(firstHero), Shop.transform);
            // Sets the first cell to a known hero, so the run does not depend on the first shop's
            // roll.
            Get<ShopHero>("Canvas/Shop/Heroes/ShopHero(Clone)[0]").SetHero(pick);
            // The pick takes all 3 starting gold, so after the fight the gold is exactly the
            // fight's pay.
            Run($"drag Canvas/Shop/Heroes/ShopHero(Clone)[0] {Front}");
            WinFight(gold);
        }

        // Puts a hero for sale in a cell, as the shop's roll does (ShopSellerHeroes: a copy kept in ShopData).
        private static ShopHero Offer(int cell, string id)
        {
            ShopHero shopHero = Get<ShopHero>($"Canvas/Shop/Heroes/ShopHero[{cell}]");
            HeroDataRework hero = Object.Instantiate(HeroDataManager.Instance.GetHeroByID(id), Shop.transform);
            // Keeps ShopData's list in step with what the cell shows, so the lock and the save see
            // the offered hero.
            Replace(Shop.LockedHeroes, shopHero.HeroDataL, hero);
            shopHero.SetHero(hero);
            return shopHero;
        }

        // Puts an item for sale in a cell, as ShopSellerItems does.
        private static ShopItem OfferItem(int cell, string id, string path = null)
        {
            ShopItem shopItem = Get<ShopItem>(path ?? $"Canvas/Shop/Items/ShopItem[{cell}]");
            ItemData item = Object.Instantiate(ItemManager.Instance.GetItemByID(id), Shop.transform);
            Replace(Shop.LockedItems, shopItem.ItemDataL, item);
            shopItem.SetItem(item);
            return shopItem;
        }

        // The new stock takes the old one's place in ShopData's list (a sold cell's place is gone: it goes last).
        private static void Replace<T>(List<T> stock, T old, T offered) where T : Component
        {
            // A sold cell holds no stock (old is null), so the offer is appended.
            int index = old ? stock.IndexOf(old) : -1;
            if (index < 0) stock.Add(offered);
            else stock[index] = offered;
            // Unity's null check, so a missing or destroyed old stock is skipped.
            if (old) Object.Destroy(old.gameObject);
        }

        // The first shop offers three heroes; the one dragged onto a party slot joins the King for 3 gold, the
        // others lock, and Go is enabled (until then its hint asks for a hero).
        [Fact]
        public void TheFirstHeroDraggedToThePartyJoinsTheKingAndEnablesGo()
        {
            NewRun();
            Assert.Equal("3¢", Text("Canvas/Gold/Amount"));
            Assert.False(Get<Button>("Canvas/Go").interactable);
            Run("hover Canvas/Go");
            Assert.Contains("Title \"Pick a hero first\"", Commands.Show(Commands.Find("CoreManagers/TooltipManager")));
            ShopHero[] offered = Commands.Find("Canvas/Shop/Heroes").GetComponentsInChildren<ShopHero>();
            Assert.Equal(3, offered.Length);
            Assert.Equal(3, offered.Select(h => h.HeroDataL.ID).Distinct().Count());
            string picked = Get<ShopHero>("Canvas/Shop/Heroes/ShopHero(Clone)[1]").HeroDataL.ID;

            Run($"drag Canvas/Shop/Heroes/ShopHero(Clone)[1] {Front}");

            Assert.Equal(picked, Party[0].ID);
            Assert.Equal("king", Party[4].ID);
            // The first hero costs the whole 3 starting gold.
            Assert.Equal("0¢", Text("Canvas/Gold/Amount"));
            Assert.True(Get<Button>("Canvas/Go").interactable);
            // Every cell is emptied, the bought one as well as the locked ones.
            Assert.All(offered, h => Assert.Null(h.HeroDataL));
            Assert.Contains($"Art [{picked}]", Commands.Show(Commands.Find(Front)));
            Assert.Empty(Engine.Exceptions);
        }

        // In the shop after a fight: R rerolls (1 gold, then 1 more each time), E locks the stock, a hero is bought
        // by dragging it to the party and sold by dragging it to the Maw (its level in gold and in tokens of each of its
        // synergies), and Shift+right-click on an item buys it and feeds it to the Maw at once.
        [Fact]
        public void RerollLockBuyAndSellToTheMawChangeGoldTokensAndStock()
        {
            ToShop(10);
            Assert.Equal("10¢", Text("Canvas/Gold/Amount"));
            Assert.Equal("1¢", Text("Canvas/Shop/Reroll/Cost"));
            HeroDataRework before = Get<ShopHero>("Canvas/Shop/Heroes/ShopHero[0]").HeroDataL;

            // 10 goes to 9, and the next reroll costs 2.
            Run("key R");
            Assert.Equal("9¢", Text("Canvas/Gold/Amount"));
            Assert.Equal("2¢", Text("Canvas/Shop/Reroll/Cost"));
            Assert.NotSame(before, Get<ShopHero>("Canvas/Shop/Heroes/ShopHero[0]").HeroDataL);

            Run("key E");
            Assert.True(Shop.Locked);
            Assert.Contains("[locked]", Commands.Show(Commands.Find("Canvas/Shop/Lock")));
            Assert.Contains("Locked [lockMark]", Commands.Show(Commands.Find("Canvas/Shop/Heroes/ShopHero[1]")));

            Offer(0, "cleric");
            Run("drag Canvas/Shop/Heroes/ShopHero[0] Canvas/Party/PartyHero[1]");
            Assert.Equal("cleric", Party[1].ID);
            // The hero costs 3: 9 goes to 6.
            Assert.Equal("6¢", Text("Canvas/Gold/Amount"));
            Assert.Equal("Sold!", Text("Canvas/Shop/Heroes/ShopHero[0]/Cost"));

            Run("drag Canvas/Party/PartyHero[1] Canvas/Maw");
            Assert.Null(Party[1]);
            // A level 1 hero sells for 1 gold and 1 token of each of its synergies.
            Assert.Equal("7¢", Text("Canvas/Gold/Amount"));
            Assert.Equal(1, Tokens("Heavenly"));
            Assert.Equal(1, Tokens("Tough"));
            Assert.Equal(new[] { "1", "1" }, Commands.Find("Canvas/Tokens/List").GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text));

            OfferItem(0, "0");
            Run("hold LeftShift");
            Run("click Canvas/Shop/Items/ShopItem[0] right");
            Run("release LeftShift");
            Assert.Null(Get<ShopItem>("Canvas/Shop/Items/ShopItem[0]").ItemDataL);
            // Buying and feeding the item at once leaves gold 1 lower: 7 goes to 6.
            Assert.Equal("6¢", Text("Canvas/Gold/Amount"));
            Assert.Empty(Engine.Exceptions);
        }

        // The display of a synergy's tokens in the token panel (ShopTokenPanel keeps them in ShopData's order).
        private static string TokenPath(string synergy)
            => $"Canvas/Tokens/List/Token(Clone)[{ShopTokenPanel.Instance.FindTokenDisplayIndex(SynergyManager.Instance.GetSynergyByName(synergy))}]";

        // Feeds a hero for sale to the Maw for its tokens (a level 1 hero: 2 gold for 1 token of each synergy).
        private static void FeedTheMaw(string id)
        {
            Offer(0, id);
            Run("drag Canvas/Shop/Heroes/ShopHero[0] Canvas/Maw");
        }

        private static float Stat(HeroDataRework hero, string key) => hero.GetComponent<AttributeController>().GetAttribute(key).Value;

        // A hero bought into an empty slot joins the party, a party hero dragged to another slot swaps places, and
        // a hero that shares a synergy bought onto a party hero merges into it: 2 gold, its tokens level the hero.
        [Fact]
        public void HeroesArePlacedSwappedAndMergedInTheParty()
        {
            ToShop(20);
            Offer(0, "cleric");
            Run("drag Canvas/Shop/Heroes/ShopHero[0] Canvas/Party/PartyHero[1]");
            Run("drag Canvas/Party/PartyHero[1] Canvas/Party/PartyHero[3]");
            Assert.Null(Party[1]);
            Assert.Equal("cleric", Party[3].ID);
            Assert.Equal(3, Get<PartyHero>("Canvas/Party/PartyHero[3]").HeroDataL.GetComponent<TooltipAttributeOperator>().CurrentPartyHero.Index);

            // A knight onto the knight shares both synergies, so both tokens go to the hero and
            // none to the panel. The merge costs 2: 17 goes to 15.
            Offer(1, "knight");
            Run($"drag Canvas/Shop/Heroes/ShopHero[1] {Front}");
            Assert.Equal(2, Party[0].Tokens);
            Assert.Equal(1, Party[0].Level);
            Assert.Equal("15¢", Text("Canvas/Gold/Amount"));
            Assert.Empty(Shop.Tokens);
            string tier = Commands.Show(Commands.Find($"{Front}/Tier"));
            // 5 tokens a level, shown as 2 filled marks and 3 empty ones.
            Assert.Equal(2, tier.Split('\n').Count(l => l.Contains("[token1]")));
            Assert.Equal(3, tier.Split('\n').Count(l => l.Contains("[tokenEmpty]")));

            // The King's slot takes no bought hero: the King stays, and the archer stays for sale.
            Offer(2, "archer");
            Run("drag Canvas/Shop/Heroes/ShopHero[2] Canvas/Party/PartyHero[4]");
            Assert.Equal("king", Party[4].ID);
            Assert.Equal("archer", Get<ShopHero>("Canvas/Shop/Heroes/ShopHero[2]").HeroDataL.ID);
            Assert.Empty(Engine.Exceptions);
        }

        // 5 tokens a level; a merge takes the consumed hero's tokens of the synergies they share (the others
        // stay in the token panel); level 2 opens the hero's item slots 2 and 3; a hero that shares no synergy can't be
        // bought onto an occupied slot; max level 3.
        [Fact]
        public void MergingHeroesThatShareASynergyLevelsUpAndOpensItemSlots()
        {
            ToShop(30);
            PartyItem[] slots = Get<ShopHeroItems>(Front).GetItems().ToArray();
            Assert.Equal(new[] { false, true, true }, slots.Select(x => x.Locked));

            // The archer shares no synergy with the knight, so the purchase is refused and no gold
            // is taken.
            Offer(0, "archer");
            Run($"drag Canvas/Shop/Heroes/ShopHero[0] {Front}");
            Assert.Equal("archer", Get<ShopHero>("Canvas/Shop/Heroes/ShopHero[0]").HeroDataL.ID);
            Assert.Equal("30¢", Text("Canvas/Gold/Amount"));

            // Each knight shares both synergies, so it gives 2 tokens (4 after two) at 2 gold
            // each: 30 goes to 26.
            Offer(0, "knight");
            Run($"drag Canvas/Shop/Heroes/ShopHero[0] {Front}");
            Offer(0, "knight");
            Run($"drag Canvas/Shop/Heroes/ShopHero[0] {Front}");
            Assert.Equal((1, 4), (Party[0].Level, Party[0].Tokens));
            // The cleric shares only Tough with the knight. Its Tough token levels the hero (4 + 1
            // = 5, so level 2 with 0 tokens), and its Heavenly token goes to the panel. Gold goes
            // from 26 to 24.
            Offer(0, "cleric");
            Run($"drag Canvas/Shop/Heroes/ShopHero[0] {Front}");

            Assert.Equal((2, 0), (Party[0].Level, Party[0].Tokens));
            Assert.Equal(1, Tokens("Heavenly"));
            Assert.Equal(0, Tokens("Tough"));
            Assert.Equal("24¢", Text("Canvas/Gold/Amount"));
            // The PartyItem objects read at the start update in place.
            Assert.Equal(new[] { false, false, false }, slots.Select(x => x.Locked));
            Assert.Contains("Tier [level2]", Commands.Show(Commands.Find(Front)));

            for (int i = 0; i < 5; i++)
            {
                Offer(0, "knight");
                Run($"drag Canvas/Shop/Heroes/ShopHero[0] {Front}");
            }
            Assert.Equal((3, 0), (Party[0].Level, Party[0].Tokens));
            Assert.True(Party[0].IsMaxLevel());
            int gold = Shop.Gold;
            // At max level a further merge is refused and costs nothing.
            Offer(0, "knight");
            Run($"drag Canvas/Shop/Heroes/ShopHero[0] {Front}");
            Assert.Equal("knight", Get<ShopHero>("Canvas/Shop/Heroes/ShopHero[0]").HeroDataL.ID);
            Assert.Equal(gold, Shop.Gold);
            Assert.Empty(Engine.Exceptions);
        }

        // An item bought onto a hero fills its first free slot; one bought into the bag goes there; bag and hero swap
        // items; a consumable dropped on a hero is used up into its stats; one bought onto an occupied slot sends the old
        // item to the bag; holding the mouse on an item for sale and pressing B buys it into the bag.
        [Fact]
        public void ItemsAreBoughtEquippedSwappedConsumedAndBagged()
        {
            ToShop(30);
            // 3 gold: 30 goes to 27.
            OfferItem(0, "10");
            Run($"drag Canvas/Shop/Items/ShopItem[0] {Front}");
            Assert.Equal("10", Party[0].Items[0].ID);
            Assert.Equal("27¢", Text("Canvas/Gold/Amount"));
            Assert.Contains("Mini [10]", Commands.Show(Commands.Find(Front)));

            // The hero's only open slot at level 1 is taken, so the item stays for sale.
            OfferItem(1, "20");
            Run($"drag Canvas/Shop/Items/ShopItem[1] {Front}");
            Assert.Equal("20", Get<ShopItem>("Canvas/Shop/Items/ShopItem[1]").ItemDataL.ID);
            Run("drag Canvas/Shop/Items/ShopItem[1] Canvas/Bag/Slot[0]");
            Assert.Equal("20", BagData.Instance.BagItems[0].ID);
            Assert.Equal("24¢", Text("Canvas/Gold/Amount"));

            float armor = Stat(Party[0], "armor");
            Run($"hover {Front}");
            // This is a swap: the bag's 20 goes to the hero and the hero's 10 goes to the bag.
            // Armor rises by the difference between the two items, 2.
            Run($"drag Canvas/Bag/Slot[0] {Front}/Items/Item[0]");
            Assert.Equal("20", Party[0].Items[0].ID);
            Assert.Equal("10", BagData.Instance.BagItems[0].ID);
            Assert.Equal(armor + 2, Stat(Party[0], "armor"));

            OfferItem(2, "90");
            Run("drag Canvas/Shop/Items/ShopItem[2] Canvas/Bag/Slot[1]");
            float hp = Stat(Party[0], "hp");
            // The consumable is used up, so its bag slot empties and hp rises by 10.
            Run($"drag Canvas/Bag/Slot[1] {Front}");
            Assert.Null(BagData.Instance.BagItems[1]);
            Assert.Equal(hp + 10, Stat(Party[0], "hp"));

            OfferItem(0, "0");
            Run($"hover {Front}");
            // The displaced 20 goes to slot 1, the first free slot since the consumable left it.
            Run($"drag Canvas/Shop/Items/ShopItem[0] {Front}/Items/Item[0]");
            Assert.Equal("0", Party[0].Items[0].ID);
            Assert.Equal("20", BagData.Instance.BagItems[1].ID);

            OfferItem(1, "1");
            Run("hover Canvas/Shop/Items/ShopItem[1]");
            Run("hold Mouse0");
            Run("key B");
            Run("release Mouse0");
            // Slots 0 and 1 are taken, so B fills slot 2.
            Assert.Equal("1", BagData.Instance.BagItems[2].ID);
            Assert.Contains("Art [1]", Commands.Show(Commands.Find("Canvas/Bag/Slot[2]")));
            Assert.Empty(Engine.Exceptions);
        }

        // Tokens from the Maw go to the shopkeepers: Hold C and click a token sends it to the one shown, the Cooker,
        // who cooks its synergy's dish; Next shows the Smith, who refines a basic item once given 3 tokens (Forge); Next
        // shows the Merchant, whose curtain a token opens on an item for sale.
        [Fact]
        public void TheShopkeepersTurnTokensIntoFoodARefinedItemAndAnItemForSale()
        {
            ToShop(30);
            foreach (string id in new[] { "berserker", "knight", "cleric", "archer" }) FeedTheMaw(id);
            Assert.Equal((2, 3, 1, 1, 1), (Tokens("Frenzy"), Tokens("Tough"), Tokens("Protagonist"), Tokens("Heavenly"), Tokens("Rusher")));

            Run("hold C");
            Run($"click {TokenPath("Frenzy")}");
            Run("release C");
            Assert.Equal(1, Tokens("Frenzy"));
            Assert.Equal("109", Get<PartyItem>("Canvas/Shopkeepers/Cooker/Keeper/Plate").ItemDataL.ID);
            Assert.Same(BagData.Instance.CookItem, Get<PartyItem>("Canvas/Shopkeepers/Cooker/Keeper/Plate").ItemDataL);

            Run("click Canvas/Shopkeepers/Next");
            // Reaches the Cooker through its parent's children, which include inactive ones.
            Assert.False(Commands.Find("Canvas/Shopkeepers").transform.Cast<Transform>().First(t => t.name == "Cooker").gameObject.activeSelf);
            OfferItem(0, "0");
            Run("drag Canvas/Shop/Items/ShopItem[0] Canvas/Shopkeepers/Smith/Keeper/Entry");
            for (int i = 0; i < 3; i++) Run($"drag {TokenPath("Tough")} Canvas/Shopkeepers/Smith/Keeper");
            // All three Tough tokens went to the Smith.
            Assert.Equal((0, 3), (Tokens("Tough"), BagData.Instance.SmithProgress));
            Run("click Canvas/Shopkeepers/Smith/Keeper/Forge");
            ItemData refined = Get<PartyItem>("Canvas/Shopkeepers/Smith/Keeper/Exit").ItemDataL;
            // One refine, and a flat value of 2 on the first effect.
            Assert.Equal(("0", 1, 2f), (refined.ID, refined.Refine, refined.itemEffects[0].Attribute.Value.Flat));
            Assert.Null(Get<PartyItem>("Canvas/Shopkeepers/Smith/Keeper/Entry").ItemDataL);
            Assert.Equal(0, BagData.Instance.SmithProgress);

            Run("click Canvas/Shopkeepers/Next");
            Run($"drag {TokenPath("Heavenly")} Canvas/Shopkeepers/Merchant/Keeper");
            Assert.Equal(0, Tokens("Heavenly"));
            Assert.True(BagData.Instance.MerchantRevealed);
            ShopItem ware = Get<ShopItem>("Canvas/Shopkeepers/Merchant/Keeper/Output/Item");
            Assert.Same(BagData.Instance.MerchantItem, ware.ItemDataL);
            Assert.Contains("[curtainOpen]", Commands.Show(Commands.Find("Canvas/Shopkeepers/Merchant/Keeper")));
            int gold = Shop.Gold;
            Run("drag Canvas/Shopkeepers/Merchant/Keeper/Output/Item Canvas/Bag/Slot[0]");
            // The Merchant's item is paid for at its Cost.
            Assert.Equal(gold - BagData.Instance.BagItems[0].Cost, Shop.Gold);
            Assert.Empty(Engine.Exceptions);
        }

        // What a shopkeeper takes for its service: the Cooker 1 token a dish (a new dish sends the last one
        // to the bag); the Smith 3 tokens for a refine, no more, and nothing forged before; the Merchant 1 token, once.
        [Fact]
        public void EachShopkeeperTakesItsTokenCost()
        {
            ToShop(40);
            foreach (string id in new[] { "knight", "knight", "knight", "knight", "knight", "knight" }) FeedTheMaw(id);
            Assert.Equal(6, Tokens("Tough"));
            // Each dish costs 1 token: 6 goes to 4.
            Run($"drag {TokenPath("Tough")} Canvas/Shopkeepers/Cooker/Keeper");
            Run($"drag {TokenPath("Tough")} Canvas/Shopkeepers/Cooker/Keeper");
            Assert.Equal(4, Tokens("Tough"));
            Assert.Equal("116", Get<PartyItem>("Canvas/Shopkeepers/Cooker/Keeper/Plate").ItemDataL.ID);
            // The first dish went to bag slot 0 when the second was cooked.
            Assert.Equal("116", BagData.Instance.BagItems[0].ID);

            Run("click Canvas/Shopkeepers/Next");
            OfferItem(0, "1");
            Run("drag Canvas/Shop/Items/ShopItem[0] Canvas/Shopkeepers/Smith/Keeper/Entry");
            Run($"drag {TokenPath("Tough")} Canvas/Shopkeepers/Smith/Keeper");
            Run($"drag {TokenPath("Tough")} Canvas/Shopkeepers/Smith/Keeper");
            // Two of the three tokens is not enough: forging is not allowed and the Forge button
            // is hidden.
            Assert.False(Get<SmithController>("Canvas/Shopkeepers/Smith/Keeper").CanForge);
            Assert.False(Shown("Canvas/Shopkeepers/Smith/Keeper/Forge"));
            Run($"drag {TokenPath("Tough")} Canvas/Shopkeepers/Smith/Keeper");
            // The Smith is full at 3, so the Protagonist token stays in the panel and Tough ends
            // at 4 − 3 = 1.
            Run($"drag {TokenPath("Protagonist")} Canvas/Shopkeepers/Smith/Keeper");
            Assert.Equal((1, 6, 3), (Tokens("Tough"), Tokens("Protagonist"), BagData.Instance.SmithProgress));

            Run("click Canvas/Shopkeepers/Next");
            Run($"drag {TokenPath("Protagonist")} Canvas/Shopkeepers/Merchant/Keeper");
            Assert.Equal(5, Tokens("Protagonist"));
            // The Merchant takes a token only once, so Protagonist stays at 5.
            Run($"drag {TokenPath("Protagonist")} Canvas/Shopkeepers/Merchant/Keeper");
            Assert.Equal(5, Tokens("Protagonist"));
            Assert.Empty(Engine.Exceptions);
        }

        // Two Mythic heroes open a deity slot: the shrine shows and its overlay opens for the first choice (free);
        // a chosen deity is confirmed with Continue and its icon shows; later a token paid to the shrine opens it again.
        [Fact]
        public void TwoMythicHeroesOpenTheShrineWhereATokenBuysANewChoiceOfDeity()
        {
            ToShop(20, "mage");
            Assert.False(Shown("Canvas/Shrine/Pivot"));
            Offer(0, "mage");
            Run("drag Canvas/Shop/Heroes/ShopHero[0] Canvas/Party/PartyHero[1]");
            // The second mage, with the first from the first shop, makes two Mythic heroes, which
            // open one deity slot.
            Assert.Equal(1, MythicData.TotalDeities);
            Assert.True(Shown("Canvas/Shrine/Pivot"));
            Assert.Equal("Choose 1 deity", Text("Canvas/ShrineOverlay/Panel/Title"));

            Run("click Canvas/ShrineOverlay/Panel/Deity[2]");
            Assert.NotNull(Commands.Find("Canvas/ShrineOverlay/Panel/Deity[2]/Selected"));
            Run("click Canvas/ShrineOverlay/Panel/Continue");
            Assert.False(Shown("Canvas/ShrineOverlay/Panel"));
            Assert.Equal(new[] { 2 }, MythicData.GetActiveDeities());
            // The first choice was free and is now used up, so a new one needs a token.
            Assert.False(MythicData.CanSwap);
            Assert.Equal("[deity2]", Commands.Show(Commands.Find("Canvas/Shrine/Gods")).Split('\n')[1].Trim().Substring(5));

            FeedTheMaw("knight");
            Run($"drag {TokenPath("Tough")} Canvas/Shrine");
            Assert.Equal(0, Tokens("Tough"));
            Assert.True(MythicData.CanSwap);
            Run("click Canvas/ShrineOverlay/Panel/Deity[4]");
            Run("click Canvas/ShrineOverlay/Panel/Continue");
            Assert.Equal(new[] { 4 }, MythicData.GetActiveDeities());
            Assert.Empty(Engine.Exceptions);
        }

        // A reroll costs 1 gold, then 1 more each time, and is refused when the gold is short of its cost;
        // so is a hero or an item the gold can't pay for.
        [Fact]
        public void RerollCostGrowsAndWhatTheGoldCantPayForIsRefused()
        {
            // 6 gold pays rerolls of 1, 2 and 3, leaving 0 with the next one at 4. The click on
            // Reroll below is then refused.
            ToShop(6);
            Run("key R");
            Run("key R");
            Run("key R");
            Assert.Equal((0, 4), (Shop.Gold, Shop.RerollCost));
            HeroDataRework stock = Get<ShopHero>("Canvas/Shop/Heroes/ShopHero[0]").HeroDataL;
            Run("click Canvas/Shop/Reroll");
            Assert.Same(stock, Get<ShopHero>("Canvas/Shop/Heroes/ShopHero[0]").HeroDataL);
            Assert.Equal("4¢", Text("Canvas/Shop/Reroll/Cost"));

            // 1 gold is short of the hero's 3 and of the item, so the buy, the bag drag and the
            // Maw drag are all refused.
            Shop.ChangeGold(1);
            Offer(0, "cleric");
            OfferItem(0, "0");
            Run("drag Canvas/Shop/Heroes/ShopHero[0] Canvas/Party/PartyHero[1]");
            Run("drag Canvas/Shop/Items/ShopItem[0] Canvas/Bag/Slot[0]");
            Run("drag Canvas/Shop/Heroes/ShopHero[0] Canvas/Maw");
            Assert.Null(Party[1]);
            Assert.Null(BagData.Instance.BagItems[0]);
            Assert.Equal("cleric", Get<ShopHero>("Canvas/Shop/Heroes/ShopHero[0]").HeroDataL.ID);
            Assert.Equal("0", Get<ShopItem>("Canvas/Shop/Items/ShopItem[0]").ItemDataL.ID);
            Assert.Equal("1¢", Text("Canvas/Gold/Amount"));
            Assert.Empty(Engine.Exceptions);
        }

        // The shop's state is saved (here by the lock) and comes back after a restart through Continue: gold,
        // reroll cost, lock and locked stock, tokens, the party with its levels and items, the bag.
        [Fact]
        public void TheShopSurvivesARestartThroughContinue()
        {
            // Gold from 30: the knight merge costs 2 (28). The cleric, bought for 3 and sold for
            // 1, costs 2 (26). Two items at 3 each leave 20, and one reroll leaves 19 with the
            // next one costing 2.
            ToShop(30);
            Offer(0, "knight");
            Run($"drag Canvas/Shop/Heroes/ShopHero[0] {Front}");
            FeedTheMaw("cleric");
            OfferItem(0, "10");
            Run($"drag Canvas/Shop/Items/ShopItem[0] {Front}");
            OfferItem(1, "20");
            Run("drag Canvas/Shop/Items/ShopItem[1] Canvas/Bag/Slot[3]");
            Run("key R");
            Offer(1, "archer");
            Run("key E");
            var stock = Shop.LockedHeroes.Where(h => h).Select(h => h.ID).ToList();
            var items = Shop.LockedItems.Where(h => h).Select(h => h.ID).ToList();
            Assert.Equal(3, stock.Count);

            Game.Restart();
            Program.Boot();
            Frames.Run(120);
            Run("click Canvas/MainMenu/Continue");
            Frames.Run(90);

            Assert.Equal("Shop Rework", SceneManager.GetActiveScene().name);
            Assert.Equal("19¢", Text("Canvas/Gold/Amount"));
            Assert.Equal("2¢", Text("Canvas/Shop/Reroll/Cost"));
            Assert.True(Shop.Locked);
            Assert.Contains("[locked]", Commands.Show(Commands.Find("Canvas/Shop/Lock")));
            Assert.Equal(stock, Commands.Find("Canvas/Shop/Heroes").GetComponentsInChildren<ShopHero>().Select(h => h.HeroDataL.ID));
            Assert.Equal(items, Commands.Find("Canvas/Shop/Items").GetComponentsInChildren<ShopItem>().Select(h => h.ItemDataL.ID));
            // These are the tokens of the cleric fed to the Maw.
            Assert.Equal((1, 1), (Tokens("Heavenly"), Tokens("Tough")));
            // The knight was merged once: level 1 with 2 tokens.
            Assert.Equal(("knight", 1, 2), (Party[0].ID, Party[0].Level, Party[0].Tokens));
            Assert.Equal("10", Party[0].Items[0].ID);
            Assert.Equal("king", Party[4].ID);
            Assert.Equal("20", BagData.Instance.BagItems[3].ID);
            Assert.Contains("Art [knight]", Commands.Show(Commands.Find(Front)));
            Assert.Contains("Art [20]", Commands.Show(Commands.Find("Canvas/Bag/Slot[3]")));
            Assert.Empty(Engine.Exceptions);
        }

        // The random pick buys one of the offered heroes into the front slot, and once the first hero is
        // bought the first shop's other heroes are locked (FirstShopHeroLocker): a second one can't be bought.
        [Fact]
        public void TheRandomPickBuysAnOfferedHeroAndLocksTheOthers()
        {
            NewRun();
            ShopHero[] offered = Commands.Find("Canvas/Shop/Heroes").GetComponentsInChildren<ShopHero>();
            var ids = offered.Select(h => h.HeroDataL.ID).ToList();
            // 3 gold is added so that gold is not what stops a second purchase below; only the
            // lock refuses it.
            Shop.ChangeGold(3);

            Run("click Canvas/Shop/PickRandom");
            Assert.Contains(Party[0].ID, ids);
            // 6 gold less the pick's 3.
            Assert.Equal(3, Shop.Gold);
            Assert.True(Get<Button>("Canvas/Go").interactable);

            Run("drag Canvas/Shop/Heroes/ShopHero(Clone)[0] Canvas/Party/PartyHero[1]");
            // A hero from either other cell is refused: slot 1 stays empty and the 3 gold stay.
            Run("drag Canvas/Shop/Heroes/ShopHero(Clone)[2] Canvas/Party/PartyHero[1]");
            Assert.Null(Party[1]);
            Assert.Equal(3, Shop.Gold);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
