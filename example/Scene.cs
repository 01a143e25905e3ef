// The host's part of the game: the scene as the editor would have saved it, built in code from the
// game's own classes with every inspector field set. It is built inactive and then activated, so each
// Awake runs after all fields are set, and Account (or TestRoom) last. Art and sounds are blank
// placeholders named after their field.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

public static class Scene
{
    /// <summary>
    /// Passed to Random.InitState before anything is built, so random draws during building and
    /// play repeat run to run.
    /// </summary>
    public const int Seed = 7;
    /// <summary>
    /// The joystick is placed here, and Commands.Drag adds its offsets to this same point.
    /// </summary>
    public static readonly Vector2 StickRest = new Vector2(150, 150);
    /// <summary>
    /// Set by Build; Commands searches under it first.
    /// </summary>
    public static GameObject Root;

    /// <summary>
    /// A weapon's index in this array drives its prices, ammo type and sizes in Build.
    /// </summary>
    static readonly string[] WeaponNames = {
        "Pistol", "Revolver", "Uzi", "Shotgun", "Carbine", "Magnum", "SMG", "Rifle", "Double Barrel", "Machine Pistol",
        "Assault Rifle", "Marksman Rifle", "Pump Shotgun", "Light MG", "Sniper Rifle", "Burst Rifle", "Auto Shotgun",
        "Battle Rifle", "Heavy Pistol", "Heavy MG", "Anti-Materiel Rifle", "Crossbow", "Dart Gun", "Grenade Launcher", "Rocket Launcher" };
    /// <summary>
    /// Index 0 is the ammo type of the first weapon only; the other weapons cycle through types 1
    /// to 9.
    /// </summary>
    static readonly string[] AmmoNames = { "9mm", "5.56mm", "7.62mm", "12 gauge", ".45 ACP", ".50 BMG", "Bolts", "Darts", "Grenades", "Rockets" };
    /// <summary>
    /// Each lesson gets a hidden screen named "Tutorial" plus the lesson, added to the tutorial in
    /// this order.
    /// </summary>
    static readonly string[] Lessons = { "LearnWalk", "LearnStealth", "LearnCover", "LearnShoot", "LearnJump", "LearnSpeed", "LearnExit" };

    /// <summary>
    /// The position is local because SetParent keeps no world position, and only a yaw around Y is
    /// set. Built under an inactive Root, an object that is "active" here still wakes only when
    /// Root does.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position = default(Vector3), float yaw = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.transform.localEulerAngles = new Vector3(0, yaw, 0);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, Vector3 position = default(Vector3), float yaw = 0) where T : Component
    {
        return Make(name, parent, position, yaw).AddComponent<T>();
    }

