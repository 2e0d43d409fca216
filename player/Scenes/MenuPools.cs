// The meta screens. In the menu: the Challenges button (AchievementInterfaceTrigger: the achievement list the core
// scene holds), the Compendium button (CompendiumInterfaceTrigger: the core scene's item grid) and the heroes on show
// (MenuHeroesSetup). In the first shop: the hero pool and the item pool, since their code works on that scene's
// objects (a pool change refreshes the first shop's heroes through ShopSellerHeroes.FirstShop, and closing the item
// pool re-rolls the starting items into the King's cell and the bag through RandomizeStartingItems).
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Scenes
    {
        static partial void MenuPools(Transform canvas)
        {
            Button challenges = Build.Button("Challenges", canvas, null, null);
            Phrase("Text", challenges.transform, "Challenges");
            var achievements = challenges.gameObject.AddComponent<AchievementInterfaceTrigger>()
                .Set("achievementCountButton", Build.Text("Count", challenges.transform));
            challenges.onClick.AddPersistentListener(achievements, nameof(AchievementInterfaceTrigger.Show));

            Button compendium = Build.Button("Compendium", canvas, null, null);
            Phrase("Text", compendium.transform, "Compendium");
            compendium.onClick.AddPersistentListener(compendium.gameObject.AddComponent<CompendiumInterfaceTrigger>(), nameof(CompendiumInterfaceTrigger.Show));

            GameObject heroes = Build.UI("MenuHeroes", canvas, typeof(MenuHeroesSetup));
            heroes.GetComponent<MenuHeroesSetup>().Set("slots", Enumerable.Range(0, 3).Select(i =>
            {
                GameObject slot = Build.UI("Slot", heroes.transform);
                Build.UI<Image>("Hero", slot.transform);
                return slot;
            }).ToList());
        }

        static partial void FirstShopPools(Transform canvas)
        {
            HeroPoolPanel(canvas);
            ItemPoolPanel(canvas);
        }

        // The hero pool: HeroPool on an object that stays on, so its cells are made once, as the scene starts (OnEnable);
        // Open and Close switch its child panel, which switches itself off again once a hero is bought (PoolPanel).
        private static void HeroPoolPanel(Transform canvas)
        {
            var pool = Build.UI("HeroPool", canvas, typeof(HeroPool), typeof(ConnectSelectables)).GetComponent<HeroPool>();
            GameObject panel = PoolPanel(pool.transform);
            TMP_Text title = Build.Text("Title", panel.transform);
            ScrollRect scroll = Scroll(panel.transform, out RectTransform cells);
            cells.gameObject.AddComponent<GridLayoutGroup>();
            PoolButton("Randomize", panel.transform, pool, nameof(HeroPool.RandomizePool), "RandomPool");
            PoolButton("RandomizeSynergy", panel.transform, pool, nameof(HeroPool.RandomizeSynergyPool), "RandomSynergies");
            Button back = PoolButton("Continue", panel.transform, pool, nameof(HeroPool.Close), "Continue");
            panel.SetActive(false);
            pool.Set("heroCell", HeroCell()).Set("panel", panel).Set("scrollRect", scroll).Set("cellsPanel", cells.gameObject)
                .Set("title", title).Set("continueButton", back);
            PoolButton("HeroPoolButton", canvas, pool, nameof(HeroPool.Open), "HeroPool");
        }

        // A hero of the pool: a click toggles it in or out (HeroCellPool.Toggle); its two synergies show their tooltips.
        private static GameObject HeroCell()
        {
            GameObject cell = Engine.MakeAsset(Build.UI("HeroCell", null, typeof(Button), typeof(HeroCellPool)));
            var hero = cell.GetComponent<HeroCellPool>();
            hero.Set("bg", Build.UI<Image>("Background", cell.transform)).Set("icon", Build.UI<Image>("Icon", cell.transform))
                .Set("selectedPointer", Selected(cell.transform)).Set("selectedButton", Build.UI<Image>("Select", cell.transform))
                .Set("lockedSprite", Blank("heroLocked")).Set("lockedBg", Blank("heroLockedBg")).Set("hiddenColor", new Color(1f, 1f, 1f, 0f));
            Image synergy1 = Build.UI<Image>("Synergy1", cell.transform), synergy2 = Build.UI<Image>("Synergy2", cell.transform);
            hero.Set("synergyIcon", synergy1).Set("synergyIcon2", synergy2)
                .Set("synergyTooltip", synergy1.gameObject.AddComponent<SynergyTooltip>())
                .Set("synergyTooltip2", synergy2.gameObject.AddComponent<SynergyTooltip>());
            cell.GetComponent<Button>().onClick.AddPersistentListener(hero, nameof(HeroCellPool.Toggle));
            return cell;
        }

        // The item pool, built like the hero pool: Close saves it and re-rolls the starting items (RandomizeStartingItems,
        // on the King's cell and the bag of this scene); the ban button bans every non-basic item, or frees them all when
        // all are banned. The starting-items button rolls the starting items anew once the Forest is beaten (ItemGiver),
        // then shows the bag.
        private static void ItemPoolPanel(Transform canvas)
        {
            ShopBag bag = canvas.GetComponentInChildren<ShopBag>(true);
            PartyHero king = canvas.GetComponentsInChildren<PartyHero>(true).First(h => h.Index == 4);
            var pool = Build.UI("ItemPool", canvas, typeof(ItemPool), typeof(ConnectSelectables), typeof(RandomizeStartingItems)).GetComponent<ItemPool>();
            GameObject panel = PoolPanel(pool.transform);
            TMP_Text title = Build.Text("Title", panel.transform);
            ScrollRect scroll = Scroll(panel.transform, out RectTransform cells);
            cells.gameObject.AddComponent<GridLayoutGroup>();
            PoolButton("BanAll", panel.transform, pool, nameof(ItemPool.ToggleBanButton), "BanAll");
            Button back = PoolButton("Continue", panel.transform, pool, nameof(ItemPool.Close), "Continue");
            panel.SetActive(false);
            pool.GetComponent<RandomizeStartingItems>().Set("bag", bag).Set("kingCell", king);
            pool.Set("itemCell", ItemCell()).Set("panel", panel).Set("scrollRect", scroll).Set("cellsPanel", cells.gameObject)
                .Set("title", title).Set("continueButton", back).Set("randomizeItemsButton", pool.GetComponent<RandomizeStartingItems>());
            PoolButton("ItemPoolButton", canvas, pool, nameof(ItemPool.Open), "ItemPool");
            Button items = PoolButton("StartingItems", canvas, null, null, "StartingItems");
            items.onClick.AddPersistentListener(items.gameObject.AddComponent<ItemGiver>(), nameof(ItemGiver.GiveItems));
            items.onClick.AddPersistentListener(bag, nameof(ShopBag.Refresh));
        }

        // The panel of a pool, switched off until the pool's Open; once a hero is bought it switches itself off as it
        // is switched on (HideIfHeroBuyedFirstShop), so no pool opens after the purchase (the item pool's Close would
        // re-roll the starting party).
        private static GameObject PoolPanel(Transform pool)
        {
            GameObject panel = Build.UI("Panel", pool, typeof(HideIfHeroBuyedFirstShop));
            panel.GetComponent<HideIfHeroBuyedFirstShop>().Set("enabler", pool.parent.GetComponentInChildren<ShopPlayButtonEnabler>());
            return panel;
        }

        // An item of the pool: a click cycles it (ItemCellPool.Toggle): a rare or epic item becomes a favourite, then
        // banned, then neutral; others are banned, then neutral; basic items can't be banned. Its status icon shows which.
        private static GameObject ItemCell()
        {
            GameObject cell = Engine.MakeAsset(Build.UI("ItemCell", null, typeof(Button), typeof(ItemCellPool), typeof(ScrollButtonSelector)));
            var item = cell.GetComponent<ItemCellPool>();
            item.Set("bg", Build.UI<Image>("Background", cell.transform)).Set("icon", Build.UI<Image>("Icon", cell.transform))
                .Set("selectedPointer", Selected(cell.transform)).Set("selectedButton", Build.UI<Image>("Select", cell.transform))
                .Set("statusIcon", Build.UI<Image>("Status", cell.transform))
                .Set("bannedIcon", Blank("banned")).Set("favoritedIcon", Blank("favorite")).Set("basicIcon", Blank("basic"));
            cell.GetComponent<Button>().onClick.AddPersistentListener(item, nameof(ItemCellPool.Toggle));
            return cell;
        }

        // The marker of a chosen cell (shown while its Image is enabled; hidden until the cell is chosen).
        private static Image Selected(Transform cell)
        {
            Image pointer = Build.UI<Image>("Pointer", cell);
            pointer.sprite = Blank("selected");
            pointer.enabled = false;
            return pointer;
        }

        // A button with its label in the current language.
        private static Button PoolButton(string name, Transform parent, Object target, string method, string phrase)
        {
            Button button = Build.Button(name, parent, target, method);
            Phrase("Text", button.transform, phrase);
            return button;
        }
    }
}
