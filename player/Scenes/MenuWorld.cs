// The zone selection (WorldManager), the scene New Run's MenuWindow opens: a ZoneBehaviour a zone of ZonesManager's list, each showing its lock,
// its crown once beaten and an arrow when selected; its click (SelectZone) selects it, which makes it the current zone
// (ZonesManager.SetCurrentZone, so CombatManager loads its stages) and shows its tooltip (ZoneTooltip: banner, texts and
// heroes). Play, enabled once a zone is selected, starts the new run there: WorldManager.AdvanceToShop checks the heroes
// the zone unlocks and opens the first shop.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Scenes
    {
        [Scene("World")]
        private static void World()
        {
            Build.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Transform canvas = Build.Canvas().transform;
            GameObject world = Build.UI("World", canvas, typeof(WorldManager));
            TMPro.TMP_Text title = Build.Text("Title", world.transform);
            Transform zones = Build.UI("Zones", world.transform).transform;
            ZoneBehaviour[] zoneButtons = Content.Zones.Select((zone, i) => WorldZone(zone, i >= Content.Zones.Count / 2, zones)).ToArray();

            WorldManager manager = world.GetComponent<WorldManager>();
            Button play = Build.Button("Play", world.transform, manager, nameof(WorldManager.AdvanceToShop));
            play.interactable = false;
            play.gameObject.AddComponent<BounceOnHover>().enabled = false;
            TMPro.TMP_Text playText = Phrase("Text", play.transform, "Play");
            // Keys and controllers go along the zones and down to Play (explicit navigation); the selected button shows the
            // controller cursor (SimpleButtonSelector).
            Button[] row = zoneButtons.Select(z => z.GetComponent<Button>()).ToArray();
            foreach (Button button in row.Append(play)) button.gameObject.AddComponent<SimpleButtonSelector>();
            for (int i = 0; i < row.Length; i++)
                row[i].navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit, selectOnLeft = i > 0 ? row[i - 1] : null, selectOnRight = i + 1 < row.Length ? row[i + 1] : null,
                    selectOnDown = play,
                };
            play.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = row[0] };

            manager.Set("zones", zoneButtons.ToList()).Set("button", play).Set("buttonText", playText)
                .Set("colorOff", new Color(0.5f, 0.5f, 0.5f)).Set("colorOn", Color.white)
                .Set("title", title).Set("tooltip", WorldTooltip(world.transform));
        }

        private static ZoneBehaviour WorldZone(ZoneData data, bool right, Transform parent)
        {
            Button button = Build.Button(data.Name, parent, null, null);
            button.GetComponentInChildren<Image>().sprite = data.Banner;
            Phrase("Name", button.transform, data.Name.ToLower().Replace(" ", ""));
            GameObject locked = WorldMark("Lock", button.transform, "zoneLocked");
            GameObject arrow = WorldMark("Arrow", button.transform, "zoneSelected");
            GameObject crown = WorldMark("Crown", button.transform, "zoneBeaten");
            ZoneBehaviour zone = button.gameObject.AddComponent<ZoneBehaviour>()
                .Set("lockSprite", locked).Set("selectionArrow", arrow).Set("victoryCrown", crown)
                .Set("Data", data).Set("ZoneIsRight", right);
            button.onClick.AddPersistentListener(zone, nameof(ZoneBehaviour.SelectZone));
            return zone;
        }

        private static GameObject WorldMark(string name, Transform parent, string sprite)
        {
            Image image = Build.UI<Image>(name, parent);
            image.sprite = Blank(sprite);
            image.gameObject.SetActive(false);
            return image.gameObject;
        }

        // The selected zone's tooltip (switched off until a zone is selected): its banner, name, description, flavour and
        // the heroes it unlocks, one pedestal each.
        private static ZoneTooltip WorldTooltip(Transform parent)
        {
            GameObject tooltip = Build.UI("ZoneTooltip", parent, typeof(ZoneTooltip));
            GameObject heroesTitle = Phrase("HeroesTitle", tooltip.transform, "zoneHeroes").gameObject;
            GameObject pedestal = Engine.MakeAsset(Build.UI("HeroPedestal", null, typeof(HeroPedestal)));
            pedestal.GetComponent<HeroPedestal>().Set("heroImage", Build.UI<Image>("Hero", pedestal.transform));
            tooltip.GetComponent<ZoneTooltip>()
                .Set("banner", Build.UI<Image>("Banner", tooltip.transform))
                .Set("title", Build.Text("Title", tooltip.transform))
                .Set("description", Build.Text("Description", tooltip.transform))
                .Set("flavorText", Build.Text("Flavor", tooltip.transform))
                .Set("heroesTitle", heroesTitle)
                .Set("heroesDisplay", Build.UI("Heroes", tooltip.transform))
                .Set("heroesDisplayPrefab", pedestal.GetComponent<HeroPedestal>());
            tooltip.SetActive(false);
            return tooltip.GetComponent<ZoneTooltip>();
        }
    }
}
