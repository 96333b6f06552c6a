/*
 * Builds the game's scenes in code. Register makes the shared prefabs once through MakePrefabs,
 * then gives EngineHost a builder per scene name. Each builder makes objects with Obj and adds
 * components with Add, filling their fields in Add's callback right after creation. Prefabs and
 * item lists sit in static fields that the builders hand to DataManager, spawners and pickups, so
 * Register must run before any scene loads. Box, Spawnee, Rate and Adapted each extend one object
 * and return it, so calls nest, and Root turns the result into a prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevilDash;
using DevilDash.Common;
using DevilDash.Profiles;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnitySampleAssets.ImageEffects;
using Environment = DevilDash.Common.Environment;

/// <summary>
/// The game's three scenes, built from its scripts as the engine would load them from scene files.
/// The prefabs they share are made once, at Register, out of the scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// MainGame makes one environment per name, and MakePrefabs makes one background per name;
    /// sprites are keyed per environment as name plus id, such as ForestPlatform.
    /// </summary>
    static readonly string[] EnvironmentNames = { "Forest", "Prison" };

    /// <summary>
    /// These are filled once by MakePrefabs and read by every later load of the scenes.
    /// </summary>
    static List<PurchasableItem> goods;
    static List<ActivableItem> boosts, gear;
    static ShopItem shopRow;
    static BuffDisplayer buffRow;
    static GameObject character, entrance;
    static List<GameObject> grounds, backgrounds, groups, traps, monsters;

    public static void Register()
    {
        // Prefabs come first because the scene builders read these fields.
        MakePrefabs();
        EngineHost.AddScene("Menu", Menu);
        EngineHost.AddScene("Loading", Loading);
        EngineHost.AddScene("MainGame", MainGame);
    }

    public static void Menu()
    {
        // Store gives each DataManager new lists, so changes to one scene's list don't alter the
        // static ones.
        Add<DataManager>(Obj("DataManager"), Store);
        SoundSources();
        Transform ui = Obj("MenuUI").transform;
        var menu = Add<MenuEventHandle>(Obj("MenuEventHandle"));
        var rate = Add<RateManager>(Obj("RateManager"));
        Add<HighScoreDisplayer>(Label("HighScore", ui).gameObject);
        Tap("Play", ui, menu.OnClickPlay);
        Tap("Shop", ui, menu.OnClickShop);
        Tap("Sound", ui, menu.OnClickSound);
        Tap("Rate", ui, rate.OnClickRate);

        // Built two screen widths to the left, so Describe leaves it out until it is moved on
        // screen.
        GameObject shopPanel = Obj("ShopPanel", ui, -Screen.width * 2);
        // Made after the shop's panel, so that MoneyDisplayer's Start comes after the shop's: six
        // digits until a purchase.
        Text money = Label("Money", ui);
        Add<MoneyDisplayer>(money.gameObject);
        // The shop's otherMoneyLbls holds the menu's Money label, next to the shop's own ShopMoney
        // label.
        Add<Shop>(shopPanel, shop => {
            shop.ShopItemPrototype = shopRow;
            shop.ItemTitleLabel = Label("ItemTitle", shopPanel.transform);
            shop.ItemDescriptionLabel = Label("ItemDescription", shopPanel.transform);
            shop.playerMoneyLbl = Label("ShopMoney", shopPanel.transform);
            shop.otherMoneyLbls = new[] { money };
            shop.purchasingSfx = Clip("Purchase");
            shop.equippingSfx = Clip("Equip");
            shop.ItemsList = goods;
        });
        Tap("CloseShop", shopPanel.transform, menu.OnClickCloseShop);

        // The dimmer, the sound pop-up and the rate panel stay active while they are built and
        // wired, and are switched off only at the end.
        GameObject dimmer = Obj("Dimmer", ui);
        Add<Image>(dimmer);
        GameObject popUp = Obj("SoundSettingPopUp", ui);
        VolumeSlider("MusicSlider", popUp.transform, AudioType.Music, menu.OnValueMusicChange);
        VolumeSlider("SoundSlider", popUp.transform, AudioType.Sound, menu.OnValueSoundChange);
        Tap("CloseSound", popUp.transform, menu.OnClickCloseSoundSettingPopUp);

        GameObject ratePanel = Obj("RatePanel", ui);
        Transform stars = Obj("StarGrid", ratePanel.transform).transform;
        // Each star is a button that rates with its own number. Copying into number gives each
        // lambda its own value; capturing i would make every star see 6.
        for (int i = 1; i <= 5; i++) {
            int number = i;
            Add<Image>(Tap(number.ToString(), stars, () => rate.OnClickStarToRate(number)).gameObject);
        }

        // The menu and the rate manager share a single click clip.
        menu.buttonClicked = rate.buttonClicked = Clip("Click");
        menu.ShopPanel = shopPanel;
        menu.SoundSettingPopUp = popUp;
        menu.blackBg = dimmer;
        menu.starGrid = rate.starGrid = stars;
        rate.RatePanel = ratePanel;
        foreach (GameObject closed in new[] { dimmer, popUp, ratePanel }) closed.SetActive(false);
    }

    public static void Loading()
    {
        Add<LoadingScenes>(Obj("LoadingScenes"));
    }

    /// <summary>
    /// Builds the running game: the environments with their sprites, DataManager and the managers,
    /// the camera, the HUD and its controls, the five spawners, the kill zone, and three gates at x
    /// 100, 115 and 130.
    /// </summary>
    public static void MainGame()
    {
        var environments = new List<Environment>();
        var sprites = new Dictionary<Environment, Dictionary<string, Sprite>>();
        foreach (string name in EnvironmentNames) {
            var environment = new Environment(name);
            environments.Add(environment);
            sprites[environment] = new Dictionary<string, Sprite>();
            // Every environment gets the same four sprites, sized like the matching prefab boxes;
            // the ids match the SpawneeIDs that Adapted sets.
            foreach (var (id, width, height) in new[] { ("Entrance", 24, 2), ("Platform", 6, 0.5f), ("ElectricTrap", 1, 1), ("Spikes", 1, 0.5f) }) {
                sprites[environment][id] = Art(name + id, width, height);
            }
        }
        Add<DataManager>(Obj("DataManager"), data => {
            Store(data);
            data.CharacterPrototype = character;
            data.Environments = environments;
            data.SpriteDictionary = sprites;
        });
        SoundSources();
        // The stage starts in an environment with an empty name, the same name Spawnee gives its
        // spawnees.
        Add<StageManager>(Obj("StageManager"), stage => stage.CurrentStage = new Stage(2) { Environment = new Environment("") });
        Add<UIManager>(Obj("UIManager"));
        Add<EnvironmentManager>(Obj("EnvironmentManager"), manager => {
            manager.EntrancePrototype = entrance;
            manager.EntranceOffset = new Vector3(0, -11);
        });

        // Tagged MainCamera, so Commands finds it to render each frame and to report its x.
        GameObject camera = Obj("MainCamera", null, 0, 2, "MainCamera");
        Add<Camera>(camera);
        // The camera follows in x only, with an x offset of 6.
        Add<FollowPlayer>(camera, follow => { follow.offset = new Vector3(6, 0); follow.followY = false; });
        Add<TwirlEffect>(camera, effect => effect.shader = Shader.Find("Twirl"));
        Add<VortexEffect>(camera, effect => effect.shader = Shader.Find("Vortex"));

        Transform ui = Obj("GameUI", null, 0, 0, "GameUI").transform;
        GameObject curtain = Obj("StageCurtain", ui);
        Add<Animator>(curtain);
        curtain.SetActive(false);
        // CoinScore carries its tag and starts gold, with a ColorOvertime whose target is white.
        Text money = Label("CoinScore", ui, "CoinScore");
        money.color = new Color(1, 0.8f, 0);
        Add<ColorOvertime>(money.gameObject, fade => fade.TargetColor = Color.white);
        GameObject hearts = Obj("PlayerHealthUI", ui, 0, 0, "PlayerHealthUI");
        Add<PlayerHealthDisplayer>(hearts);
        // The five heart images are named 1 to 5; Commands counts the enabled ones.
        for (int i = 1; i <= 5; i++) Add<Image>(Obj(i.ToString(), hearts.transform));
        Add<Point>(Label("Point", ui).gameObject);
        Add<BuffReceiverDisplayer>(Obj("Buffs", ui), buffs => buffs.DisplayerPrototype = buffRow);
        var control = Add<ControlManager>(Obj("ControlManager", ui));
        // Fire and Jump each get a trigger that reports to the same ControlManager under its own
        // key.
        foreach (string key in new[] { "Fire", "Jump" }) {
            Add<EventTriggerImplements>(Obj(key, ui), trigger => { trigger.eventBaseScrpt = control; trigger.keyCode = key; });
        }
        Tap("Pause", ui, control.OnClickPause);
        GameObject gameOver = Obj("GameOverPanel", ui);
        control.GameOverPanel = gameOver;
        control.GameOverScoreText = Label("GameOverScore", gameOver.transform);
        control.GameOverRankText = Label("GameOverRank", gameOver.transform);
        Tap("Retry", gameOver.transform, control.OnClickRetry);
        // The game-over panel is switched off only after ControlManager holds it and its labels.
        gameOver.SetActive(false);
        Add<Pauser>(Obj("Pauser"));

        // Terrain spawns while Starting, Ready and Switching; every other spawner spawns only when
        // Ready.
        StageState[] ready = { StageState.Ready };
        // The start x applies only where the spawner is a TerrainSpawner, see Spawner: terrain at
        // 12, and platform groups at 14 if theirs is one.
        Spawner<TerrainSpawner>("TerrainSpawner", grounds, 12, new[] { StageState.Starting, StageState.Ready, StageState.Switching });
        Spawner<BackgroundSpawner>("BackgroundSpawner", backgrounds, -10, ready);
        Spawner<PlatformGroupSpawner>("PlatformGroupSpawner", groups, 14, ready, group => { group.MinDistance = 3; group.MaxDistance = 10; });
        Spawner<TrapSpawner>("TrapSpawner", traps, 0, ready, trap => { trap.MinDistance = 25; trap.MaxDistance = 45; });
        Spawner<MonsterSpawner>("MonsterSpawner", monsters, 0, ready, monster => { monster.MinSpawningInterval = 2; monster.MaxSpawningInterval = 4; });

        // A 200 by 2 trigger at y -6 that follows the player in x only and carries a Remover.
        GameObject killZone = Box(Obj("KillZone", null, 0, -6), 200, 2, true);
        Add<Remover>(killZone);
        Add<FollowPlayer>(killZone, follow => follow.followY = false);
        // The three gates are 2 by 60 triggers, tall enough to span any jump; Commands lists them
        // ahead. The switcher's state is Switching, a state in which terrain still spawns.
        Add<EnvironmentSwitcher>(Box(Obj("EnvironmentSwitcher", null, 100), 2, 60, true), switcher => switcher.state = StageState.Switching);
        Add<CameraLocker>(Box(Obj("CameraLocker", null, 115), 2, 60, true));
        Add<EnvironmentPortal>(Box(Obj("EnvironmentPortal", null, 130), 2, 60, true));
    }

    static void Store(DataManager data)
    {
        // Both lists are copied, so the static boost and gear lists are not shared with a scene.
        data.PreactiveItems = new List<ActivableItem>(boosts);
        data.EquipmentItems = new List<ActivableItem>(gear);
    }

    /// <summary>
    /// Order matters: the muzzle and missiles are made before the guns, the guns before the groups
    /// that hand them out, and the shared blood and block spark before MakeMonster.
    /// </summary>
    static void MakePrefabs()
    {
        // Each boost's Name, set by Item, matches a purchasable entry in goods.
        boosts = new List<ActivableItem> {
            Item<EnhanceSpeedItem>("SpeedBoost", item => item.SpeedModify = 2),
            Item<ImproveBuffDurationItem>("LongerBuffs", item => item.buff = new ImproveBuffDurationBuff {
                Name = "LongerBuffs", Icon = Art("LongerBuffsIcon", 1, 1), Duration = 60, rateImprove = 1.5f, timeImprove = 1 }),
            Item<EnhanceLifeStealShieldItem>("LifeSteal", item => item.buff = new LifeStealShieldBuff {
                Name = "LifeSteal", Icon = Art("LifeStealIcon", 1, 1), Duration = 30, LifeStealRate = 0.5f }),
        };
        // Armor is the only gear, and it is not consumable.
        gear = new List<ActivableItem> { Item<EnhanceMaxHealthItem>("Armor", item => { item.MaxHealth = 5; item.Consumable = false; }) };
        goods = new List<PurchasableItem> {
            new PurchasableItem { Name = "SpeedBoost", Description = "Run faster next run.", Price = 5 },
            new PurchasableItem { Name = "LongerBuffs", Description = "Longer buffs next run.", Price = 10 },
            new PurchasableItem { Name = "LifeSteal", Description = "Shield heals you next run.", Price = 10 },
            new EquipmentItem { Name = "Armor", Description = "Five hearts while worn.", Price = 20, Slot = "body" },
        };

        // The shop-row prototype: a button holding name, price and status labels plus Buy and
        // Equip buttons.
        GameObject row = Root("ShopRow");
        Add<Button>(row);
        shopRow = Add<ShopItem>(row, item => {
            item.NameLabel = Label("Name", row.transform);
            item.PriceLabel = Label("Price", row.transform);
            item.StatusLabel = Label("Status", row.transform);
            item.BuyButton = Add<Button>(Obj("Buy", row.transform));
            item.EquipButton = Add<Button>(Obj("Equip", row.transform));
        });
        GameObject buff = Root("BuffRow");
        buffRow = Add<BuffDisplayer>(buff, displayer => {
            displayer.Progress = Add<Image>(Obj("Progress", buff.transform));
            displayer.Icon = Add<Image>(Obj("Icon", buff.transform));
            displayer.Duration = Label("Duration", buff.transform);
            displayer.DefaultIcon = Art("BuffIcon", 1, 1);
        });

        GameObject muzzle = Root("MuzzleFlash");
        // Rocket, pellet and spark all use the Rocket type and differ only in damage and damage
        // type.
        BaseMissile rocket = Missile<Rocket>("Rocket", 1, DamageType.Bullet);
        BaseMissile pellet = Missile<Rocket>("Pellet", 2, DamageType.Bullet);
        BaseMissile spark = Missile<Rocket>("Spark", 2, DamageType.Pure);
        BaseMissile thrown = Missile<Bullet>("ThrownGrenade", 3, DamageType.Fragment);
        thrown.LifeTime = 2;
        // A gun without a parent becomes a prefab; a gun with one is an ordinary child at 0.5,
        // 0.2. Every gun shares the muzzle prefab as its shooting effect.
        T MakeGun<T>(string name, Transform parent, BaseMissile bullet, float cooldown, Action<T> set) where T : Gun, new()
        {
            GameObject gun = parent == null ? Root(name) : Obj(name, parent, 0.5f, 0.2f);
            // The Shoot clip's event takes the muzzle effect away.
            Add<Animator>(gun, animator => animator.Events.Add(new AnimatorEvent { trigger = "Shoot", message = "RemoveFiringEffect", time = 0.1f }));
            return Add<T>(gun, made => { made.Bullet = bullet; made.Cooldown = cooldown; made.shootEff = muzzle; set(made); });
        }
        // Index order counts: DefaultGunGroup hands out guns[2], the ElectricGun.
        Gun[] guns = {
            MakeGun<Ak47_Normal>("Ak47", null, rocket, 0.3f, gun => gun.Ak47_Sound = Clip("Ak47Shot")),
            MakeGun<AK47_PowerUp>("Ak47PowerUp", null, rocket, 0.4f, gun => gun.Ak47_PowerUp_Sound = Clip("Ak47Burst")),
            MakeGun<ElectricGun>("ElectricGun", null, spark, 0.3f, gun => gun.ElectricGun_Sound = Clip("Zap")),
            MakeGun<ShotGun>("ShotGun", null, pellet, 0.5f, gun => gun.ShotGun_Sound = Clip("Blast")),
            MakeGun<Grenade>("Grenade", null, thrown, 0.8f, gun => { gun.throwingSfx = Clip("Throw"); gun.force = new Vector2(750, 400); }),
        };

        // The character prefab, tagged Player; DataManager gets it as CharacterPrototype in
        // MainGame.
        character = Root("Character");
        character.tag = "Player";
        Add<Rigidbody2D>(character, body => body.gravityScale = 3);
        Add<BoxCollider2D>(character);
        Add<PlayerControl>(character, control => { control.maxSpeed = 8; control.jumpSpeed = 12; });
        // The chained assignment sets health and maxHealth to 3.
        Add<PlayerHealth>(character, health => health.health = health.maxHealth = 3);
        Add<BuffReceiver>(character);
        Add<VacuumCollector>(character, vacuum => vacuum.VacuumDistance = 0);
        Add<LayBombs>(character);
        // The default gun is a child under Gun.DEFAULT_GUN_OBJECT_NAME, built like the Ak47 prefab
        // but not a prefab itself.
        MakeGun<Ak47_Normal>(Gun.DEFAULT_GUN_OBJECT_NAME, character.transform, rocket, 0.3f, gun => gun.Ak47_Sound = Clip("Ak47Shot"));
        GameObject shield = Box(Obj("ElectricShield", character.transform), 4, 4, true);
        // The shield starts at zero scale; its ActiveScale is one.
        shield.transform.localScale = Vector3.zero;
        Add<ElectricShield>(shield, electric => {
            electric.ActiveScale = Vector3.one;
            electric.ShieldUpSfx = Clip("ShieldUp");
            electric.ShieldDownSfx = Clip("ShieldDown");
        });

        // The entrance is 24 by 2, the same size as the Entrance sprite MainGame makes per
        // environment.
        entrance = Adapted(Box(Root("Entrance"), 24, 2, false), "Entrance");
        entrance.tag = "ground";
        GameObject ground = Box(Root("Ground", 0, -1), 10, 2, false);
        ground.tag = "ground";
        GameObject gap = Root("Gap", 0, -1);
        // Two 4-wide halves at x -3.5 and 3.5 cover -5.5 to -1.5 and 1.5 to 5.5, leaving a 3-unit
        // hole that Commands reports.
        foreach (float x in new[] { -3.5f, 3.5f }) Box(Obj("GroundHalf", gap.transform, x, 0, "ground"), 4, 2, false);
        // The gap has a spawn rate of 0.5 in any environment; plain ground has no SpawnRate.
        grounds = new List<GameObject> { Spawnee<DevilDash.Terrain>(ground), Rate(Spawnee<DevilDash.Terrain>(gap), null, 0.5f) };
        backgrounds = new List<GameObject>();
        foreach (string name in EnvironmentNames) {
            GameObject background = Look(Root("Background" + name, 0, 5), 20, 12);
            // Each background may spawn only in its own environment.
            backgrounds.Add(Spawnee<Background>(background, made => made.SpawnableEnvironments = new List<Environment> { new Environment(name) }));
        }

        // Coin groups have rate 2 anywhere, and Magnet groups rate 1.5 only in Forest; the rest
        // have no SpawnRate.
        groups = new List<GameObject> {
            Rate(Group("CoinGroup", null), null, 2),
            Group("HealthGroup", g => Add<HeathRecoverItem>(Pickup(g, "Heart"), item => item.activeSfx = Clip("Heal"))),
            Group("InvulnerableGroup", g => Add<MakeCharacterInvulnerable>(Pickup(g, "Star"), item => item.Duration = 3)),
            Group("BombGroup", g => {
                // A solid 1 by 1 crate, with a second, larger 1.2 trigger box for the pickup.
                GameObject crate = Box(Obj("BombCrate", g, 2, 2.5f), 1, 1, false);
                Add<BoxCollider2D>(crate, trigger => { trigger.size = new Vector2(1.2f, 1.2f); trigger.isTrigger = true; });
                Add<BombPickup>(crate, item => item.pickupClip = Clip("BombPickup"));
            }),
            Group("DefaultGunGroup", g => Add<DefaultGunItem>(Pickup(g, "DefaultGunBox"), item => item.Weapon = guns[2])),
            Group("ShieldGroup", g => Add<ShieldItem>(Pickup(g, "ShieldOrb"), item => item.buff = new ShieldBuff {
                Name = "Shield", Icon = Art("ShieldIcon", 1, 1), Duration = 8 })),
            Rate(Group("MagnetGroup", g => Add<MagnetItem>(Pickup(g, "Magnet"), item => item.buff = new MagnetBuff {
                Name = "Magnet", Icon = Art("MagnetIcon", 1, 1), Duration = 8, BonusDistance = 10 })), "Forest", 1.5f),
        };
        // One group per gun: its pickup box gives a 10-second GunBuff with that gun.
        foreach (Gun gun in guns) {
            groups.Add(Group(gun.name + "Group", g => Add<GunItem>(Pickup(g, gun.name + "Box"), item => item.Buff = new GunBuff {
                Name = "Gun", Icon = Art(gun.name + "Icon", 1, 1), Duration = 10, NewWeapon = gun })));
        }

        // The trap's id matches the ElectricTrap sprite key.
        GameObject electricTrap = Adapted(Box(Root("ElectricTrap", 0, 0.5f), 1, 1, true), "ElectricTrap");
        var lightning = new List<ParticleSystem>();
        for (int i = 1; i <= 2; i++) {
            // The bolts sit at y 0.5 and 1.5 above the trap.
            GameObject bolt = Obj("Lightning" + i, electricTrap.transform, 0, i - 0.5f);
            lightning.Add(Add<ParticleSystem>(bolt));
            Add<SetParticleSortingLayer>(bolt, layer => layer.sortingLayerName = "Partical");
        }
        traps = new List<GameObject> {
            Spawnee<ElectricTrap>(electricTrap, trap => { trap.Difficulty = 1; trap.damage = 1; trap.ListLightingEffect = lightning.ToArray(); }),
            Spawnee<Trap>(Adapted(Box(Root("Spikes", 0, 0.25f), 1, 0.5f, true), "Spikes"), trap => { trap.Difficulty = 1; trap.damage = 1; }),
        };

        GameObject blood = Root("ZombieBlood");
        Add<ParticleSystem>(blood);
        Add<ParticleSortingLayer>(blood);
        ParticleSystem blockSpark = Add<ParticleSystem>(Root("BlockSpark"));
        // Every monster is a 1 by 1 solid box with 2 health and 1 damage. They share the blood
        // prefab and the Scream clip; set adjusts one kind after these defaults.
        GameObject MakeMonster<T>(string name, int difficulty, float y, Action<T> set = null) where T : Monster, new()
        {
            GameObject monster = Box(Root(name, 0, y), 1, 1, false);
            // An x scale of -1 mirrors the monster.
            monster.transform.localScale = new Vector3(-1, 1, 1);
            Add<Animator>(monster);
            Add<Rigidbody2D>(monster);
            return Spawnee<T>(monster, made => {
                made.Difficulty = difficulty;
                made.health = 2;
                made.damage = 1;
                made.damagedEnemy = Art(name + "Damaged", 1, 1);
                made.DiedEffect = blood;
                made.DieSounds = new List<AudioClip> { Clip("Scream") };
                set?.Invoke(made);
            });
        }
        monsters = new List<GameObject> {
            MakeMonster<Zombie>("Zombie", 1, 0.5f),
            MakeMonster<RisingZombie>("RisingZombie", 1, 0.5f),
            Rate(MakeMonster<ShieldZombie>("ShieldZombie", 2, 0.5f, made => { made.BlockEffect = blockSpark; made.BlockSound = Clip("Block"); }), null, 0.8f),
            Rate(MakeMonster<VultureZombie>("VultureZombie", 2, 3, made => {
                // The vulture spawns at y 3 with gravity off, so it stays in the air.
                made.AttackDistance = new FloatRange { Min = 7, Max = 9 };
                made.AttackDuration = new FloatRange { Min = 0.5f, Max = 1 };
                made.DiveDuration = new FloatRange { Min = 0.5f, Max = 0.6f };
                made.DiveSpeed = -4;
                made.GetComponent<Rigidbody2D>().gravityScale = 0;
            }), "Prison", 2),
        };
    }

    /// <summary>A platform group: a platform with coins on it, coins under it, and what more is given.</summary>
    static GameObject Group(string name, Action<Transform> fill)
    {
        // Coins go at x -2, -0.5, 1 and 2.5. The first two are at y 0.5, under the platform at
        // 1.75, and the last two at y 2.5, above it. Only the last coin swings.
        GameObject group = Root(name);
        Add<Animator>(group);
        Adapted(Box(Obj("Platform", group.transform, 0, 1.75f, "ground"), 6, 0.5f, false), "Platform");
        for (int i = 0; i < 4; i++) {
            GameObject coin = Box(Obj("Coin", group.transform, i * 1.5f - 2, i < 2 ? 0.5f : 2.5f), 0.5f, 0.5f, true);
            Add<Coin>(coin, item => item.activeSfx = Clip("Coin"));
            Add<CollectableItem>(coin, item => item.InterestDistance = 0.5f);
            if (i == 3) Add<SwingTransform>(coin, swing => { swing.Distance = new Vector3(0, 0.3f); swing.TimeScale = 3; });
        }
        // fill adds the group's extra pickup, before the PlatformGroup is added.
        fill?.Invoke(group.transform);
        return Spawnee<PlatformGroup>(group, platforms => platforms.Difficulty = 1);
    }

    static GameObject Pickup(Transform group, string name)
    {
        // Pickups sit at x 2.5, y 0.5, under the platform in the same column as the swinging coin.
        return Box(Obj(name, group, 2.5f, 0.5f), 0.5f, 0.5f, true);
    }

    static T Item<T>(string name, Action<T> set) where T : ActivableItem, new()
    {
        return Add<T>(Root(name), item => { item.Name = name; set(item); });
    }

    static BaseMissile Missile<T>(string name, int damage, DamageType type) where T : BaseMissile, new()
    {
        GameObject missile = Box(Root(name), 0.5f, 0.2f, true);
        Add<Rigidbody2D>(missile);
        return Add<T>(missile, made => { made.Damage = damage; made.DamageType = type; });
    }

    /// <summary>A spawner; one of terrain starts its first piece at x start.</summary>
    static T Spawner<T>(string name, List<GameObject> list, float start, StageState[] states, Action<T> set = null) where T : BaseSpawner, new()
    {
        return Add<T>(Obj(name), spawner => {
            spawner.SpawningList = list;
            spawner.SpawnableState = new List<StageState>(states);
            if (spawner is TerrainSpawner terrain) {
                // The terrain's first piece is placed at a fixed x distance, start.
                terrain.StartConfig = new TerrainSpawner.SpawningStart { StartType = TerrainSpawner.SpawningStart.SpawningStartType.Fixed, XDifference = start };
            }
            set?.Invoke(spawner);
        });
    }

    /// <summary>Makes the prefab a spawnee of any environment.</summary>
    static GameObject Spawnee<T>(GameObject gameObject, Action<T> set = null) where T : BaseSpawnee, new()
    {
        // Spawnees may appear in any environment, marked by the empty name; set can replace that,
        // as the backgrounds do.
        Add<T>(gameObject, spawnee => { spawnee.SpawnableEnvironments = new List<Environment> { new Environment("") }; set?.Invoke(spawnee); });
        return gameObject;
    }

    /// <summary>A SpawnRate: the rate in the environment named (or in any, when null) at levels 0 to 10.</summary>
    static GameObject Rate(GameObject spawnee, string environment, float rate)
    {
        // FilterEnvironment is true only for a named environment; a null name becomes the empty
        // name and leaves the filter off.
        Add<SpawnRate>(spawnee, spawnRate => spawnRate.spawnRate.Add(new SpawnRate.SpawnRateInfo {
            Rate = rate,
            Condition = new SpawnRate.SpawnRateCondition {
                FilterEnvironment = environment != null,
                Environment = new Environment(environment ?? ""),
                LevelRange = new FloatRange { Min = 0, Max = 10 },
            },
        }));
        return spawnee;
    }

    static GameObject Adapted(GameObject gameObject, string id)
    {
        Add<EnvironmentAdapter>(gameObject, adapter => adapter.SpawneeID = id);
        return gameObject;
    }

    static void SoundSources()
    {
        // Gun sounds play at 0.6 volume; the other sound tags and the music play at 1 and 0.8.
        Add<SoundManager>(Obj("SoundManager"), sound => {
            sound.MusicTags = new List<SoundTag> { new SoundTag { Tag = "Music", Volume = 0.8f } };
            sound.SoundTags = new[] { "Button", "ITEM", "Item", "Gun", "ZombieScream" }.Select(tag => new SoundTag { Tag = tag, Volume = tag == "Gun" ? 0.6f : 1 }).ToList();
        });
        // Tagged GlobalMusicSource, so Describe can report its volume.
        GameObject music = Obj("MusicSource", null, 0, 0, "GlobalMusicSource");
        Add<AudioSource>(music, source => source.clip = Clip("Theme"));
        Add<MusicAdapter>(music, adapter => adapter.audioType = AudioType.Music);
        Add<AudioSource>(Obj("SoundSource", null, 0, 0, "GlobalSoundSource"));
    }

    static void VolumeSlider(string name, Transform parent, AudioType type, Action<Slider> handler)
    {
        var slider = Add<Slider>(Obj(name, parent));
        Add<MusicAdapter>(slider.gameObject, adapter => adapter.audioType = type);
        // The handler gets the slider itself, not the new value.
        slider.onValueChanged.AddListener(value => handler(slider));
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null)
    {
        var gameObject = new GameObject(name);
        // worldPositionStays is false, so localPosition, set next, is relative to the parent.
        if (parent != null) gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = new Vector3(x, y);
        if (tag != null) gameObject.tag = tag;
        return gameObject;
    }

    static T Add<T>(GameObject gameObject, Action<T> set = null) where T : Component, new()
    {
        // set runs right after the component is added, before the next Add call.
        T component = gameObject.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }

    static Sprite Art(string name, float width, float height)
    {
        return new Sprite { name = name, Size = new Vector2(width, height) };
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name, length = 0.2f };
    }

    static GameObject Root(string name, float x = 0, float y = 0)
    {
        // The object is made at root and registered through EngineHost.Prefab, whose result is
        // what callers keep.
        return EngineHost.Prefab(Obj(name, null, x, y));
    }

    static GameObject Look(GameObject gameObject, float width, float height)
    {
        Add<SpriteRenderer>(gameObject, renderer => renderer.sprite = Art(gameObject.name, width, height));
        return gameObject;
    }

    /// <summary>Gives the object a sprite and a box collider of the same size.</summary>
    static GameObject Box(GameObject gameObject, float width, float height, bool trigger)
    {
        Look(gameObject, width, height);
        // The collider takes the sprite's size.
        Add<BoxCollider2D>(gameObject, box => { box.size = new Vector2(width, height); box.isTrigger = trigger; });
        return gameObject;
    }

    static Text Label(string name, Transform parent, string tag = null)
    {
        return Add<Text>(Obj(name, parent, 0, 0, tag));
    }

    static Button Tap(string name, Transform parent, UnityAction action)
    {
        var button = Add<Button>(Obj(name, parent));
        // Returned so callers can add more to the button's object, as the rating stars do.
        button.onClick.AddListener(action);
        return button;
    }
}
