// The unit prefabs: the heroes (a HeroDataRework prefab with its combat prefab and its shadow, the enemy copy the
// hero-themed waves spawn with '@'), the King, the enemies by their wave-file keys, the summons, and the shared
// buff icon and projectile. Each unit is built as the game's unit prefabs are: EntityController, AttributeController,
// GraphicsContainer, Health with its HealthBar, BuffController, SkillController, a body that moves, and its skills as
// Lego pieces (a BaseSkill with its EffectBase effects) on child objects.
using System;
using System.Collections.Generic;
using System.Linq;
using BRAVETOR.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    internal static partial class Content
    {
        /// <summary>
        /// Built first in LoadUnits, because Body hands this icon to every BuffController it
        /// creates; a body built earlier would get a null icon prefab.
        /// </summary>
        private static BuffIcon buffIconPrefab;
        /// <summary>
        /// Shoot stores this value in each ProjectileSkill when the skill is built, so it has to be
        /// set before any hero or enemy that shoots is made.
        /// </summary>
        private static DummyProjectile projectilePrefab;
        /// <summary>
        /// The ranger's Summon stores whatever this field holds at that moment, so the wolf is
        /// built before the heroes. The ranger's player body and its shadow both get this same
        /// prefab.
        /// </summary>
        private static EntityController wolfPrefab;
        /// <summary>
        /// The BoneLord's Raise skill stores this prefab, so it is built before the enemies.
        /// </summary>
        private static EntityController minionPrefab;

        /// <summary>
        /// Fills Heroes (shop heroes, then the King), sets King and fills Enemies. Every unit is
        /// assembled from the Body, skill and effect helpers below, in an order that matters:
        /// shared prefabs first, then the summons, then the units that reference them.
        /// </summary>
        private static void LoadUnits()
        {
            // Every prefab in the file is built inside this single Engine.Deferred scope, which is
            // disposed once the last enemy has been added.
            using (Engine.Deferred())
            {
                buffIconPrefab = BuffIconPrefab();
                projectilePrefab = ProjectilePrefab();
                // A summon with 14 hp, speed 3 and the tag "pet". Its melee has priority 1, a 1.2s
                // cooldown, 2 damage plus 1 per level, and range 1.5.
                wolfPrefab = Summoned("Wolf", 14, 3f, new[] { "pet" }, s => Melee(s, 1, 1.2f, 2, 1, 1.5f));
                minionPrefab = Summoned("Minion", 8, 2f, new[] { "skeleton" }, s => Melee(s, 1, 1.6f, 1, 1, 1.5f));

                // Hero arguments in order: id, display name, zone, faction, role, hp, speed, reach
                // (where the shadow stops chasing), attributes, tooltip, and the skill builder.
                // Atts(("armor", 2, 0)) gives armor a flat 2 and a mult of 0.
                Heroes.Add(Hero("knight", "Knight", ZoneId.Noone, "Protagonist", "Tough", 30, 2.6f, 1f, Atts(("armor", 2, 0)),
                    "Strikes for (3/4/5) damage. Every 10s blocks the next 2 hits.", u =>
                    {
                        // Melee arguments: priority 1, 1.6s cooldown, base damage 3,
                        // damagePerLevel 1, range 1.5.
                        Melee(Child(u, "Attack"), 1, 1.6f, 3, 1, 1.5f);
                        GameObject s = Child(u, "Guard");
                        // A chain built on the Guard object. A CooldownLegoSkill (priority 2,
                        // cooldown 10, coolup 2) fires a TargetSelfLegoSkill, which applies a
                        // BlockEffect of 2 hits lasting 6. All three components sit on that one
                        // child.
                        Every(s, 2, 10, 2, OnSelf(s, Block(s, 2, 6)));
                    }));
                Heroes.Add(Hero("archer", "Archer", ZoneId.Noone, "Frenzy", "Rusher", 18, 2.8f, 4f, Atts(("ad", 1, 0)),
                    "Shoots the closest foe for (2/3/4) damage.", u =>
                    {
                        GameObject s = Child(u, "Shoot");
                        // Shoot arguments: priority 1, 1.4s cooldown, range 5, hit radius 0.3.
                        // Damage takes one value per level (2, 3, 4).
                        Shoot(s, 1, 1.4f, 5, 0.3f, Damage(s, 2, 3, 4));
                    }));
                Heroes.Add(Hero("cleric", "Cleric", ZoneId.Noone, "Heavenly", "Tough", 22, 2.6f, 1f, Atts(),
                    "Heals the most wounded ally for (4) health.", u =>
                    {
                        // Heal arguments: priority 2, 3s cooldown, 4 health, range 4. The melee on
                        // its own child gives the cleric a priority-1 attack as well.
                        Heal(Child(u, "Heal"), 2, 3, 4, 4);
                        Melee(Child(u, "Attack"), 1, 2, 1, 1, 1.5f);
                    }));
                HeroDataRework rogue = Hero("rogue", "Rogue", ZoneId.Noone, "Protagonist", "Rusher", 18, 3f, 1f, Atts(),
                    "Quick stabs for (2/3/4) damage that poison for 1 damage a second.", u =>
                    {
                        GameObject s = Child(u, "Attack");
                        // Poison is 1 damage per tick. Dot fixes the tick delay at 1s and the
                        // duration is 4, so a fresh poison runs 4 seconds. Its buff sprite is
                        // named "buffPoison".
                        Melee(s, 1, 1f, 2, 1, 1.5f, Dot(s, "Poison", 1, 4));
                    });
                // The rogue is held in a local so this component can be put on its data object,
                // not on either combat body, before it joins Heroes. The values are passed as they
                // stand.
                rogue.gameObject.AddComponent<OnWukongPurchase>().Set("itemIndex", 96).Set("onlyFirstShop", true);
                Heroes.Add(rogue);
                Heroes.Add(Hero("berserker", "Berserker", ZoneId.Noone, "Frenzy", "Tough", 26, 2.6f, 1f, Atts(("armor", 1, 0)),
                    "Strikes for (3/4/5) damage; each hit makes him attack faster.", u =>
                    {
                        GameObject s = Child(u, "Attack");
                        // On each hit, Self applies to the attacker a stacking "Rage" buff on the
                        // "cdr" attribute. Each stack is AttributeValue(0, 8): flat 0 and mult 8,
                        // read in the same order as Atts. It caps at 6 stacks and lasts 5.
                        Melee(s, 1, 1.8f, 3, 1, 1.5f, Self(s, Stacking(s, "Rage", "cdr", new AttributeValue(0, 8), 6, 5)));
                    }));
                Heroes.Add(Hero("mage", "Mage", ZoneId.Noone, "Mythic", "Rusher", 16, 2.6f, 4f, Atts(("ap", 2, 0)),
                    "Hurls a fireball that bursts for (3/4/6) damage around the foe.", u =>
                    {
                        GameObject s = Child(u, "Fireball");
                        // The only shooter with a 1.5 hit radius, where the others use 0.3. Shoot
                        // puts that radius on the AoETargeterInjector, so the fireball's damage
                        // lands on every enemy the targeter finds within 1.5.
                        Shoot(s, 1, 2.2f, 5, 1.5f, Damage(s, 3, 4, 6));
                    }));

                // ZoneId.Forest puts the druid in the Forest zone's hero list (NewZone filters
                // Heroes by zone), not among the Noone defaults.
                Heroes.Add(Hero("druid", "Druid", ZoneId.Forest, "Heavenly", "Tough", 24, 2.6f, 1f, Atts(),
                    "Every 9s gives nearby allies barkskin: the next 2 hits deal 1 damage.", u =>
                    {
                        GameObject s = Child(u, "Barkskin");
                        // Every 9s (coolup 1) the self-targeted step fires an AoE of radius 4 on
                        // allies. createOnTarget is false, and the AoE gives each ally a barkskin
                        // of 2 hits lasting 8.
                        Every(s, 2, 9, 1, OnSelf(s, Area(s, 4, TargetType.Ally, false, Barkskin(s, 2, 8))));
                        Melee(Child(u, "Attack"), 1, 1.6f, 3, 1, 1.5f);
                    }));
                Heroes.Add(Hero("ranger", "Ranger", ZoneId.Forest, "Woodlander", "Rusher", 20, 2.8f, 4f, Atts(("ad", 1, 0)),
                    "Calls a wolf to fight at her side and shoots for (2/3/4) damage.", u =>
                    {
                        // Summon arguments: priority 2, wolfPrefab, a cap of 1, and a resummon
                        // wait of 8s.
                        Summon(Child(u, "Wolf"), 2, wolfPrefab, 1, 8);
                        GameObject s = Child(u, "Shoot");
                        Shoot(s, 1, 1.5f, 5, 0.3f, Damage(s, 2, 3, 4));
                    }));
                Heroes.Add(Hero("treant", "Treant", ZoneId.Forest, "Woodlander", "Tough", 36, 2.2f, 1f, Atts(("armor", 3, 0)),
                    "Slams the ground, hurting every foe around the target for (2/3/4).", u =>
                    {
                        GameObject s = Child(u, "Slam");
                        // The melee deals its own 2 damage per level. On hit, an enemy AoE of
                        // radius 1.5, created on the target, deals 2/3/4.
                        Melee(s, 1, 2.4f, 2, 1, 1.5f, Area(s, 1.5f, TargetType.Enemy, true, Damage(s, 2, 3, 4)));
                    }));

                Heroes.Add(Hero("frostmage", "Frost Mage", ZoneId.Frost, "Cold", "Rusher", 16, 2.6f, 4f, Atts(("ap", 1, 0)),
                    "Shoots ice for (1/2/3) damage and 34 frostbite.", u =>
                    {
                        GameObject s = Child(u, "Ice");
                        // Two projectile effects: damage 1/2/3, then 34 frostbite. Frost adds 5
                        // more stack per level.
                        Shoot(s, 1, 1.8f, 5, 0.3f, Damage(s, 1, 2, 3), Frost(s, 34));
                    }));
                Heroes.Add(Hero("yeti", "Yeti", ZoneId.Frost, "Cold", "Tough", 32, 2.4f, 1f, Atts(("armor", 1, 0)),
                    "Claws for (3/4/5) damage and 25 frostbite.", u =>
                    {
                        GameObject s = Child(u, "Attack");
                        // The literal 2 is the cooldown, widened to float.
                        Melee(s, 1, 2, 3, 1, 1.5f, Frost(s, 25));
                    }));
                Heroes.Add(Hero("icepriest", "Ice Priest", ZoneId.Frost, "Mythic", "Tough", 22, 2.6f, 1f, Atts(),
                    "Heals for (3); every 12s shields nearby allies from the next hit.", u =>
                    {
                        // Heal gives 3 health on a 3.5s cooldown within range 4. Heal fixes the
                        // cooldown reduction per level at 0.25 for every healer.
                        Heal(Child(u, "Heal"), 2, 3.5f, 3, 4);
                        GameObject s = Child(u, "Shield");
                        // The shield chain has priority 3, cooldown 12 and coolup 3. The AoE of
                        // radius 4 gives each ally a 1-hit block lasting 5.
                        Every(s, 3, 12, 3, OnSelf(s, Area(s, 4, TargetType.Ally, false, Block(s, 1, 5))));
                        Melee(Child(u, "Attack"), 1, 2, 1, 1, 1.5f);
                    }));

                Heroes.Add(Hero("siren", "Siren", ZoneId.Deep, "Deep", "Rusher", 18, 2.8f, 4f, Atts(),
                    "Sings to heal for (3); her shots bleed foes.", u =>
                    {
                        // The Song child is a plain HealSkill: 3 health on a 4s cooldown within
                        // range 4.
                        Heal(Child(u, "Song"), 2, 4, 3, 4);
                        GameObject s = Child(u, "Shoot");
                        // Each shot carries two effects: 1/2/3 damage, then a Bleed of 1 damage
                        // per 1s tick for 3s.
                        Shoot(s, 1, 1.6f, 5, 0.3f, Damage(s, 1, 2, 3), Dot(s, "Bleed", 1, 3));
                    }));
                // Reach 1.5 is only the shadow's chase stop. The spear's own range, set below, is
                // 2.2.
                Heroes.Add(Hero("harpooner", "Harpooner", ZoneId.Deep, "Deep", "Tough", 28, 2.6f, 1.5f, Atts(("armor", 1, 0)),
                    "Long spear for (2/3/4) damage; each hit adds 1 damage, up to 5.", u =>
                    {
                        GameObject s = Child(u, "Spear");
                        // Each hit adds a "Fury" stack of AttributeValue(1) to the harpooner's
                        // "dmg" attribute. It is capped at 5 stacks, and each stack lasts 6.
                        Melee(s, 1, 1.6f, 2, 1, 2.2f, Self(s, Stacking(s, "Fury", "dmg", new AttributeValue(1), 5, 6)));
                    }));

                // King is assigned here and added to Heroes last. LoadWorld leaves the King out by
                // comparing against this field, so it must be set before LoadWorld runs.
                King = KingHero();
                Heroes.Add(King);

                // Enemy arguments: name, wave-file keys, hp, speed, reach, attributes, tags,
                // skills, then an optional collider size and hp per level. Both "sk" and "mn" name
                // this skeleton. Its melee gains 0 damage per level.
                Enemies.Add(Enemy("Skeleton", new[] { "sk", "mn" }, 8, 2f, 1f, Atts(), new[] { "skeleton" }, u =>
                    Melee(Child(u, "Attack"), 1, 1.6f, 1, 0, 1.5f)));
                Enemies.Add(Enemy("SkeletonArcher", new[] { "ar", "rn" }, 9, 2f, 4f, Atts(), new[] { "skeleton" }, u =>
                {
                    GameObject s = Child(u, "Shoot");
                    Shoot(s, 1, 2, 5.5f, 0.3f, Damage(s, 2, 3, 4));
                }));
                // Size 0.6 becomes the Brute's collider radius, in place of the default 0.4.
                Enemies.Add(Enemy("Brute", new[] { "br", "tn" }, 30, 1.5f, 1f, Atts(("armor", 3, 0)), new[] { "brute" }, u =>
                    Melee(Child(u, "Attack"), 1, 2.5f, 4, 2, 1.7f), 0.6f));
                Enemies.Add(Enemy("Shaman", new[] { "sh" }, 14, 1.8f, 3.5f, Atts(), new[] { "shaman" }, u =>
                {
                    // The shaman is the only healer that passes healSelf as true.
                    Heal(Child(u, "Heal"), 2, 3, 3, 5, true);
                    Melee(Child(u, "Attack"), 1, 2, 1, 1, 1.5f);
                }));
                Enemies.Add(Enemy("FrostCaster", new[] { "fr", "cn" }, 12, 1.8f, 4f, Atts(), new[] { "caster" }, u =>
                {
                    GameObject s = Child(u, "Ice");
                    Shoot(s, 1, 2.4f, 5.5f, 0.3f, Damage(s, 1, 2, 3), Frost(s, 30));
                }));
                // Trailing arguments: collider size 0.9 and 40 hp per level, against the default
                // of 5.
                Enemies.Add(Enemy("BoneLord", new[] { "bs" }, 200, 1.6f, 1.2f, Atts(("armor", 2, 0)), new[] { "boss" }, u =>
                {
                    // Raises up to 2 minions with priority 4. It waits 6s before raising again.
                    Summon(Child(u, "Raise"), 4, minionPrefab, 2, 6);
                    GameObject quake = Child(u, "Quake");
                    // The quake chain lives on one child. The cooldown skill (priority 3, every
                    // 5s, coolup 2) fires on the closest enemy within 2.5. That skill triggers an
                    // enemy AoE of radius 2 on that target, dealing 6/8/10.
                    Every(quake, 3, 5, 2, OnClosest(quake, 2.5f, Area(quake, 2, TargetType.Enemy, true, Damage(quake, 6, 8, 10))));
                    GameObject rage = Child(u, "Enrage");
                    // The Enrage chain has priority 2, cooldown 8 and coolup 8. It stacks
                    // AttributeValue(0, 10) on "cdr" up to 5 times, with a duration of -1 where
                    // every other stacking buff passes a positive duration.
                    Every(rage, 2, 8, 8, OnSelf(rage, Stacking(rage, "Enrage", "cdr", new AttributeValue(0, 10), 5, -1)));
                    Melee(Child(u, "Attack"), 1, 2, 5, 2, 1.8f);
                }, 0.9f, 40));
            }
        }

        /// <summary>
        /// Makes a Sprite that carries only its name. Every sprite in this file is made this way,
        /// so its identity is that string, such as "KnightWeapon" or "buffPoison".
        /// </summary>
        private static Sprite Art(string name) => new Sprite { name = name };

        /// <summary>
        /// Creates a named child object under the parent through Build.Obj. Skills and their
        /// effects are hung on these children.
        /// </summary>
        private static GameObject Child(GameObject parent, string name) => Build.Obj(name, parent.transform);

        /// <summary>
        /// Turns each (key, flat, mult) tuple into an AttKeyValue. For example, ("armor", 2, 0)
        /// gives armor AttributeValue(2, 0). Atts() with no tuples returns an empty list.
        /// </summary>
        private static List<AttKeyValue> Atts(params (string key, float flat, float mult)[] attributes)
            => attributes.Select(a => new AttKeyValue(a.key, new AttributeValue(a.flat, a.mult))).ToList();

        private static BuffIcon BuffIconPrefab()
        {
            // A parentless UI object with an Image and a BuffIcon. Its counter is a child text,
            // and its image and rect transform are the object's own.
            GameObject go = Engine.MakeAsset(Build.UI("BuffIcon", null, typeof(Image), typeof(BuffIcon)));
            return go.GetComponent<BuffIcon>().Set("counter", Build.Text("Counter", go.transform)).Set("image", go.GetComponent<Image>())
                .Set("rectTransform", go.GetComponent<RectTransform>());
        }

        // The projectile every ProjectileSkill fires: it flies as its skill's move injector says and hits as its targeter says.
        private static DummyProjectile ProjectilePrefab()
        {
            // The projectile is an EntityController of type Projectile with a kinematic body and a
            // 0.15-radius trigger collider.
            GameObject go = Engine.MakeAsset(new GameObject("Projectile"));
            go.AddComponent<EntityController>().Type = EntityType.Projectile;
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Collider2D collider = go.AddComponent<Collider2D>();
            collider.isTrigger = true;
            collider.radius = 0.15f;
            SpriteRenderer sprite = Build.Add<SpriteRenderer>("Sprite", go.transform);
            sprite.sprite = Art("projectile");
            // The expiration timer gets the sprite renderer, sets itself up, and runs for 3s with
            // blinking off.
            go.AddComponent<ProjectileExpirationTimer>().Set("renderer", sprite).Set("autoSetUp", true).Set("autoTimer", 3f).Set("blinkFlag", false);
            return go.AddComponent<DummyProjectile>().Set("spriteRenderer", sprite);
        }

        // A combat unit's body: identity, stats, graphics, health, buffs, skills, movement.
        private static GameObject Body(string name, int team, string[] tags, float hp, float hpPerLevel, float speed,
            List<AttKeyValue> attributes, Color color, float size = 0.4f, bool ranked = false)
        {
            // team is a raw int. Heroes and the King pass Team.Player, while shadows, enemies and
            // summons pass 2.
            GameObject go = Engine.MakeAsset(new GameObject(name));
            EntityController entity = go.AddComponent<EntityController>();
            entity.Type = EntityType.Unit;
            entity.Team = team;
            entity.Tags = tags.ToList();
            // Builds new AttKeyValue entries from the given list rather than storing it. Hero
            // passes one list to both bodies and to HeroData, and only HeroData keeps the list
            // itself.
            go.AddComponent<AttributeController>().Set("startingKeyValues", attributes.Select(a => new AttKeyValue(a.Key, new AttributeValue(a.Value))).ToList());

            GameObject graphics = Child(go, "Graphics");
            SpriteRenderer body = Build.Add<SpriteRenderer>("Body", graphics.transform);
            // Sprites are named from the body name: "Knight" and "KnightWeapon". The Hand renderer
            // gets no sprite.
            body.sprite = Art(name);
            SpriteRenderer hand = Build.Add<SpriteRenderer>("Hand", graphics.transform);
            SpriteRenderer weapon = Build.Add<SpriteRenderer>("Weapon", graphics.transform);
            weapon.sprite = Art(name + "Weapon");
            GameObject ui = Build.UI("UI", go.transform);
            GameObject buffs = Build.UI("Buffs", ui.transform);
            // rankStars and rankWeapons start as empty arrays, so unranked bodies still hold
            // non-null arrays.
            GraphicsContainer container = go.AddComponent<GraphicsContainer>().Set("graphics", graphics.transform)
                .Set("uiContainer", ui.GetComponent<RectTransform>()).Set("MainColor", color)
                .Set("BodySpriteRenderer", body).Set("handSpriteRenderer", hand).Set("WeaponSpriteRenderer", weapon)
                .Set("rankStars", new Sprite[0]).Set("rankWeapons", new Sprite[0]);
            // Only Hero passes ranked: true, for both the player body and the shadow. The King and
            // the enemies get no rank renderer.
            if (ranked)
            {
                // Three stars and three weapon sprites per hero, such as "KnightWeapon1" through
                // "KnightWeapon3".
                container.Set("rankRenderer", Build.UI<Image>("Rank", ui.transform))
                    .Set("rankStars", new[] { Art("rank1"), Art("rank2"), Art("rank3") })
                    .Set("rankWeapons", new[] { Art(name + "Weapon1"), Art(name + "Weapon2"), Art(name + "Weapon3") });
            }

            // hpPerLevel is 5 for heroes and the King, 3 for summons, and 5 or the given value for
            // enemies (40 for the BoneLord).
            go.AddComponent<Health>().Set("max", hp).Set("hpPerLevel", hpPerLevel);
            GameObject bar = Build.UI("HealthBar", ui.transform, typeof(CanvasGroup));
            // The bar lives under the UI object in a CanvasGroup, with a 2s fade delay.
            go.AddComponent<HealthBar>().Set("barGroup", bar.GetComponent<CanvasGroup>()).Set("fadeDelay", 2f)
                .Set("hpBar", Build.UI<Image>("Fill", bar.transform));
            // This is the line that needs buffIconPrefab built before any body.
            go.AddComponent<BuffController>().Set("buffIconPrefab", buffIconPrefab).Set("rectTransform", buffs.GetComponent<RectTransform>());
            go.AddComponent<SkillController>();
            go.AddComponent<Rigidbody2D>();
            // size sets the collider radius: 0.4 by default, 0.3 for summons, 0.6 for the Brute
            // and 0.9 for the BoneLord.
            go.AddComponent<Collider2D>().radius = size;
            go.AddComponent<MovementController>().Set("baseSpeed", speed);
            return go;
        }

        // Walks to the closest foe and stops at reach.
        private static void Chase(GameObject unit, float reach) => Child(unit, "Chase").AddComponent<StandAloneMovement>().Set("stopRadius", reach);

        /// <summary>
        /// Builds two combat bodies from one description, the player's and its shadow, then a data
        /// object that points at both.
        /// </summary>
        private static HeroDataRework Hero(string id, string name, ZoneId zone, string faction, string role, float hp, float speed,
            float reach, List<AttKeyValue> attributes, string tooltip, Action<GameObject> skills)
        {
            // Tags are lower-cased, so ("Protagonist", "Tough") gives "protagonist", "tough",
            // "hero".
            string[] tags = { faction.ToLower(), role.ToLower(), "hero" };
            Color color = Synergy(faction).Color;

            // Spaces are stripped from the name, so "Frost Mage" gives the body "FrostMage" and
            // sprites "FrostMage" and "FrostMageWeapon".
            GameObject unit = Body(name.Replace(" ", ""), Team.Player, tags, hp, 5, speed, attributes, color, ranked: true);
            unit.AddComponent<SynergyItemGetter>();
            unit.AddComponent<HeroDataRef>();
            // The player hero gets a PointFollowerMovement child in place of the Chase child that
            // shadows and enemies get.
            Child(unit, "Follow").AddComponent<PointFollowerMovement>();
            // skills runs once per body, so each body gets its own skill children. The builder
            // must only touch the unit it is handed.
            skills(unit);

            // The shadow is on team 2, drawn in black, and named "Shadow" plus the stripped name.
            GameObject shadow = Body("Shadow" + name.Replace(" ", ""), 2, tags, hp, 5, speed, attributes, Color.black, ranked: true);
            shadow.AddComponent<SynergyItemGetter>();
            // Only the shadow scales with the loop. The player body has no LoopAttributeScaler.
            shadow.AddComponent<LoopAttributeScaler>();
            Chase(shadow, reach);
            skills(shadow);

            // HeroPrefab is the player body's Health. The synergies are the faction's, then the
            // role's.
            HeroDataRework data = HeroData(id, name, zone, tags, attributes, unit.GetComponent<Health>(), new List<SynergyData> { Synergy(faction), Synergy(role) });
            // ShadowHeroPrefab is the shadow's Health, and both tooltip fields get the same text.
            data.Set("ShadowHeroPrefab", shadow.GetComponent<Health>()).Set("TooltipText", tooltip).Set("TooltipTextExtended", tooltip);
            return data;
        }

        // The hero as the shop and the party hold it; its combat prefab is cloned from HeroPrefab.
        private static HeroDataRework HeroData(string id, string name, ZoneId zone, string[] tags, List<AttKeyValue> attributes,
            Health heroPrefab, List<SynergyData> synergies)
        {
            // The data object is named like "FrostMageData". Its EntityController gets tags but no
            // Type, and its AttributeController takes the list passed in as is.
            GameObject go = Engine.MakeAsset(new GameObject(name.Replace(" ", "") + "Data"));
            EntityController entity = go.AddComponent<EntityController>();
            entity.Tags = tags.ToList();
            go.AddComponent<AttributeController>().Set("startingKeyValues", attributes);
            // The shop sprite is named by the id ("frostmage"), and FlavorText is left empty.
            HeroDataRework data = go.AddComponent<HeroDataRework>().Set("ID", id).Set("Name", name).Set("Zone", zone)
                .Set("Sprite", Art(id)).Set("HeroPrefab", heroPrefab).Set("HeroSynergies", synergies)
                .Set("FlavorText", "");
            go.AddComponent<TooltipAttributeOperator>();
            return data;
        }

        // The King: steered by the player, the party holds formation around him; he is party slot 4.
        private static HeroDataRework KingHero()
        {
            // The King's only tag is "king", so he carries none of the "hero", faction or role
            // tags.
            string[] tags = { "king" };
            List<AttKeyValue> attributes = Atts();
            // 60 hp, 5 per level, speed 3, gold colour. He is not ranked.
            GameObject king = Body("King", Team.Player, tags, 60, 5, 3f, attributes, new Color(1f, 0.85f, 0.2f));
            king.AddComponent<KingController>();
            king.AddComponent<HeroDataRef>();
            king.AddComponent<SynergyItemGetter>();
            king.AddComponent<KingSpriteChanger>().Set("xmasSkin", Art("kingXmas")).Set("jkjkSkin", Art("kingJustKing"))
                .Set("jkjkWeaponSkin", Art("kingJustKingWeapon"));
            // Not limited to the JustKing mode (JKJKBuff's object is, and has no heroes to count): the heroes shield the King.
            king.AddComponent<KingDamageReduction>();

            GameObject formation = Child(king, "Formation");
            Transform[] points = Enumerable.Range(0, 5).Select(i =>
            {
                Transform point = Child(formation, "Point" + i).transform;
                // Points 0 to 3 take the helper's position for 0, 90, 180 and 270 degrees, scaled
                // by 1.2. Point 4 stays at the King's own origin.
                point.localPosition = i < 4 ? HelperExtras.GetNormalizedCircularPosition(90f * i) * 1.2f : Vector3.zero;
                return point;
            }).ToArray();
            king.AddComponent<PartyFormation>().Formation = points;

            GameObject input = Child(king, "Input");
            // Both fields get child objects of Input, passed by the names the component uses.
            input.AddComponent<PlayerInputMovement>().Set("bolinhas", Child(input, "Dots")).Set("setinha", Child(input, "Arrow"));
            Child(king, "JustKing").AddComponent<JKJKBuff>();
            // The King attacks too: 1 damage plus 1 per level, on a 1.5s cooldown.
            Melee(Child(king, "Attack"), 1, 1.5f, 1, 1, 1.5f);

            // The King's data has id "king", no synergies and no ShadowHeroPrefab.
            HeroDataRework data = HeroData("king", "King", ZoneId.Noone, tags, attributes, king.GetComponent<Health>(), new List<SynergyData>());
            data.gameObject.AddComponent<KingSpriteChangerShop>().Set("xmasSkin", Art("kingXmas")).Set("jkjkSkin", Art("kingJustKing"));
            data.Set("TooltipText", "The King. If he falls, the run is over.").Set("TooltipTextExtended", "The King. If he falls, the run is over.");
            return data;
        }

        // A wave enemy by its keys; it gets the stage's enemy stats (SynergyItemGetter) and the loop's (LoopAttributeScaler).
        private static EnemyKeyPair Enemy(string name, string[] keys, float hp, float speed, float reach, List<AttKeyValue> attributes,
            string[] tags, Action<GameObject> skills, float size = 0.4f, float hpPerLevel = 5)
        {
            // Enemies are on team 2 and drawn grey. Their size and hpPerLevel pass through to
            // Body.
            GameObject unit = Body(name, 2, tags, hp, hpPerLevel, speed, attributes, new Color(0.6f, 0.6f, 0.6f), size);
            unit.AddComponent<SynergyItemGetter>();
            unit.AddComponent<LoopAttributeScaler>();
            Chase(unit, reach);
            skills(unit);
            // The keys are what the wave files use to name this enemy; Enemy is its Health.
            return new EnemyKeyPair { Enemy = unit.GetComponent<Health>(), Keys = keys.ToList() };
        }

        // A summon: takes its summoner's team; on the enemies' side it counts for the wave (RegisterNewEnemy).
        private static EntityController Summoned(string name, float hp, float speed, string[] tags, Action<GameObject> skills)
        {
            // Summons are on team 2, brown, with a 0.3 radius and 3 hp per level.
            GameObject unit = Body(name, 2, tags, hp, 3, speed, Atts(), new Color(0.5f, 0.4f, 0.3f), 0.3f);
            unit.AddComponent<RegisterNewEnemy>();
            // Summons stop chasing at reach 1.
            Chase(unit, 1f);
            skills(unit);
            // Returns the EntityController, the type SummonSkill's summonPrefab takes.
            return unit.GetComponent<EntityController>();
        }

        // Skills: the BaseSkill is registered to the unit's SkillController when its Priority is 0 or more.
        private static MeleeSkill Melee(GameObject s, int priority, float cooldown, float damage, float perLevel, float range, params EffectBase[] onHit)
            => s.AddComponent<MeleeSkill>().Set("Priority", priority).Set("cooldown", cooldown).Set("damage", damage)
                .Set("damagePerLevel", perLevel).Set("range", range).Set("HitEffects", onHit);

        /// <summary>
        /// The move and targeter injectors sit on the same object as the ProjectileSkill. Its keys
        /// are capitalised ("Cooldown", "Range"), unlike Melee's "cooldown" and "range", and each
        /// component's own spelling has to be kept.
        /// </summary>
        private static ProjectileSkill Shoot(GameObject s, int priority, float cooldown, float range, float hitRadius, params EffectBase[] effects)
        {
            // Every projectile flies at speed 7.
            s.AddComponent<StraightMoveInjector>().Set("speed", 7f);
            s.AddComponent<AoETargeterInjector>().Set("radius", hitRadius).Set("targetType", TargetType.Enemy);
            return s.AddComponent<ProjectileSkill>().Set("Priority", priority).Set("Cooldown", cooldown).Set("Range", range)
                .Set("DummyProjectilePrefab", projectilePrefab).Set("ProjectileEffects", effects).Set("ProjectileSprites", new Sprite[0]);
        }

        /// <summary>
        /// healSelf defaults to false, and only the shaman passes true.
        /// </summary>
        private static HealSkill Heal(GameObject s, int priority, float cooldown, float amount, float range, bool healSelf = false)
            => s.AddComponent<HealSkill>().Set("Priority", priority).Set("cooldown", cooldown).Set("cooldownReductionPerLevel", 0.25f)
                .Set("healAmount", amount).Set("range", range).Set("canHealSelf", healSelf);

        // Summons up to cap; once one of them dies it waits resummon seconds before summoning again.
        private static SummonSkill Summon(GameObject s, int priority, EntityController prefab, int cap, float resummon)
            => s.AddComponent<SummonSkill>().Set("Priority", priority).Set("cooldown", 1f).Set("innerCooldown", resummon)
                .Set("SummonCap", cap).Set("summonCapPerLevel", 0).Set("summonPrefab", prefab);

        // A skill on its own cooldown that fires the next skill in the chain.
        private static CooldownLegoSkill Every(GameObject s, int priority, float cooldown, float coolup, BaseSkill next)
            => s.AddComponent<CooldownLegoSkill>().Set("Priority", priority).Set("cooldown", cooldown).Set("coolup", coolup)
                .Set("recovery", 0.3f).Set("nextSkill", next);

        /// <summary>
        /// Applies its effects to the unit itself. Used as the link in the Guard, Barkskin and
        /// Shield chains, and in the BoneLord's Enrage chain.
        /// </summary>
        private static TargetSelfLegoSkill OnSelf(GameObject s, params EffectBase[] effects) => s.AddComponent<TargetSelfLegoSkill>().Set("effects", effects);

        /// <summary>
        /// Applies its effects to the closest target within range. Only the BoneLord's quake uses
        /// it.
        /// </summary>
        private static TargetClosestLegoSkill OnClosest(GameObject s, float range, params EffectBase[] effects)
            => s.AddComponent<TargetClosestLegoSkill>().Set("range", range).Set("effects", effects);

        // Effects.
        private static DamageReworkEffect Damage(GameObject s, params float[] perLevel) => s.AddComponent<DamageReworkEffect>().Set("damage", perLevel);

        /// <summary>
        /// tickDelay is fixed at 1s, and the sprite name is "buff" plus the id, such as
        /// "buffBleed".
        /// </summary>
        private static DoTEffect Dot(GameObject s, string id, float damage, float duration)
            => s.AddComponent<DoTEffect>().Set("buffIdNew", id).Set("damage", damage).Set("duration", duration).Set("tickDelay", 1f)
                .Set("buffSprite", Art("buff" + id));

        /// <summary>
        /// stackPerLevel is fixed at 5, so the yeti's 25 and the frost mage's 34 both rise by 5 per
        /// level.
        /// </summary>
        private static FrostbiteEffect Frost(GameObject s, float stack)
            => s.AddComponent<FrostbiteEffect>().Set("stack", stack).Set("stackPerLevel", 5f).Set("stackSprite", Art("buffFrostbite"))
                .Set("activeFirstSprite", Art("buffFrozen")).Set("activeSprite", Art("buffFrozenBroken"));

        /// <summary>
        /// aroundTarget becomes createOnTarget. The treant and the BoneLord pass true, while the
        /// druid and ice priest pass false.
        /// </summary>
        private static AoEEffect Area(GameObject s, float radius, TargetType targets, bool aroundTarget, params EffectBase[] effects)
            => s.AddComponent<AoEEffect>().Set("radius", radius).Set("targetType", targets).Set("createOnTarget", aroundTarget).Set("effects", effects);

        /// <summary>
        /// Applies its effects to the skill's own unit. The berserker and harpooner use it to stack
        /// buffs on themselves when they hit.
        /// </summary>
        private static AffectSelfEffectLego Self(GameObject s, params EffectBase[] effects) => s.AddComponent<AffectSelfEffectLego>().Set("effects", effects);

        /// <summary>
        /// The duration is wrapped in AttributeValue(duration). Both blocks use the icon
        /// "buffBlock".
        /// </summary>
        private static BlockEffect Block(GameObject s, int hits, float duration)
            => s.AddComponent<BlockEffect>().Set("quantity", hits).Set("durationBase", new AttributeValue(duration)).Set("buffIcon", Art("buffBlock"));

        private static BarkskinEffect Barkskin(GameObject s, int hits, float duration)
            => s.AddComponent<BarkskinEffect>().Set("quantity", hits).Set("durationBase", new AttributeValue(duration)).Set("buffIcon", Art("buffBarkskin"));

        /// <summary>
        /// The icon name is "buff" plus the id, such as "buffRage", "buffFury" or "buffEnrage".
        /// </summary>
        private static StackingAttributeEffect Stacking(GameObject s, string id, string attribute, AttributeValue step, int maxStacks, float duration)
            => s.AddComponent<StackingAttributeEffect>().Set("buffId", id).Set("attributeId", attribute).Set("stackValue", step)
                .Set("maxStack", maxStacks).Set("duration", duration).Set("buffIcon", Art("buff" + id));
    }
}
