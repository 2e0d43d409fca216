// The shop scenes. "Shop Rework First" (a new run: the King picks his first hero, then Go) and "Shop Rework" (after
// a won fight or Continue: heroes and items for sale, reroll and lock, the party, the bag, the Maw that eats what is
// sold and pays synergy tokens, the shopkeepers who take tokens, the mythic shrine), each wired as its scene file
// wires the game's components. The map of nodes that Go opens is built by ShopMap (another file).
//
// Paths: Canvas/Gold, Canvas/Shop (Heroes/ShopHero[i], Items/ShopItem[i], Reroll, Lock; the first shop's heroes are
// clones of its ShopHero prefab: Heroes/ShopHero(Clone)[i], and PickRandom), Canvas/Party/PartyHero[0-3] (front, left,
// back, right) and [4] (the King), each with Items/Item[0-2] (shown while hovered) and Miniatures/Mini[0-2],
// Canvas/Maw, Canvas/Bag/Slot[0-9], Canvas/Tokens/List/Token(Clone)[i], Canvas/Shopkeepers (Previous, Next;
// Cooker/Keeper, Cooker/Keeper/Plate, Smith/Keeper, Smith/Keeper/Entry, Smith/Keeper/Exit, Smith/Keeper/Forge,
// Merchant/Keeper, Merchant/Keeper/Output/Item), Canvas/Shrine, Canvas/ShrineOverlay/Panel (Deity[0-4], Continue, Back),
// Canvas/Go, Canvas/Synergies/List/Synergy(Clone)[i], Canvas/Maw/MawTutorial, Canvas/Xmas (Tree, Tree/Gifts/Gift[0-2], Sleep);
// in the first shop also ItemsSpeech/Panel/Balloon.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Scenes
    {
        private const int ShopHeroCount = 3;
        private const int ShopItemCount = 3;
        private const int DeityCount = 5;

        [Scene("Shop Rework First")]
        private static void ShopReworkFirst() => Shop(true);

        [Scene("Shop Rework")]
        private static void ShopRework() => Shop(false);

        private static void Shop(bool first)
        {
            if (first) Build.Obj("FirstShop", null, typeof(ResetPartyItemsOnFirstShop));
            Build.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Build.Obj("ParticleBoxManager", null, typeof(ParticleBoxManager)).GetComponent<ParticleBoxManager>()
                .Set("patParticleBox", Fx("PatParticles"));
            Canvas canvas = Build.Canvas();
            Transform c = canvas.transform;

            GameObject gold = At(Build.UI("Gold", c, typeof(Image), typeof(ShopGoldCounter)).transform, -820f, 480f).gameObject;
            gold.GetComponent<Image>().sprite = Blank("gold");
            gold.GetComponent<ShopGoldCounter>().Set("text", Build.Text("Amount", gold.transform));

            ShopSellerController seller = At(Build.UI("Shop", c, typeof(ShopSellerController)).GetComponent<ShopSellerController>(), -520f, 300f);
            PartyHero[] party = Party(c);
            ShopBag bag = Bag(c);
            Button go = At(Build.Button("Go", c, null, null), 800f, -420f, 160f);
            go.gameObject.AddComponent<SimpleButtonSelector>();
            ShopTokenPanel tokens = Tokens(c, go);
            Maw(c, bag, tokens);
            if (first) FirstShop(c, seller, party, go);
            else
            {
                Stock(seller);
                Shopkeepers(c);
                Shrine(c);
                ShopDreek(c);
                Build.Text("Text", go.transform, "Go");
                XmasTree(c, go);
            }
            if (first) FirstShopPools(c);
            SynergyHud(c);
            At(c.Cast<Transform>().Last(t => t.name == "Synergies"), -880f, 60f);
            gold.AddComponent<QuickTooltip>().Set("textTitle", "Gold").Set("textDescription", "Buys heroes, items and rerolls.")
                .Set("textSmall", "Won in fights.");
            Dragger(c);
            ShopMap(c);
        }

        // The stock and its controls: three heroes for sale in a row, three items in the row below (each cell where its
        // layout group puts it), the reroll (its cost beside it) and the lock at the rows' right.
        private static void Stock(ShopSellerController seller)
        {
            Transform shop = seller.transform;
            GameObject heroes = At(Build.UI("Heroes", shop, typeof(GridLayoutGroup), typeof(ShopSellerHeroes)).transform, 0f, 90f).gameObject;
            heroes.GetComponent<ShopSellerHeroes>().Set("cells", Enumerable.Range(0, ShopHeroCount)
                    .Select(i => At(ShopHeroCell(heroes.transform), -160f + 160f * i, 0f, 140f)).ToList())
                .Set("grid", heroes.GetComponent<GridLayoutGroup>());
            heroes.transform.Cast<Transform>().First().gameObject.AddComponent<FirstSelect>();
            GameObject items = At(Build.UI("Items", shop, typeof(ShopSellerItems)).transform, 0f, -90f).gameObject;
            items.GetComponent<ShopSellerItems>().Set("cells", Enumerable.Range(0, ShopItemCount)
                .Select(i => At(ShopItemCell("ShopItem", items.transform), -160f + 160f * i, 0f, 120f)).ToArray());

            Button reroll = At(Build.Button("Reroll", shop, seller, nameof(ShopSellerController.Reroll)), 270f, 90f);
            reroll.gameObject.AddComponent<BounceOnTrigger>();
            TMP_Text cost = Build.Text("Cost", reroll.transform);
            reroll.gameObject.AddComponent<RerollTooltipUpdate>().Set("hotkeyObject", Build.Text("Hotkey", reroll.transform, "R").gameObject);
            reroll.gameObject.AddComponent<RerollTooltipSelector>();
            // Each button the keys stop on takes an input state while selected (SimpleButtonSelector: the controller cursor,
            // Shift for its tooltip); without one the next shop key finds no state and InputManager goes back to FirstSelect.
            reroll.gameObject.AddComponent<SimpleButtonSelector>();

            Button lockButton = At(Build.Button("Lock", shop, null, null), 270f, -90f);
            lockButton.gameObject.AddComponent<SimpleButtonSelector>();
            GameObject hotkey = Build.Text("Hotkey", lockButton.transform, "E").gameObject;
            LockSwapper swapper = lockButton.gameObject.AddComponent<LockSwapper>();
            lockButton.onClick.AddPersistentListener(swapper, nameof(LockSwapper.Press));
            swapper.Set("lockedSprite", Blank("locked")).Set("unlockedSprite", Blank("unlocked"))
                .Set("spriteRenderer", lockButton.GetComponentInChildren<Image>())
                .Set("translatedTooltip", lockButton.gameObject.AddComponent<TranslatedTooltip>().Set("textKey", "openlock"))
                .Set("bounceOnTrigger", lockButton.gameObject.AddComponent<BounceOnTrigger>()).Set("hotkeyObject", hotkey);
            lockButton.GetComponentInChildren<Image>().sprite = Blank("unlocked");

            seller.Set("shopHeroes", heroes.GetComponent<ShopSellerHeroes>()).Set("shopItems", items.GetComponent<ShopSellerItems>())
                .Set("lockController", swapper).Set("lockButton", lockButton.gameObject).Set("unlockButton", lockButton.gameObject)
                .Set("rollButton", reroll.gameObject).Set("costs", new ShopSellerCost[0]).Set("rollCostText", cost);
        }

        // The first shop: a choice of heroes (clones of the ShopHero prefab; once one is bought the others are locked),
        // a button that buys a random one, and Go, enabled once the party has its first hero.
        private static void FirstShop(Transform c, ShopSellerController seller, PartyHero[] party, Button go)
        {
            Transform shop = seller.transform;
            GameObject heroes = Build.UI("Heroes", shop, typeof(GridLayoutGroup), typeof(ShopSellerHeroes), typeof(ShopSellerHeroesOrderSellector));
            ShopHero prefab = Engine.MakeAsset(ShopHeroCell(null));
            // The offered heroes are linked to each other and to the random pick (ShopSellerHeroesOrderSellector), which is
            // selected first for keys and controllers.
            prefab.GetComponent<Button>().navigation = new Navigation { mode = Navigation.Mode.Explicit };
            ShopItemCellImage art = prefab.GetComponent<ShopItemCellImage>();
            prefab.gameObject.AddComponent<FirstShopHeroLocker>().Set("shopHero", prefab)
                .Set("heroImage", art.Get("itemImage")).Set("petImage", art.Get("petImage"));
            ShopSellerItems items = Build.UI("Items", shop, typeof(ShopSellerItems)).GetComponent<ShopSellerItems>()
                .Set("startingShop", true).Set("cells", new ShopItem[0]);

            var picker = Build.UI("PickRandom", shop, typeof(RandomHeroPicker)).GetComponent<RandomHeroPicker>();
            Button pick = picker.gameObject.AddComponent<Button>();
            pick.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnDown = go };
            go.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = pick };
            pick.gameObject.AddComponent<FirstSelect>();
            pick.gameObject.AddComponent<SimpleButtonSelector>();
            pick.onClick.AddPersistentListener(picker, nameof(RandomHeroPicker.PickRandomHeroToParty));
            Build.Text("Text", pick.transform, "Random hero");
            picker.HeroList = heroes.GetComponent<ShopSellerHeroes>();
            picker.PartySlot = party[0];

            heroes.GetComponent<ShopSellerHeroes>().Set("shopHeroRef", prefab).Set("startingShop", true)
                .Set("grid", heroes.GetComponent<GridLayoutGroup>());
            heroes.GetComponent<ShopSellerHeroesOrderSellector>().Set("downSelectable", pick);
            seller.Set("shopHeroes", heroes.GetComponent<ShopSellerHeroes>()).Set("shopItems", items).Set("costs", new ShopSellerCost[0]);

            TMP_Text title = Build.Text("Title", c);
            var titleText = title.gameObject.AddComponent<ShopFirstPurchaseText>().Set("text", title).Set("heroes", party);
            TMP_Text label = Build.Text("Text", go.transform, "Go");
            go.gameObject.AddComponent<ShopPlayButtonEnabler>().Set("button", go).Set("heroes", party)
                .Set("tooltip", go.gameObject.AddComponent<TranslatedTooltip>().Set("textKey", "pickherofirst")).Set("text", label)
                .Set("pickRandomHero", pick.gameObject).Set("pickYourHeroText", titleText);

            // The hint that points at the party, and the items' speech balloon, on its own canvas (its last click destroys
            // it), shown when the run starts with items.
            Phrase("PickHint", party[0].transform.parent, "PickHint");
            Transform speech = Build.Canvas("ItemsSpeech").transform;
            speech.gameObject.AddComponent<HideIfFirstRun>();
            GameObject balloon = Build.UI("Balloon", Build.UI("Panel", speech).transform, typeof(Image), typeof(SpeechBaloonTextSetup));
            balloon.GetComponent<Image>().sprite = Blank("speechBalloon");
            balloon.GetComponent<SpeechBaloonTextSetup>().Set("textBox", Build.Text("Text", balloon.transform))
                .Set("textToDisplay", new[] { "ItemsSpeech0", "ItemsSpeech1", "ItemsSpeech2" }).Set("disableClickingInItem", true);
        }

        // A hero for sale: its art (and pet), price, rarity light by level and lock mark.
        private static ShopHero ShopHeroCell(Transform parent)
        {
            GameObject go = Build.UI("ShopHero", parent, typeof(Image), typeof(Button));
            go.GetComponent<Image>().sprite = Blank("heroCell");
            ShopItemCellImage image = CellImage(go);
            return go.AddComponent<ShopHero>().Set("cellImage", image).Set("cellCost", Cost(go)).Set("cellLight", Light(go))
                .Set("cellLocker", Locker(go)).Set("particleTrigger", Trigger(go, true, false, false));
        }

        // An item for sale.
        private static ShopItem ShopItemCell(string name, Transform parent)
        {
            GameObject go = Build.UI(name, parent, typeof(Image), typeof(Button));
            go.GetComponent<Image>().sprite = Blank("itemCell");
            ShopItemCellImage image = CellImage(go);
            return go.AddComponent<ShopItem>().Set("cellImage", image).Set("cellCost", Cost(go)).Set("cellLight", Light(go))
                .Set("cellLocker", Locker(go)).Set("particleTrigger", Trigger(go, false, true, false));
        }

        // The art of a cell as ShopItemCellImage shows it: the hero or item, a pet beside a hero, and a miniature elsewhere.
        private static ShopItemCellImage CellImage(GameObject cell, Image miniature = null)
        {
            Image art = Build.UI<Image>("Art", cell.transform);
            Image pet = Build.UI<Image>("Pet", art.transform);
            pet.color = Color.clear;
            return cell.AddComponent<ShopItemCellImage>().Set("itemImage", art).Set("petImage", pet).Set("miniatureImage", miniature)
                .Set("lockedItem", Blank("slotLocked"));
        }

        private static ShopSellerCost Cost(GameObject cell) => cell.AddComponent<ShopSellerCost>().Set("costText", Build.Text("Cost", cell.transform));

        private static ShopSellerLight Light(GameObject cell)
        {
            Image lightBase = Build.UI<Image>("Light", cell.transform);
            return cell.AddComponent<ShopSellerLight>().Set("lightBase", lightBase).Set("rarityLight", Build.UI<Image>("Rarity", lightBase.transform))
                .Set("lightBaseSprites", new[] { Blank("lightOff"), Blank("lightOn") });
        }

        private static ShopLockedIcon Locker(GameObject cell)
        {
            Image mark = Build.UI<Image>("Locked", cell.transform);
            mark.sprite = Blank("lockMark");
            mark.enabled = false;
            return cell.AddComponent<ShopLockedIcon>().Set("lockImage", mark);
        }

        // What lights up the places that can take the picked object (ParticleBoxManager finds them).
        private static ParticleBoxTrigger Trigger(GameObject go, bool hero, bool item, bool token)
            => go.AddComponent<ParticleBoxTrigger>().Set("heroSlot", hero).Set("heroSlotOccupied", token).Set("itemSlot", item)
                .Set("maw", !token).Set("anyToken", token);

        private static ParticleBoxControl Box(GameObject go, string kind, PartyHero hero = null)
            => go.AddComponent<ParticleBoxControl>().Set("particleEmmiter", go.AddComponent<ParticleSystem>()).Set(kind, true).Set("heroTarget", hero);

        // The party: four hero slots (front, left, back, right: above, left of, below and right of the King's) and the King's,
        // locked, in the middle.
        private static PartyHero[] Party(Transform c)
        {
            GameObject party = At(Build.UI("Party", c, typeof(ShopPartyCellOwner)).transform, 200f, 20f).gameObject;
            GameObject pip = Engine.MakeAsset(Build.UI("Pip", null, typeof(Image)));
            pip.GetComponent<Image>().sprite = Blank("tokenEmpty");
            GameObject levelUp = Fx("LevelUpFx");
            PartyHero[] heroes = Enumerable.Range(0, 5).Select(i => PartyHeroCell(party.transform, i, pip, levelUp)).ToArray();
            party.GetComponent<ShopPartyCellOwner>().Set("partyHeroes", heroes);
            return heroes;
        }

        // A party slot: the hero's art, its tier (level and the token pips toward the next), its three item slots (shown
        // while hovered; slots 2 and 3 stay locked below level 2) and their miniatures.
        private static PartyHero PartyHeroCell(Transform party, int index, GameObject pip, GameObject levelUp)
        {
            GameObject go = Build.UI("PartyHero", party, typeof(Image), typeof(Button));
            At(go.transform, new[] { 0f, -210f, 0f, 210f, 0f }[index], new[] { 210f, 0f, -210f, 0f, 0f }[index], 130f);
            go.GetComponent<Image>().sprite = Blank(index == 4 ? "kingSlot" : "heroSlot");
            ShopItemCellImage image = CellImage(go);
            Image tier = Build.UI<Image>("Tier", go.transform);
            ShopHeroTier heroTier = go.AddComponent<ShopHeroTier>()
                .Set("tierSprites", new[] { Blank("level1"), Blank("level2"), Blank("level3") })
                .Set("tierTokensSprites", new[] { Blank("token1"), Blank("token2"), Blank("token3") })
                .Set("tierTokenPrefab", pip.GetComponent<Image>()).Set("tierImage", tier).Set("tierTokenParent", Build.UI("Tokens", tier.transform).transform)
                .Set("levelUpFX", levelUp).Set("levelUpSFX", Clip("levelUp")).Set("tokenUpSFX", Clip("tokenUp"));

            PartyHero hero = go.AddComponent<PartyHero>();
            GameObject items = At(Build.UI("Items", go.transform, typeof(CanvasGroup)).transform, 0f, -95f).gameObject;
            GameObject minis = At(Build.UI("Miniatures", go.transform, typeof(CanvasGroup)).transform, 0f, -95f).gameObject;
            List<PartyItem> slots = Enumerable.Range(0, 3)
                .Select(i => At(ItemSlot<PartyItem>("Item", items.transform, hero, Build.UI<Image>("Mini", minis.transform)), -65f + 65f * i, 0f, 60f)).ToList();
            ShopHeroItems heroItems = go.AddComponent<ShopHeroItems>().Set("itemCellsRework", slots)
                .Set("cellsParent", items.GetComponent<CanvasGroup>()).Set("miniatureParent", minis.GetComponent<CanvasGroup>());

            hero.Set("cellImage", image).Set("heroTier", heroTier).Set("heroItems", heroItems)
                .Set("particleTrigger", Trigger(go, true, false, false)).Set("particleBox", Box(go, "isHero", hero))
                .Set("animationFeedback", go.AddComponent<BounceOnTrigger>()).Set("consumeFx", Fx("ConsumeFx"));
            hero.Index = index;
            hero.Locked = index == 4;
            // What shows while a picked object can go to this slot: the direction (keys and controllers) or the key that
            // sends it there while it is held with the mouse (W, A, S, D for the four heroes).
            Image hotkey = Build.UI<Image>("Hotkey", go.transform);
            hotkey.sprite = Blank("hotkey" + index);
            GameObject key = index < 4 ? Build.Text("HotkeyKey", go.transform, "WASD"[index].ToString()).gameObject : null;
            go.AddComponent<HotkeyController>().Set("hotKeyImage", hotkey.gameObject).Set("hotKeyMouseImage", key);
            hero.Set("keyboardKey", index < 4 ? new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D }[index] : KeyCode.None);
            return hero;
        }

        // An item slot (a hero's, the bag's or a shopkeeper's): the item's art, its rarity border, and what lights it up.
        private static T ItemSlot<T>(string name, Transform parent, PartyHero hero = null, Image miniature = null) where T : PartyItem
        {
            GameObject go = Build.UI(name, parent, typeof(Image), typeof(Button));
            Image border = go.GetComponent<Image>();
            border.sprite = Blank("border_none");
            ShopItemCellImage image = CellImage(go, miniature);
            return go.AddComponent<T>().Set("cellImage", image).Set("cellBorder", go.AddComponent<ShopItemCellBorder>().Set("cellBorderImage", border))
                .Set("particleTrigger", Trigger(go, false, true, false)).Set("particleBox", Box(go, "isItem")).Set("heroController", hero);
        }

        private static ShopBag Bag(Transform c)
        {
            GameObject bag = At(Build.UI("Bag", c, typeof(Image), typeof(ShopBag)).transform, 220f, -420f).gameObject;
            bag.GetComponent<Image>().sprite = Blank("bag");
            bag.GetComponent<ShopBag>().Set("cells", Enumerable.Range(0, 10).Select(i => At(ItemSlot<PartyItem>("Slot", bag.transform), -405f + 90f * i, 0f, 80f)).ToList());
            return bag.GetComponent<ShopBag>();
        }

        // The synergy tokens: one display a synergy with its count, made by ShopTokenPanel from ShopData's tokens, in a
        // column under the title. The displays' navigation is explicit: ShopTokenPanel links each to the one above (or the
        // title), the next (or the final selectable, Go) and the title.
        private static ShopTokenPanel Tokens(Transform c, Button final)
        {
            GameObject tokens = At(Build.UI("Tokens", c).transform, 780f, 120f).gameObject;
            Button title = At(Build.Button("Title", tokens.transform, null, null), 0f, 240f);
            title.gameObject.AddComponent<SimpleButtonSelector>();
            Build.Text("Text", title.transform, "Tokens");
            title.gameObject.AddComponent<SimpleTooltipTrigger>().Set("TextMain", "Tokens").Set("Color", new Color(1f, 0.84f, 0f))
                .Set("TextBody", "Sell heroes to the Maw for tokens of their synergies.").Set("TextFlavor", "Drag a token to a hero to level it up.");
            GameObject display = Engine.MakeAsset(Build.UI("Token", null, typeof(Image), typeof(Button), typeof(BounceOnTrigger)));
            display.GetComponent<Button>().navigation = new Navigation { mode = Navigation.Mode.Explicit };
            display.AddComponent<ShopTokenDisplay>().Set("quantityText", Build.Text("Count", display.transform))
                .Set("image", display.GetComponent<Image>()).Set("particleTrigger", Trigger(display, true, false, true))
                .Set("pivot", Build.UI("Pivot", display.transform).transform);
            return Build.UI("List", tokens.transform, typeof(ShopTokenPanel)).GetComponent<ShopTokenPanel>()
                .Set("tokenDisplayPrefab", display.GetComponent<ShopTokenDisplay>()).Set("titleSelectable", title).Set("finalSlectable", final);
        }

        // The Maw: what is dropped on it is sold (a party hero or item) or bought and eaten at once (a shop hero or item).
        // Keys stop on it too (a selectable with the cursor's state: ShopSellPoint.OnSelect hides its hint).
        private static void Maw(Transform c, ShopBag bag, ShopTokenPanel tokens)
        {
            GameObject maw = Build.UI("Maw", c, typeof(Image), typeof(Selectable), typeof(SimpleButtonSelector), typeof(BounceOnHover), typeof(BounceOnTrigger), typeof(BrightOnTrigger));
            At(maw.transform, -560f, -120f, 220f);
            maw.GetComponent<Image>().sprite = Blank("maw");
            Image bright = Build.UI<Image>("Bright", maw.transform);
            bright.sprite = Blank("mawBright");
            bright.color = Color.clear;
            maw.GetComponent<BrightOnTrigger>().Set("bright", bright);
            Box(maw, "isMaw");
            GameObject feedback = Engine.MakeAsset(Build.UI("TokenFeedback", null, typeof(Image), typeof(TokenFeedback)));
            // The selling hint: a speech balloon by the Maw (TutorialMaw shows it from node 3 while no hero has levelled).
            GameObject balloon = Build.UI("MawTutorial", maw.transform, typeof(Image), typeof(TutorialMaw));
            balloon.GetComponent<Image>().sprite = Blank("speechBalloon");
            Phrase("Text", balloon.transform, "MawTutorial");
            maw.AddComponent<ShopSellPoint>().Set("itemBag", bag).Set("tokenPanel", tokens).Set("tokenFeedbackPrefab", feedback)
                .Set("mawSpeechBalloon", balloon);
        }

        // One shopkeeper at a time (Previous/Next swap them): the Cooker cooks a synergy's food from a token, the Smith
        // refines a basic item once given three tokens, the Merchant reveals an item for a token.
        private static void Shopkeepers(Transform c)
        {
            GameObject keepers = At(Build.UI("Shopkeepers", c, typeof(ShopkeeperController)).transform, -600f, -390f).gameObject;
            ShopkeeperController controller = keepers.GetComponent<ShopkeeperController>();
            At(Build.Button("Previous", keepers.transform, controller, nameof(ShopkeeperController.Previous)), -190f, 0f, 60f)
                .gameObject.AddComponent<SimpleButtonSelector>();
            At(Build.Button("Next", keepers.transform, controller, nameof(ShopkeeperController.Next)), 190f, 0f, 60f)
                .gameObject.AddComponent<SimpleButtonSelector>();
            controller.Set("shopkeepers", new ShopkeeperBase[] { Cooker(keepers.transform), Smith(keepers.transform), Merchant(keepers.transform) });
        }

        private static GameObject Keeper(Transform keepers, string name)
        {
            GameObject keeper = At(Build.UI("Keeper", Build.UI(name, keepers).transform, typeof(Image), typeof(Button)).transform, 0f, 0f, 160f).gameObject;
            keeper.GetComponent<Image>().sprite = Blank(name.ToLower());
            return keeper;
        }

        // The cooker's pot takes one token (its numberOfItemsToTrigger as the scene sets it: the code cooks when the
        // token that makes the count is dropped and keeps no partial count) and serves that synergy's dish on the plate.
        private static CookerController Cooker(Transform keepers)
        {
            GameObject keeper = Keeper(keepers, "Cooker");
            GameObject pot = Build.UI("Pot", keeper.transform, typeof(CanvasGroup));
            PartyItem plate = At(ItemSlot<PartyItem>("Plate", keeper.transform), 110f, 0f, 70f);
            return keeper.AddComponent<CookerController>().Set("numberOfItemsToTrigger", 1)
                .Set("imageSlots", Enumerable.Range(0, 3).Select(i => Build.UI<Image>("Slot", pot.transform)).ToList())
                .Set("slotsGroup", pot.GetComponent<CanvasGroup>()).Set("synergyBase", Content.Synergies).Set("returnedFood", Content.Foods)
                .Set("itemImage", plate.GetComponent<ShopItemCellImage>()).Set("itemSlot", plate)
                .Set("cookingFx", Fx("CookingFx")).Set("cookingSfx", Clip("cooking"));
        }

        // The smith: a basic item goes in the entry slot, tokens fill the progress bar, Forge refines it into the exit slot.
        private static SmithController Smith(Transform keepers)
        {
            GameObject keeper = Keeper(keepers, "Smith");
            GameObject anvil = Build.UI("Anvil", keeper.transform);
            SmithEntryItem entry = At(ItemSlot<SmithEntryItem>("Entry", keeper.transform), -110f, 0f, 70f);
            PartyItem exit = At(ItemSlot<PartyItem>("Exit", keeper.transform), 110f, 0f, 70f);
            Slider progress = Build.UI<Slider>("Progress", keeper.transform);
            progress.gameObject.SetActive(false);
            SmithController smith = keeper.AddComponent<SmithController>();
            Button forge = At(Build.Button("Forge", keeper.transform, smith, nameof(SmithController.UpgradeItemDirect)), 0f, 110f, 80f);
            forge.gameObject.AddComponent<SimpleButtonSelector>();
            forge.gameObject.SetActive(false);
            entry.Set("smithController", smith);
            return smith.Set("itemImage", CellImage(anvil)).Set("entryItemSlot", entry).Set("itemSlot", exit)
                .Set("smithFx", Fx("SmithFx")).Set("smithSfxToken", Clip("smithToken")).Set("smithSfxDelivery", Clip("smithDelivery"))
                .Set("progressSlider", progress).Set("progressSliderObject", progress.gameObject).Set("readyButton", forge.gameObject);
        }

        // The merchant: behind the curtain an item waits; a token opens it and the item is for sale.
        private static MerchantController Merchant(Transform keepers)
        {
            GameObject keeper = Keeper(keepers, "Merchant");
            keeper.AddComponent<BounceOnTrigger>();
            Image curtain = Build.UI<Image>("Curtain", keeper.transform);
            curtain.sprite = Blank("curtainClosed");
            GameObject output = At(Build.UI("Output", keeper.transform).transform, 110f, 0f, 70f).gameObject;
            ShopItem item = At(ShopItemCell("Item", output.transform), 0f, 0f, 70f);
            output.SetActive(false);
            MerchantController merchant = keeper.AddComponent<MerchantController>();
            curtain.gameObject.AddComponent<MerchantTransferDrag>().Set("merchantController", merchant);
            return merchant.Set("itemOutput", item).Set("outputObject", output)
                .Set("merchantFx", Fx("MerchantFx")).Set("merchantSfx", Clip("merchant")).Set("merchantSfxLaugh", Clip("merchantLaugh"))
                .Set("courtain", curtain).Set("courtainSprite", Blank("curtainOpen")).Set("bouncer", keeper.GetComponent<BounceOnTrigger>());
        }

        // The mythic shrine: shown while the party has at least one deity slot (two Mythic heroes a slot); a token paid
        // to it lets the player choose the deities again in its overlay. The chosen deities' icons show beside it.
        private static void Shrine(Transform c)
        {
            GameObject shrine = At(Build.UI("Shrine", c, typeof(Button)).transform, 780f, -150f, 140f).gameObject;
            GameObject pivot = Build.UI("Pivot", shrine.transform, typeof(Image));
            pivot.GetComponent<Image>().sprite = Blank("shrine");
            GameObject fire = Build.UI("Fire", shrine.transform, typeof(Image));
            fire.GetComponent<Image>().sprite = Blank("shrineFire");
            GameObject gods = Build.UI("Gods", shrine.transform, typeof(DeityIconController));
            gods.GetComponent<DeityIconController>().icons = Enumerable.Range(0, DeityCount)
                .Select(i => { Image icon = Build.UI<Image>("Icon", gods.transform); icon.sprite = Blank("deity" + i); return icon.gameObject; }).ToList();
            ParticleBoxControl box = Box(shrine, "receiveAnyToken");

            ShrineOverlay overlay = Build.UI("ShrineOverlay", c, typeof(ShrineOverlay)).GetComponent<ShrineOverlay>();
            GameObject panel = Build.UI("Panel", overlay.transform);
            TMP_Text title = Build.Text("Title", panel.transform);
            List<DeityController> deities = Enumerable.Range(0, DeityCount).Select(i =>
            {
                var deity = At(Build.UI("Deity", panel.transform, typeof(Image), typeof(DeityController)).GetComponent<DeityController>(), -300f + 150f * i, 0f);
                deity.GetComponent<Image>().sprite = Blank("deity" + i);
                deity.gameObject.AddComponent<Button>().onClick.AddPersistentListener(deity, nameof(DeityController.Toggle));
                deity.Index = i;
                // Its tooltip: the deity and its skill, from the phrases MythicGod<i> and MythicGodSkill<i>, at its level.
                deity.gameObject.AddComponent<AttributeController>();
                deity.gameObject.AddComponent<MythicGodTooltip>().Set("data", deity.gameObject.AddComponent<MythicGodTooltipData>()
                    .Set("TextKey", "MythicGod" + i).Set("skillsKeys", new[] { "MythicGodSkill" + i }));
                deity.selectedOverlay = Build.UI("Selected", deity.transform, typeof(Image));
                deity.selectedOverlay.SetActive(false);
                deity.shrineOverlay = overlay;
                return deity;
            }).ToList();
            Button confirm = At(Build.Button("Continue", panel.transform, overlay, nameof(ShrineOverlay.Close), true), -100f, -200f);
            At(Build.Button("Back", panel.transform, overlay, nameof(ShrineOverlay.Close), false), 100f, -200f);
            panel.SetActive(false);
            overlay.Set("panel", panel).Set("deities", deities).Set("title", title).Set("continueButton", confirm)
                .Set("iconController", gods.GetComponent<DeityIconController>());

            shrine.AddComponent<ShrineController>().Set("shrinePivot", pivot).Set("shrinePanel", overlay).Set("particleBoxControl", box)
                .Set("fireGameObject", fire);
        }

        // The Christmas tree (switched on by ActivateOnEvent during the Christmas event): decorations dropped on it count
        // points; on the node before the boss its Sleep button (shown then, Go waits) turns the points into three gifts.
        private static void XmasTree(Transform c, Button go)
        {
            GameObject xmas = At(Build.UI("Xmas", c, typeof(ActivateOnEvent)).transform, 470f, -230f).gameObject;
            GameObject tree = At(Build.UI("Tree", xmas.transform, typeof(Image), typeof(Button), typeof(SimpleButtonSelector)).transform, 0f, 0f, 160f).gameObject;
            tree.GetComponent<Image>().sprite = Blank("xmasTree0");
            Transform presents = Build.UI("Presents", tree.transform).transform;
            Transform gifts = At(Build.UI("Gifts", tree.transform).transform, 0f, 110f);
            xmasTreeController controller = tree.AddComponent<xmasTreeController>();
            Button sleep = At(Build.Button("Sleep", xmas.transform, controller, nameof(xmasTreeController.SleepToGetGifts)), 0f, -120f, 80f);
            Phrase("Text", sleep.transform, "XmasSleep");
            sleep.gameObject.AddComponent<XmasButtonHide>();
            sleep.gameObject.AddComponent<SimpleButtonSelector>();
            sleep.gameObject.SetActive(false);
            Image hotkey = Build.UI<Image>("Hotkey", tree.transform);
            hotkey.sprite = Blank("hotkeyR1");
            tree.AddComponent<HotkeyController>().Set("hotKeyImage", hotkey.gameObject);
            controller.Set("nextButton", go).Set("XmasButton", sleep).Set("particleEffect", Fx("XmasFx").GetComponent<ParticleSystem>())
                .Set("pivot", tree.transform)
                .Set("itemImage", Enumerable.Range(0, 3).Select(i => CellImage(Build.UI("Present", presents))).ToList())
                .Set("itemSlot", Enumerable.Range(0, 3).Select(i => At(ItemSlot<PartyItem>("Gift", gifts), -70f + 70f * i, 0f, 60f)).ToList())
                .Set("audioHover", Clip("xmasHover")).Set("audioDecoration", Clip("xmasDecoration")).Set("audioSleep", Clip("xmasSleep"))
                .Set("audioSleep2", Clip("xmasSleep2")).Set("audioHohoho", Clip("xmasHohoho")).Set("audioCoal", Clip("xmasCoal"))
                .Set("treeArtProgress", Enumerable.Range(0, 8).Select(i => Blank("xmasTree" + i)).ToList());
            tree.SetActive(false);
            xmas.GetComponent<ActivateOnEvent>().Set("objectToActivate", tree);
        }

        // What follows the pointer while something is dragged (shown only while the mouse is the input in use).
        private static void Dragger(Transform c)
        {
            GameObject dragger = Build.UI("Dragger", c);
            Image itemFrame = Build.UI<Image>("ItemFrame", dragger.transform);
            dragger.AddComponent<DraggerContainer>().Set("heroImage", Build.UI<Image>("Hero", dragger.transform))
                .Set("heroFrame", Build.UI("HeroFrame", dragger.transform, typeof(Image))).Set("itemImage", Build.UI<Image>("Item", dragger.transform))
                .Set("itemFrame", itemFrame.gameObject.AddComponent<ShopItemCellBorder>().Set("cellBorderImage", itemFrame))
                .Set("tokenImage", Build.UI<Image>("Token", dragger.transform));
        }

        // Where the scene's layout (its layout groups and anchors, on a 1920x1080 canvas centred on 0,0) puts a part, as the
        // saved scene holds it: the keys' automatic navigation finds the neighbours of the selected part by these positions.
        private static T At<T>(T part, float x, float y, float size = 100f) where T : Component
        {
            var rect = (RectTransform)part.transform;
            rect.anchoredPosition = new Vector2(x, y);
            rect.sizeDelta = new Vector2(size, size);
            return part;
        }

        // A visual effect prefab (particles, drawn by nothing here).
        private static GameObject Fx(string name) => Engine.MakeAsset(Build.UI(name, null, typeof(ParticleSystem)));
    }
}
