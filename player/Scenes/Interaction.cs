// "Interaction", the scene MapProgress loads for a Mystery or Treasure node: InteractionManager instantiates the bard's
// event or the treasure chest (MapGlobalInfo.nodeInteraction). The event (InteractionNodeController) reads its node
// from InteractionNodeData and shows its title, its text (click it to skip the typing: SkipText), the party in its five
// places and one option a hero the node speaks to; an option's click (ChangeOption, then InteractionOptionSelected)
// gives its loot, shown at the loot places with the end-of-combat income parts. The chest gives its loot when opened
// (OpenChest). Continue, shown once the loot is given, goes back to the shop. The tokens the party holds are shown.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Scenes
    {
        // A party place's sprite renderers, in the order the controller reads them: [1] and [4] mark the selected
        // hero, [3] the hero and [5] his tier; [2] and [4] show a hero who joins or leaves.
        private static readonly string[] InteractionSlotParts = { "Pedestal", "Selected", "Joined", "Hero", "JoinedTier", "Tier" };

        // The party places by the controller's order (heroList: the King in the center, then front, right, back, left).
        private static readonly string[] InteractionPlaces = { "Center", "Front", "Right", "Back", "Left" };

        [Scene("Interaction")]
        private static void InteractionScene()
        {
            Build.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Canvas hud = Build.Canvas("HUD");
            InteractionTokens(hud.transform);
            Build.Obj("InteractionManager", null, typeof(InteractionManager)).GetComponent<InteractionManager>()
                .Set("bardInteraction", BardInteraction()).Set("treasureInteraction", TreasureInteraction());
        }

        // The tokens the party holds (ShopTokenPanel: the event's token loot is added there, and so to ShopData's).
        private static void InteractionTokens(Transform parent)
        {
            GameObject display = Engine.MakeAsset(Build.UI("Token", null, typeof(Button), typeof(BounceOnTrigger), typeof(ParticleBoxTrigger), typeof(ShopTokenDisplay)));
            display.GetComponent<ShopTokenDisplay>()
                .Set("quantityText", Build.Text("Count", display.transform)).Set("image", Build.UI<Image>("Image", display.transform))
                .Set("particleTrigger", display.GetComponent<ParticleBoxTrigger>()).Set("pivot", display.transform);
            Build.UI("Tokens", parent, typeof(ShopTokenPanel)).GetComponent<ShopTokenPanel>().Set("tokenDisplayPrefab", display.GetComponent<ShopTokenDisplay>());
        }

        // The bard's event: the node's title, text, party and options are loaded from InteractionNodeData when it starts.
        private static GameObject BardInteraction()
        {
            GameObject root = Engine.MakeAsset(Build.Obj("BardInteraction", null, typeof(InteractionNodeController)));
            Transform canvas = Build.UI("Canvas", root.transform, typeof(Canvas)).transform;
            TMP_Text title = Build.Text("Title", canvas);
            SpriteRenderer subline = Build.UI<SpriteRenderer>("Subline", canvas);
            subline.sprite = Blank("interactionSubline");
            GameObject description = Build.UI("Description", canvas, typeof(TextMeshProUGUI), typeof(Button));
            description.GetComponent<Button>().onClick.AddPersistentListener(root.GetComponent<InteractionNodeController>(), nameof(InteractionNodeController.SkipText));

            Transform party = Build.UI("Party", canvas).transform;
            List<GameObject> slots = InteractionPlaces.Select(place => InteractionSlot(place, party)).ToList();

            GameObject options = Build.UI("Options", canvas);
            InteractionNodeController controller = root.GetComponent<InteractionNodeController>();
            List<GameObject> containers = Enumerable.Range(0, InteractionPlaces.Length).Select(i => InteractionOption(i, options.transform, controller)).ToList();

            InteractionEnd(root, canvas, new List<GameObject> { options }, null, out List<GameObject> loot);
            controller.Set("nodeNameContainer", title).Set("nodeSublineContainer", subline)
                .Set("nodeDescriptionContainer", description.GetComponent<TMP_Text>())
                .Set("nodeOptions", Enumerable.Repeat("", InteractionPlaces.Length).ToList())
                .Set("nodeDescriptionResults", Enumerable.Repeat("", InteractionPlaces.Length).ToList())
                .Set("nodeOptionContainers", containers).Set("partyCharacterSlots", slots)
                .Set("lootPositions", loot).Set("performLoadExternalInfo", true);
            return root;
        }

        // The treasure: a chest whose click opens it and gives its loot (the first choice's loot, set here).
        private static GameObject TreasureInteraction()
        {
            GameObject root = Engine.MakeAsset(Build.Obj("TreasureInteraction", null, typeof(InteractionNodeController)));
            Transform canvas = Build.UI("Canvas", root.transform, typeof(Canvas)).transform;
            Phrase("Title", canvas, "nodeTitle_Treasure");
            InteractionNodeController controller = root.GetComponent<InteractionNodeController>();
            Button chest = Build.Button("Chest", canvas, controller, nameof(InteractionNodeController.OpenChest));
            Image chestImage = chest.GetComponentInChildren<Image>();
            chestImage.sprite = Blank("chestClosed");

            InteractionEnd(root, canvas, new List<GameObject>(), chestImage, out List<GameObject> loot);
            controller.Set("nodeOptions", new List<string>()).Set("nodeDescriptionResults", new List<string>())
                .Set("lootPositions", loot).Set("lootOnChoice1", new List<string> { "gold:10", "itemrarity:rare" });
            return root;
        }

        // What both share: the loot places and the income parts shown there, the sound and look of opening, the
        // tiers' sprites, and Continue (shown once the loot is given), which goes back to the shop.
        private static void InteractionEnd(GameObject root, Transform canvas, List<GameObject> hide, Image opened, out List<GameObject> loot)
        {
            Transform lootRow = Build.UI("Loot", canvas).transform;
            loot = Enumerable.Range(0, InteractionPlaces.Length).Select(i => Build.UI("Loot" + i, lootRow)).ToList();
            Button next = Build.Button("Continue", canvas, null, null);
            Phrase("Text", next.transform, "Continue");
            next.onClick.AddPersistentListener(next.gameObject.AddComponent<LoadSceneOnTrigger>().Set("sceneTarget", "Shop Rework"), nameof(LoadSceneOnTrigger.GoToScene));
            next.gameObject.SetActive(false);

            root.GetComponent<InteractionNodeController>()
                .Set("listToHide", hide).Set("listToShow", new List<GameObject> { next.gameObject })
                .Set("spriteToChange", opened).Set("spriteOnOpen", opened ? Blank("chestOpen") : null)
                .Set("chestOpenSound", Clip("chestOpen"))
                .Set("goldIncomePrefab", CombatGoldIncome()).Set("itemIncomePrefab", CombatItemIncome())
                .Set("tokenIncomePrefab", InteractionTokenIncome()).Set("heroIncomePrefab", InteractionHeroIncome())
                .Set("tiers", new List<Sprite> { Blank("tier1"), Blank("tier2"), Blank("tier3") })
                .Set("deactivatedTextColor", new Color(0.5f, 0.5f, 0.5f)).Set("deactivatedHeroColor", new Color(0.3f, 0.3f, 0.3f));
        }

        private static GameObject InteractionSlot(string place, Transform parent)
        {
            GameObject slot = Build.UI(place, parent);
            foreach (string part in InteractionSlotParts) Build.UI<SpriteRenderer>(part, slot.transform);
            return slot;
        }

        // An option: its background (lit when selected), frame, dimmed look, selection arrow and text, in the order the
        // controller reads its images; the click selects it and picks it.
        private static GameObject InteractionOption(int index, Transform parent, InteractionNodeController controller)
        {
            GameObject option = Build.UI("Option" + index, parent, typeof(Image), typeof(Button));
            foreach (string part in new[] { "Frame", "Dim", "Arrow" }) Build.UI<Image>(part, option.transform).sprite = Blank("option" + part);
            Build.Text("Text", option.transform);
            Button button = option.GetComponent<Button>();
            button.onClick.AddPersistentListener(controller, nameof(InteractionNodeController.ChangeOption), index);
            button.onClick.AddPersistentListener(controller, nameof(InteractionNodeController.InteractionOptionSelected));
            option.SetActive(false);
            return option;
        }

        private static GameObject InteractionTokenIncome()
        {
            GameObject income = Engine.MakeAsset(Build.UI("TokenIncome", null, typeof(EndCombatHudTokenIncome)));
            income.GetComponent<EndCombatHudTokenIncome>()
                .Set("tokenTextIncome", Build.UI<TextMeshProUGUI>("Income", income.transform))
                .Set("tokenTextTotal", Build.UI<TextMeshProUGUI>("Total", income.transform))
                .Set("itemImage", Build.UI<Image>("Token", income.transform))
                .Set("defaultItemSprite", Blank("token"));
            return income;
        }

        private static GameObject InteractionHeroIncome()
        {
            GameObject income = Engine.MakeAsset(Build.UI("HeroIncome", null, typeof(EndCombatHudHeroIncome)));
            income.GetComponent<EndCombatHudHeroIncome>()
                .Set("heroTextIncome", Build.UI<TextMeshProUGUI>("Name", income.transform))
                .Set("heroSprite", Build.UI<Image>("Hero", income.transform))
                .Set("heroTier", Build.UI<Image>("Tier", income.transform))
                .Set("defaultItemSprite", Blank("hero"))
                .Set("tiers", new[] { Blank("tier1"), Blank("tier2"), Blank("tier3") });
            return income;
        }
    }
}