    /// <summary>
    /// The RectTransform is given at creation, so the object is a UI element from the start.
    /// </summary>
    static GameObject UI(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T UI<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return UI(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent) { return UI<Text>(name, parent); }

    /// <summary>
    /// A blank sprite that carries only a name, which the screen printout shows.
    /// </summary>
    static Sprite Art(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Sets a field by name, public or not, on the target's runtime type; Build uses it for the
    /// controller's private m_ fields.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// The centre is raised half the height, so the box stands on its position: a size of (3, 3, 2)
    /// gives a centre of (0, 1.5, 0).
    /// </summary>
    static BoxCollider Trigger(string name, Transform parent, Vector3 position, Vector3 size)
    {
        var box = Add<BoxCollider>(name, parent, position);
        box.isTrigger = true;
        box.size = size;
        box.center = new Vector3(0, size.y / 2, 0);
        return box;
    }

    static AudioSource Audio(string name, Transform parent)
    {
        var source = Add<AudioSource>(name, parent);
        source.clip = new AudioClip { name = name };
        return source;
    }

    /// <summary>
    /// Only the first item starts unlocked, and the hard price is 4/5 of the soft price with
    /// integer division: 2000 gives 1600 and 15000 gives 12000.
    /// </summary>
    static List<Database.Item> Items(params int[] softPrices)
    {
        var items = new List<Database.Item>();
        foreach (int soft in softPrices)
            items.Add(new Database.Item { Unlocked = items.Count == 0, SoftPrice = soft, HardPrice = soft * 4 / 5 });
        return items;
    }

    /// <summary>
    /// Models are named with their index, such as Hat0 to Hat3, so a list index matches its item
    /// index in the database.
    /// </summary>
    static void Models(List<GameObject> models, string name, int count, Transform parent)
    {
        for (int i = 0; i < count; i++) models.Add(Make(name + i, parent));
    }

    /// <summary>Builds and starts the game's scene; with testRoom, TestRoom plays the first room instead of Account.</summary>
    public static void Build(bool testRoom)
    {
        UnityEngine.Random.InitState(Seed);
        Root = new GameObject("Scene");
        // Everything below is added while Root is inactive; the single activation at the end of
        // Build wakes it all.
        Root.SetActive(false);
        Transform managers = Make("Managers", Root.transform).transform;
        Transform world = Make("World", Root.transform).transform;
        // Prefab templates sit under an inactive parent, so they never run themselves.
        Transform prefabs = Make("Prefabs", Root.transform, active: false).transform;

        // data
        var db = Add<Database>("Database", managers);
        // For example, i = 3 (Shotgun) costs 3500 soft and 1166 hard, uses ammo type 1 + 2 % 9 =
        // 3, and holds 16 rounds. i = 10 wraps back to ammo type 1.
        for (int i = 0; i < WeaponNames.Length; i++)
            db.Weapons.Add(new Database.Weapon {
                Name = WeaponNames[i], myIndex = i, Unlocked = i == 0, SoftPrice = 500 + 1000 * i, HardPrice = (500 + 1000 * i) / 3,
                DropChance = 30, ammoType = i == 0 ? 0 : 1 + (i - 1) % 9, ClipSize = 10 + 2 * i, DamageStart = 10 + 2 * i,
                ClipSizeStart = 10 + 2 * i, SpeedStart = 0.5f, ReloadTimeStart = 2 });
        // 9mm starts with 120 rounds and every other ammo type with 30.
        foreach (string ammo in AmmoNames) db.ammoPool.Add(new Database.AmmoPool { shopName = ammo, Amount = ammo == "9mm" ? 120 : 30 });
        db.Clothing = Items(0, 2000, 5000, 15000);
        db.Hats = Items(0, 1500, 4000, 15000);
        db.Glasses = Items(0, 3000, 15000);

        var gm = Add<GameManager>("GameManager", managers);
        Add<LevelSelect>("LevelSelect", managers);
        var sound = Add<SoundManager>("SoundManager", managers);
        sound.MenuMusic = Audio("MenuMusic", sound.transform);
        sound.ActionMusic = Audio("ActionMusic", sound.transform);
        sound.SneakMusic = Audio("SneakMusic", sound.transform);
        sound.lootPickup = Audio("LootPickup", sound.transform);
        sound.death = Audio("Death", sound.transform);
        sound.buySound = Audio("BuySound", sound.transform);

        // the player rig
        var playerObject = Make("Player", Root.transform);
        playerObject.tag = "Player";
        var controller = playerObject.AddComponent<FirstPersonController>();
        var player = playerObject.AddComponent<Player>();
        // Private FirstPersonController fields are set by name, as the inspector would.
        Set(controller, "m_IsWalking", true);
        Set(controller, "m_WalkSpeed", 3f);
        Set(controller, "m_RunSpeed", 6f);
        Set(controller, "m_RunstepLenghten", 0.7f);
        Set(controller, "m_JumpSpeed", 10f);
        Set(controller, "m_StickToGroundForce", 10f);
        Set(controller, "m_GravityMultiplier", 2f);
        Set(controller, "m_StepInterval", 5f);
        Set(controller, "m_FootstepSounds", new[] { new AudioClip { name = "Step1" }, new AudioClip { name = "Step2" } });
        Set(controller, "m_JumpSound", new AudioClip { name = "Jump" });
        Set(controller, "m_LandSound", new AudioClip { name = "Land" });
        // The MouseLook instance is read out of the controller and changed in place, with
        // sensitivity 1 on both axes.
        var look = (MouseLook)controller.GetType().GetField("m_MouseLook", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
        look.XSensitivity = look.YSensitivity = 1;
        sound.fx = new[] { sound.lootPickup, sound.death, sound.buySound, playerObject.GetComponent<AudioSource>() };

        // Eye height is 1.6 above the player's origin.
        var cam = Add<Camera>("MainCamera", playerObject.transform, new Vector3(0, 1.6f, 0));
        cam.tag = "MainCamera";
        var characterCamera = cam.gameObject.AddComponent<CharacterCamera>();
        characterCamera.thisCamera = cam.transform;
        characterCamera.myRigidbody = cam.gameObject.AddComponent<Rigidbody>();
        // A kinematic rigidbody is not moved by physics, only by code.
        characterCamera.myRigidbody.isKinematic = true;
        controller.characterCamera = characterCamera;

        var character = Make("Character", playerObject.transform);
        var customization = character.AddComponent<PlayerCustomization>();
        // One model per database item: 4 clothing, 4 hats, 3 glasses and, below, 25 weapon models.
        Models(customization.ClothingModels, "Clothing", db.Clothing.Count, character.transform);
        Models(customization.HatModels, "Hat", db.Hats.Count, character.transform);
        Models(customization.GlassesModels, "Glasses", db.Glasses.Count, character.transform);
        for (int i = 0; i < db.Weapons.Count; i++)
        {
            // Every weapon model sits at the same offset as the FocusWeapon point made in
            // BuildCanvas.
            var model = Add<WeaponModel>("WeaponModel" + i, character.transform, new Vector3(0.4f, 1.2f, 0.3f));
            model.Muzzle = Make("Muzzle", model.transform, active: false).transform;
            customization.WeaponModels.Add(model.gameObject);
        }
        var animator = character.AddComponent<Animator>();
        animator.behaviours["Death"] = new StateMachineBehaviour[] { new DeathComplete() };
        var animation = character.AddComponent<AnimationCharacter>();
        // The controller and the character animation share one Animator.
        animation.animator = controller.animator = animator;
        player.mainCam = cam;
        player.myCustomization = customization;
        player.animationCharacter = animation;

        // the world: prefabs, the menu stage, five rooms and the tutorial room
        var enemy = Add<Enemy>("Enemy", prefabs);
        // A 1 x 2 x 1 box centred at height 1, so the enemy's body stands on its origin.
        var body = enemy.gameObject.AddComponent<BoxCollider>();
        body.size = new Vector3(1, 2, 1);
        body.center = new Vector3(0, 1, 0);
        enemy.myBox = body;
        enemy.lootPoint = Make("LootPoint", enemy.transform, new Vector3(0, 0.5f, 0.5f)).transform;
        enemy.animationCharacter = enemy.gameObject.AddComponent<AnimationCharacter>();
        enemy.animationCharacter.animator = enemy.gameObject.AddComponent<Animator>();
        var loot = Add<Loot>("Loot", prefabs);
        var lootBox = loot.gameObject.AddComponent<BoxCollider>();
        lootBox.isTrigger = true;
        // One inactive child per slot that the Loot class already allocates in WeaponMeshes.
        for (int i = 0; i < loot.WeaponMeshes.Length; i++) loot.WeaponMeshes[i] = Make("Mesh" + i, loot.transform, active: false);

        var spawner = Add<SpawnManager>("SpawnManager", managers);
        // The pool holds the single enemy template from the inactive prefabs.
        spawner.EnemiesPool.Add(enemy.transform);
        var covers = Add<CoverManager>("CoverManager", managers);
        var jump = Add<CoverJump>("CoverJump", world);
        // Three nodes: up 1 and forward 1.5, then down to the ground 3.5 ahead. The last node has
        // no next node, which ends the chain.
        Transform n1 = Make("Node1", jump.transform).transform, n2 = Make("Node2", jump.transform, new Vector3(0, 1, 1.5f)).transform;
        Transform n3 = Make("Node3", jump.transform, new Vector3(0, 0, 3.5f)).transform;
        jump.Nodes.Add(new CoverJump.Node { thisNode = n1, nextNode = n2 });
        jump.Nodes.Add(new CoverJump.Node { thisNode = n2, nextNode = n3 });
        jump.Nodes.Add(new CoverJump.Node { thisNode = n3 });
        // The jump chain in the world serves as CoverManager's prefab.
        covers.CoverJumpPrefab = jump.gameObject;

        var stage = Add<Plateau>("MenuStage", world, new Vector3(0, 0, -50));
        stage.axis = Plateau.Axis.Y;
        // At z = -45 with a yaw of 180 the menu camera faces back toward the stage at z = -50; the
        // customize camera stands closer at -47.
        var menuCamera = Add<Camera>("MenuCamera", world, new Vector3(0, 1.5f, -45), 180);
        var customizeCamera = Make("CustomizeCamera", world, new Vector3(0, 1.5f, -47), 180);

        var rooms = new List<Room>();
        for (int r = 0; r < 5; r++)
        {
            // Rooms stand 100 apart along x, at x = 100 to 500.
            var room = Add<Room>("Room" + (r + 1), world, new Vector3(100 * (r + 1), 0, 100));
            room.CompletionTimeReward = 60;
            room.container = Make("Container", room.transform).transform;
            room.EnemySpawnParent = Make("EnemySpawns", room.transform).transform;
            for (int v = 0; v < 3; v++)
            {
                // Three lanes at x = -6, 0 and 6. Each variation pairs the spawn and the exit (30
                // ahead) of the same lane, with a cover 8 ahead, and only the middle lane's cover
                // is jumpable.
                var spawn = Add<PlayerSpawn>("Spawn" + (v + 1), room.transform, new Vector3(6 * v - 6, 0, 0));
                // Alternates 0, 1, 0, 1, 0 across the five rooms.
                spawn.radarLevel = r % 2;
                var exit = Trigger("Exit" + (v + 1), room.transform, new Vector3(6 * v - 6, 0, 30), new Vector3(3, 3, 2));
                room.Variations.Add(new Room.Variation { PlayerSpawn = spawn.transform, Exit = exit.transform });
                var cover = Trigger("Cover" + (v + 1), room.transform, new Vector3(6 * v - 6, 0, 8), new Vector3(4, 2, 1.2f)).gameObject.AddComponent<Cover>();
                cover.Jumpable = v == 1;
            }
            // Two guards side by side, then one further back turned 90 degrees.
            Vector3[] guards = { new Vector3(-4, 0, 15), new Vector3(4, 0, 15), new Vector3(0, 0, 24) };
            for (int e = 0; e < guards.Length; e++)
            {
                var waypoint = Add<Waypoint>("EnemySpawn" + (e + 1), room.EnemySpawnParent, guards[e], e == 2 ? 90 : 0);
                waypoint.radarLevel = r % 2;
                room.EnemySpawns.Add(waypoint.transform);
            }
            rooms.Add(room);
        }

        var tutorialRoom = Add<Room>("TutorialRoom", world, new Vector3(-100, 0, 100));
        tutorialRoom.container = Make("Container", tutorialRoom.transform).transform;
        tutorialRoom.EnemySpawnParent = Make("EnemySpawns", tutorialRoom.transform).transform;
        // The exit trigger is a child of the door, so it sits at the door 40 ahead of the spawn.
        var door = Make("ExitDoor", tutorialRoom.transform, new Vector3(0, 0, 40));
        tutorialRoom.Variations.Add(new Room.Variation {
            PlayerSpawn = Add<PlayerSpawn>("TutorialSpawn", tutorialRoom.transform).transform,
            Exit = Trigger("TutorialExit", door.transform, Vector3.zero, new Vector3(4, 3, 2)).transform });
        Vector3[] targets = { new Vector3(-3, 0, 26), new Vector3(3, 0, 26), new Vector3(0, 0, 29) };
        for (int e = 0; e < targets.Length; e++)
            tutorialRoom.EnemySpawns.Add(Add<Waypoint>("EnemySpawn" + (e + 1), tutorialRoom.EnemySpawnParent, targets[e]).transform);
        // Six room-wide triggers at these distances from the spawn, all short of the cover at 18
        // and the door at 40 except the last two.
        float[] steps = { 0, 4, 10, 14, 30, 34 };
        for (int i = 0; i < steps.Length; i++)
            Trigger("TutorialTrigger" + (i + 1), tutorialRoom.transform, new Vector3(0, 0, steps[i]), new Vector3(10, 2, 1)).gameObject.AddComponent<TutorialTrigger>();
        var tutorial = tutorialRoom.gameObject.AddComponent<Tutorial>();
        tutorial.cover = Trigger("TutorialCover", tutorialRoom.transform, new Vector3(0, 0, 18), new Vector3(4, 2, 1.2f)).gameObject.AddComponent<Cover>();
        tutorial.Exit = door;

        var levels = Add<LevelManager>("LevelManager", managers);
        // 15 entries: k % 5 picks the room and k / 5 the variation, so k = 7 is Room3 with
        // variation 1.
        for (int k = 0; k < 15; k++) levels.Rooms.Add(new LevelManager.RoomData { myRoom = rooms[k % 5], Variation = k / 5 });
        levels.TutorialLevel = new LevelManager.CampaignLevel();
        levels.TutorialLevel.Rooms.Add(new LevelManager.RoomData { myRoom = tutorialRoom });
        // Rises from 0.2 at the start to 1 at the end.
        levels.rewardCurve = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));
        levels.TotalRoomEarnings = 48000;
        levels.LootPrefab = loot.gameObject;
        // the level designer's editor step
        levels.GenerateCampaign();

        BuildCanvas(db, sound, customization, stage.transform, menuCamera.gameObject, customizeCamera, tutorial, player, controller, levels.Campaign.Count);

        // Only one starter is added; TestRoom is handed the first room.
        if (testRoom)
            Add<TestRoom>("TestRoom", Root.transform).roomToPlay = rooms[0];
        else
            Add<Account>("Account", Root.transform).PackageName = "com.example.covershooter";
        Root.SetActive(true);
        // Activation wakes the whole tree, then one frame runs before the first command is read.
        Host.Frame();
    }

    static void BuildCanvas(Database db, SoundManager sound, PlayerCustomization customization, Transform stage, GameObject menuCamera,
        GameObject customizeCamera, Tutorial tutorial, Player player, FirstPersonController controller, int levelCount)
    {
        var canvas = UI("Canvas", Root.transform);
        // The menu manager, UI manager and loading screen all share the canvas object.
        var mm = canvas.AddComponent<Menu_Manager>();
        var ui = canvas.AddComponent<UIManager>();
        canvas.AddComponent<LoadingScreen>();
        mm.PlayerCustomization = customization;
        mm.MenuStage = stage;
        mm.menuCamera = menuCamera;
        mm.MenuCamera = menuCamera.transform;
        // The two button sprites are shared by the settings menu's toggles.
        Sprite on = Art("ButtonActivated"), off = Art("ButtonDeactivated");

        // the HUD
        ui.InterfaceScreen = UI("InterfaceScreen", canvas.transform, false);
        Transform hud = ui.InterfaceScreen.transform;
        ui.joystick = UI<Joystick>("Joystick", hud);
        // The stick's position is set to the same point Commands.Drag measures from.
        ui.joystick.transform.position = StickRest;
        controller.joyStick = ui.joystick;
        ui.FireButton = UI("FireButton", hud);
        UI("PauseButton", hud);
        ui.EnemiesLeft = Label("EnemiesLeft", hud);
        ui.firstRadar = MakeRadar("FirstRadar", hud);
        ui.secondRadar = MakeRadar("SecondRadar", hud);
        ui.DangerSign = UI("DangerSign", hud, false);
        ui.EnemiesAlerted = UI("EnemiesAlerted", hud, false);
        var damage = UI<DamageDirectionHandler>("DamageDirection", hud);
        // The four damage-direction images start hidden.
        damage.damageForward.image = UI<Image>("DamageForward", damage.transform, false);
        damage.damageLeft.image = UI<Image>("DamageLeft", damage.transform, false);
        damage.damageBack.image = UI<Image>("DamageBack", damage.transform, false);
        damage.damageRight.image = UI<Image>("DamageRight", damage.transform, false);
        player.damageDirection = damage;
        player.hitbox = UI<Hitbox>("Hitbox", hud, false);

        ui.DeathScreen = UI("DeathScreen", canvas.transform, false);
        ui.PauseScreen = UI("PauseScreen", canvas.transform, false);
        ui.ContinueScreen = UI("ContinueScreen", canvas.transform, false);
        ui.EndScreen = UI<Menu_EndScreen>("EndScreen", canvas.transform, false);
        Transform end = ui.EndScreen.transform;
        // The end screen's field points to its own object.
        ui.EndScreen.EndScreen = end.gameObject;
        ui.EndScreen.RoomLength = Label("RoomLength", end);
        ui.EndScreen.Kills = Label("Kills", end);
        ui.EndScreen.FavoriteWeapon = Label("FavoriteWeapon", end);
        ui.EndScreen.CompletionTime = Label("CompletionTime", end);
        ui.EndScreen.SpeedTargetAmount = Label("SpeedTargetAmount", end);
        ui.EndScreen.SpeedCompletedImage = UI<Image>("SpeedCompleted", end);
        ui.EndScreen.StealthCompletedImage = UI<Image>("StealthCompleted", end);
        ui.EndScreen.KillsCompletedImage = UI<Image>("KillsCompleted", end);
        ui.EndScreen.Reward = Label("Reward", end);
        foreach (string lesson in Lessons) tutorial.TutorialScreens.Add(UI("Tutorial" + lesson, canvas.transform, false));

        // the menus
        mm.MainMenu = UI<Menu_MainMenu>("MainMenu", canvas.transform, false).gameObject;
        mm.MainMenu.GetComponent<Menu_MainMenu>().MM = mm;

        var settings = UI<Menu_SettingsMenu>("SettingsMenu", canvas.transform, false);
        mm.SettingsMenu = settings.gameObject;
        settings.MM = mm;
        settings.SM = sound;
        settings.ButtonActivated = on;
        settings.ButtonDeactivated = off;
        settings.Text_AimingSensitivity = Label("AimingSensitivity", settings.transform);
        settings.MusicOnButton = UI<Image>("MusicOn", settings.transform);
        settings.MusicOffButton = UI<Image>("MusicOff", settings.transform);
        settings.SoundOnButton = UI<Image>("SoundOn", settings.transform);
        settings.SoundOffButton = UI<Image>("SoundOff", settings.transform);

        var select = UI<Menu_LevelSelectionMenu>("LevelSelectionMenu", canvas.transform, false);
        mm.LevelSelectionMenu = select.gameObject;
        select.MM = mm;
        select.DragableWindow = UI("Levels", select.transform);
        Sprite selected = Art("Selected"), played = Art("Played"), locked = Art("Locked"), unlocked = Art("Unlocked");
        // One button per campaign level, 120 apart along x. CampaignNumber counts from 0 while the
        // object names count from 1.
        for (int i = 0; i < levelCount; i++)
        {
            var button = UI<Menu_LevelSelectionButton>("Level" + (i + 1), select.DragableWindow.transform);
            button.gameObject.AddComponent<Image>();
            button.transform.localPosition = new Vector3(120 * i, 0, 0);
            button.ML = select;
            button.CampaignNumber = i;
            button.CampaignNumberText = Label("Number", button.transform);
            button.Selected = selected;
            button.Played = played;
            button.Locked = locked;
            button.Unlocked = unlocked;
            button.Star_1 = UI<Image>("Star1", button.transform).gameObject;
            button.Star_2 = UI<Image>("Star2", button.transform).gameObject;
            button.Star_3 = UI<Image>("Star3", button.transform).gameObject;
        }
        select.DifficultyStar_1 = UI<Image>("Difficulty1", select.transform).gameObject;
        select.DifficultyStar_2 = UI<Image>("Difficulty2", select.transform).gameObject;
        select.DifficultyStar_3 = UI<Image>("Difficulty3", select.transform).gameObject;
        select.DifficultyStar_4 = UI<Image>("Difficulty4", select.transform).gameObject;
        select.StealthStar = UI<Image>("StealthStar", select.transform).gameObject;
        select.GunsBlazingStar = UI<Image>("GunsBlazingStar", select.transform).gameObject;
        select.SpeedStar = UI<Image>("SpeedStar", select.transform).gameObject;
        select.Reward_SoftCurrencyText = Label("RewardSoftCurrency", select.transform);
        select.Reward_HardCurrencyText = Label("RewardHardCurrency", select.transform);
        select.TutorialButton = UI<Image>("Tutorial", select.transform);
        select.TutorialSelectedSprite = Art("TutorialSelected");
        select.TutorialNonSelectSprite = Art("TutorialNonSelect");

        var custom = UI<Menu_Customization>("CustomizeMenu", canvas.transform, false);
        mm.CustomizeMenu = custom.gameObject;
        Transform c = custom.transform;
        custom.MM = mm;
        custom.Text_BuyEquipLabel = Label("BuyEquip", c);
        custom.LockPriceHolder = UI("PriceHolder", c);
        custom.Text_SC_PriceLabel = Label("SoftPrice", custom.LockPriceHolder.transform);
        custom.Text_HC_PriceLabel = Label("HardPrice", custom.LockPriceHolder.transform);
        custom.Lock = UI("Lock", c);
        custom.ClothingButton = UI("ClothingButton", c);
        custom.HatsButton = UI("HatsButton", c);
        custom.GlassesButton = UI("GlassesButton", c);
        // The weapons tab exists only as an outlined entry here, with no field of its own.
        foreach (GameObject tab in new[] { custom.ClothingButton, custom.HatsButton, custom.GlassesButton, UI("WeaponsButton", c) })
            custom.TabSelections.Add(tab.AddComponent<Outline>());
        custom.BuyWithSoftOrHardCurrencyMenu = UI("CustomizePayment", c, false);
        custom.SoftCurrencyPrice = Label("SoftCurrencyPrice", custom.BuyWithSoftOrHardCurrencyMenu.transform);
        custom.HardCurrencyPrice = Label("HardCurrencyPrice", custom.BuyWithSoftOrHardCurrencyMenu.transform);
        custom.WeaponInformationMenu = UI("WeaponInformation", c, false);
        Transform info = custom.WeaponInformationMenu.transform;
        custom.DamageSlider = MakeSlider("DamageSlider", info);
        custom.ClipSizeSlider = MakeSlider("ClipSizeSlider", info);
        custom.SpeedSlider = MakeSlider("SpeedSlider", info);
        custom.ReloadTimeSlider = MakeSlider("ReloadTimeSlider", info);
        custom.AmmoAmount = Label("AmmoAmount", info);
        custom.DamageUpgradePrice = Label("DamageUpgradePrice", info);
        custom.ClipSizeUpgradePrice = Label("ClipSizeUpgradePrice", info);
        custom.FireRateUpgradePrice = Label("FireRateUpgradePrice", info);
        custom.ReloadTimeUpgradePrice = Label("ReloadTimeUpgradePrice", info);
        custom.Focus_Camera = customizeCamera;
        // Focus points are children of the character at head, body and weapon height; the weapon
        // point matches the weapon model offset.
        custom.Focus_Head = Make("FocusHead", customization.transform, new Vector3(0, 1.8f, 0));
        custom.Focus_Body = Make("FocusBody", customization.transform, new Vector3(0, 1, 0));
        custom.Focus_Weapon = Make("FocusWeapon", customization.transform, new Vector3(0.4f, 1.2f, 0.3f));

        mm.ShopMainMenu = UI<Menu_Shop_MainMenu>("ShopMainMenu", canvas.transform, false).gameObject;
        mm.ShopMainMenu.GetComponent<Menu_Shop_MainMenu>().MM = mm;
        mm.ShopHardCurrencyMenu = UI<Menu_Shop_HardCurrency>("ShopHardCurrencyMenu", canvas.transform, false).gameObject;
        mm.ShopHardCurrencyMenu.GetComponent<Menu_Shop_HardCurrency>().MM = mm;

        // Pack N costs N times the first: consumable pack 5 costs 500 soft and 200 hard.
        // Ammunition gets no priced packs, only its payment menu and the nine AmmoPacks.
        mm.ShopConsumablesMenu = Shop<Menu_Shop_Consumables>("ShopConsumablesMenu", "Consumables", canvas.transform, mm, 13, 100, 40).gameObject;
        var ammunition = Shop<Menu_Shop_Ammunition>("ShopAmmunitionMenu", "Ammunition", canvas.transform, mm, 0, 0, 0);
        mm.ShopAmmunitionMenu = ammunition.gameObject;
        for (int i = 1; i <= 9; i++)
        {
            var pack = UI<AmmoPack>("AmmoPack" + i, ammunition.transform);
            pack.SoftPrice = Label("SoftPrice", pack.transform);
            pack.HardPrice = Label("HardPrice", pack.transform);
            ammunition.ammoPacks.Add(pack);
        }
        mm.ShopPackages = Shop<Menu_Shop_Packages>("ShopPackages", "Packages", canvas.transform, mm, 4, 2000, 700).gameObject;

        var top = UI<Menu_TopBar>("TopBar", canvas.transform, false);
        mm.TopBar = top.gameObject;
        top.MM = mm;
        top.Text_SoftCurrency = Label("SoftCurrency", top.transform);
        top.Text_HardCurrency = Label("HardCurrency", top.transform);
        top.RateScreen = UI("RateScreen", top.transform);

        // the pop-up panel stays active so Account finds it; its three variants start hidden
        var popUp = UI<PopUpSystem>("PopUp", canvas.transform);
        mm.PopUpSystem = popUp;
        popUp.MM = mm;
        popUp.NEMPopUpTextGO = UI("NotEnoughMoney", popUp.transform, false);
        popUp.NEMPopUpTextLabel = Label("Message", popUp.NEMPopUpTextGO.transform);
        popUp.AskForCustomizeGO = UI("AskForCustomize", popUp.transform, false);
        popUp.SimplePopUpTextGO = UI("SimplePopUp", popUp.transform, false);
        popUp.SimplePopUpTextLabel = Label("Message", popUp.SimplePopUpTextGO.transform);
        mm.LoadingScreen = UI("LoadingScreen", canvas.transform, false);
    }

    /// <summary>A shop page with its pack prices (pack N costs N times the first) and its payment menu.</summary>
    static T Shop<T>(string name, string payment, Transform canvas, Menu_Manager mm, int packs, int soft, int hard) where T : MonoBehaviour
    {
        var shop = UI<T>(name, canvas, false);
        Set(shop, "MM", mm);
        for (int i = 1; i <= packs; i++)
        {
            Set(shop, "Pack_" + i + "_RP_Price", soft * i);
            Set(shop, "Pack_" + i + "_DI_Price", hard * i);
        }
        // The payment menu starts hidden, and its two price labels are wired into the same shop.
        GameObject menu = UI(payment + "Payment", shop.transform, false);
        Set(shop, "BuyWithSoftOrHardCurrencyMenu", menu);
        Set(shop, "SoftCurrencyPrice", Label("SoftCurrencyPrice", menu.transform));
        Set(shop, "HardCurrencyPrice", Label("HardCurrencyPrice", menu.transform));
        return shop;
    }

    static Radar MakeRadar(string name, Transform parent)
    {
        var radar = UI<Radar>(name, parent);
        // A 200 x 200 radar with a pool of eight hidden blips, each with a cone child, plus one
        // exit marker.
        radar.thisRadar = (RectTransform)radar.transform;
        radar.thisRadar.sizeDelta = new Vector2(200, 200);
        for (int i = 0; i < 8; i++)
        {
            var blip = UI<Image>("Blip" + (i + 1), radar.transform, false);
            UI<Image>("Cone", blip.transform);
            radar.blipPool.Add(blip);
        }
        radar.Exit = UI<Image>("ExitMarker", radar.transform);
        return radar;
    }

    static Slider MakeSlider(string name, Transform parent)
    {
        var slider = UI<Slider>(name, parent);
        // Each slider carries an info label child.
        Label("Text_SliderInfo", slider.transform);
        return slider;
    }
}
