// The engine's part: builds the game's two scenes, "UI_Scene" and "GamePlay", as the scene files
// would hold them. Values are scene data; art is blank placeholders. Private serialized fields are
// set by reflection, as the engine's loader does, and each button calls the handler it is for.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// LoadScene only stores the name, and the next frame looks it up here. So Register must run
    /// before that first frame.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("UI_Scene", BuildUIScene);
        EngineHost.RegisterScene("GamePlay", BuildGamePlay);
    }

    /// <summary>
    /// While a scene build runs, the engine sends no Awake, OnEnable or Start. Every field wired
    /// below is therefore in place before any script wakes. All roots are refreshed once the build
    /// returns.
    /// </summary>
    static void BuildUIScene()
    {
        Node("Main Camera", null).AddComponent<Camera>().gameObject.AddComponent<CameraSetter>();
        var canvas = Node("UI-Canvas", null);
        canvas.AddComponent<Canvas>();
        var ui = canvas.AddComponent<UIManager>();
        canvas.AddComponent<GenericPopup>();
        var prefabs = Node("Prefabs", null);
        // Prefabs is inactive, so the level template and grid kept under it get no messages and
        // are skipped by Look and click.
        prefabs.SetActive(false);

        var main = Node("Main Panel", canvas);
        ui.coinsMain = Label("Coins", main, "0");
        Click("Play", main, ui.OnMainMenuPlayNextClicked);
        Click("Earn Cash", main, ui.OnMainMenuEarnCashClicked);
        Click("More Games", main, ui.OnMainMenuMoreGamesClicked);
        Click("Rate Us", main, ui.OnMainMenuRateUsClicked);
        Click("Like Us", main, ui.OnMainMenuLikeUsClicked);
        // Set assigns a field by name. Here the Restore button's PlatformSpecificButton gets
        // enableAndroid set to true.
        Set(Click("Restore", main, ui.OnRestore).AddComponent<PlatformSpecificButton>(), "enableAndroid", true);
        Click("Back", main, ui.OnMainMenuBackClicked);

        var guns = Node("Gun Selection", canvas);
        var selection = guns.AddComponent<VehicleSelection>();
        ui.coins = Label("Coins", guns, "0");
        Click("Previous", guns, selection.OnPreviousVehicleClicked);
        Click("Next", guns, selection.OnNextVehicleClicked);
        for (int i = 0; i < 5; i++)
        {
            // This is a per-iteration copy; a lambda capturing i itself would see the loop's final
            // value 5 in every button.
            int gun = i;
            Click("Gun " + (i + 1), guns, () => selection.OnVehicleClicked(gun));
        }
        ui.upBtn = Click("Upgrade", guns, ui.UpgradeClick);
        ui.unlockBtn = Click("Unlock", guns, ui.UnlockBtnClicked);
        // The price label is a child of the Unlock button, so it shows and hides with it.
        // VehicleSelection receives the same Unlock button through its private unlockButton field.
        ui.price = Label("Price", ui.unlockBtn, "");
        Set(selection, "unlockButton", ui.unlockBtn);
        ui.playbtn = Click("Play", guns, ui.OnVehicleMenuNextClicked);
        Click("Back", guns, ui.OnUserHeroSelectionBackClicked);
        ui.curZoom = Bar("Zoom", guns);
        ui.nxtZoom = Bar("Zoom Next", guns);
        ui.curStability = Bar("Stability", guns);
        ui.nxtStability = Bar("Stability Next", guns);
        ui.curBulletDamage = Bar("Bullet Damage", guns);
        ui.nxtBulletDamage = Bar("Bullet Damage Next", guns);
        ui.curRange = Bar("Range", guns);
        ui.nxtRange = Bar("Range Next", guns);
        ui.curMagazine = Bar("Magazine", guns);
        ui.nxtMagazine = Bar("Magazine Next", guns);

        var levels = Node("Levels Menu", canvas);
        ui.coins2 = Label("Coins", levels, "0");
        ui.LevelSelectionObjects = new GameObject[3];
        ui.LevelButtons = new GameObject[15];
        // There are three pages of five: page p holds level indices 5p to 5p+4. The second page
        // holds indices 5 to 9, labelled "6" to "10", and LevelButtons ends with 15 entries.
        for (int page = 0; page < 3; page++)
        {
            ui.LevelSelectionObjects[page] = Node("Page " + (page + 1), levels);
            for (int i = page * 5; i < page * 5 + 5; i++)
            {
                int level = i;
                // Each level button ends up with two listeners, run in the order added. First
                // comes LevelView.OnLevelSelected from LevelButton, then OnLevelsButtonClicked
                // with the zero-based level.
                var button = LevelButton((i + 1).ToString(), ui.LevelSelectionObjects[page]);
                button.GetComponent<Button>().onClick.AddListener(() => ui.OnLevelsButtonClicked(level));
                // The Lock N button is a child of its level button and starts active for every
                // level but the first (i > 0), so level 1 shows no lock.
                Click("Lock " + (i + 1), button, () => ui.OnFreeUnlockLevel(level)).SetActive(i > 0);
                ui.LevelButtons[i] = button;
            }
        }
        Click("Previous Page", levels, ui.OnLevelsMenuBackClicked);
        Click("Next Page", levels, ui.OnLevelsMenuNextClicked);
        Click("Unlock All", levels, ui.UnlockAll);
        Click("Play", levels, ui.OnPlay);
        Click("Back", levels, ui.OnLevelsMenuBackButton);
        // 15 matches the fifteen level buttons built above. The level template and its grid parent
        // sit under the inactive Prefabs object.
        Set(ui, "numberOfLevels", 15);
        Set(ui, "levelPrefab", LevelButton("Level", prefabs));
        Set(ui, "levelsParent", Node("Level Grid", prefabs).transform);

        // Panel creates the object and also stores it in the UIManager field named by its second
        // argument. Every panel starts active here.
        Click("Pause", Panel(ui, "gamePlayScreen", "Gameplay Screen", canvas), ui.OnPauseGameClicked);
        var paused = Panel(ui, "gamePausedMenu", "Pause Menu", canvas);
        Click("Resume", paused, ui.OnPauseMenuResumeClicked);
        Click("Restart", paused, ui.OnLevelRestartClicked);
        Click("Main Menu", paused, ui.OnMainMenuClicked);
        var clear = Panel(ui, "levelClearMenu", "Level Clear Menu", canvas);
        ui.WinCoinsText = Label("Cash", clear, "");
        // The banner is nested inside the level clear menu, so it can only show while that menu is
        // active.
        Panel(ui, "levelClearBanner", "Level Clear Banner", clear);
        Click("Play Next", clear, ui.OnLevelClearPlayNextClicked);
        Click("Main Menu", clear, ui.OnMainMenuClicked);
        var over = Panel(ui, "gameOverMenu", "Game Over Menu", canvas);
        Panel(ui, "gameoverBanner", "Game Over Banner", over);
        Click("Restart", over, ui.OnLevelRestartClicked);
        Click("Main Menu", over, ui.OnMainMenuClicked);
        Label("Loading", Panel(ui, "loadingPanel", "Loading Panel", canvas), "Loading...");
        Set(ui, "mainMenu", main);
        Set(ui, "vehiclSelectionMenu", guns);
        Set(ui, "levelsMenu", levels);

        // There are thirteen upgrade prices and four unlock prices. Which entry applies to which
        // gun is decided by UIManager.
        ui.upgrade = new[] { 100, 100, 100, 150, 150, 150, 200, 200, 200, 250, 250, 250, 300 };
        ui.unlockGun = new[] { 500, 1000, 1500, 2000 };
        ui.winCoins = new int[15];
        for (int i = 0; i < 15; i++)
        {
            // Level index i pays 100 + 10i, so index 0 gives 100 and index 14 gives 240.
            ui.winCoins[i] = 100 + 10 * i;
        }

        // The Managers root is rebuilt on each load of this scene. AudioManager's Awake calls
        // DontDestroyOnLoad, which keeps this root through the GamePlay load. On a later load of
        // UI_Scene, the new AudioManager finds an instance already set and destroys its own
        // Managers object, IAPController and RateUs included.
        var managers = Node("Managers", null);
        var iap = managers.AddComponent<IAPController>();
        var products = new List<string> { "noads", "gun1", "gun2", "gun3", "gun4" };
        // Both store product fields receive the same List instance, holding five product ids.
        Set(iap, "androidSecretKey", "placeholder-key");
        Set(iap, "androidSKU", products);
        Set(iap, "iosProductID", products);
        var rateUs = managers.AddComponent<RateUs>();
        Set(rateUs, "iOSAppID", "0");
        Set(rateUs, "androidAppID", "com.example.zombiesniper");
        managers.AddComponent<AudioSource>();
        var audio = managers.AddComponent<AudioManager>();
        foreach (var sound in new[] { "buttonClickedSound", "levelButtonSound", "rogerThatSound", "gameOverSound", "gameCompleteSound" })
        {
            // Each placeholder clip is named after the AudioManager field it fills.
            Set(audio, sound, new AudioClip { name = sound });
        }

        // Look lists this object's children even without UI components, one model per gun button.
        var repo = Node("VehiclesRepo", null);
        repo.tag = "VehiclesRepo";
        for (int i = 0; i < 5; i++)
        {
            Node("Gun Model " + (i + 1), repo);
        }
    }

    static void BuildGamePlay()
    {
        Node("Main Camera", null).AddComponent<Camera>().gameObject.AddComponent<CameraSetter>();
        var prefabs = Node("Prefabs", null);
        // The Zombie template and its models live under this inactive object. They get no messages
        // and take part in no triggers until copied out.
        prefabs.SetActive(false);
        var models = new GameObject[2];
        for (int i = 0; i < models.Length; i++)
        {
            models[i] = Node("Zombie Model " + (i + 1), prefabs);
            models[i].AddComponent<Animation>();
        }
        var zombie = Node("Zombie", prefabs);
        zombie.tag = "Enemy";
        var behaviour = zombie.AddComponent<ZN_ZombieBasicBehavior>();
        // The behaviour's collider is the BoxCollider on the zombie object itself, the same one
        // Program.Shoot checks.
        behaviour.createThis = models;
        behaviour.myBoxCollider = zombie.AddComponent<BoxCollider>();
        zombie.AddComponent<ZombieAI>();

        var destination = Node("DestinationZ", null);
        destination.tag = "DestinationZ";
        destination.AddComponent<BoxCollider>().size = new Vector3(8, 2, 2);
        // TargetArea sits at z = 6, level with the spawn points; Player sits at z = -5.
        Node("TargetArea", null, new Vector3(0, 0, 6)).tag = "TargetArea";
        var player = Node("Player", null, new Vector3(0, 0, -5));
        player.tag = "Player";
        player.AddComponent<BoxCollider>();
        player.AddComponent<GameManager>();
        player.AddComponent<LookAtPlayer>();
        var hud = Node("HUD", null);

        var levels = Node("Levels", null);
        // All fifteen levels carry the CurrentLevel tag but start inactive. FindWithTag searches
        // only active objects, so it finds whichever level has been switched on.
        for (int i = 0; i < 15; i++)
        {
            var level = Node("Level " + (i + 1), levels);
            level.tag = "CurrentLevel";
            var enemies = level.AddComponent<LevelBaseEnemies>();
            enemies.maxZombiesToKill = 5;
            enemies.maxRestZombies = 3;
            var creator = level.AddComponent<ZN_ZombieCreator>();
            creator.createThis = new[] { zombie };
            // Spawn points sit at x = -2 and x = 2, z = 6, as children of the level.
            creator.positions = new[] { Node("Spawn 1", level, new Vector3(-2, 0, 6)), Node("Spawn 2", level, new Vector3(2, 0, 6)) };
            foreach (var spawn in creator.positions)
            {
                // Turns each spawn to face DestinationZ at the origin; for example, Spawn 1 looks
                // along (2, 0, -6).
                spawn.transform.LookAt(destination.transform);
            }
            // During the build this only records activeSelf. The level's scripts get Awake only
            // once something activates the level.
            level.SetActive(false);
        }

        var manager = Node("GamePlayManager", null).AddComponent<GamePlayManager>();
        manager.env = new[] { Node("Environment 1", null), Node("Environment 2", null), Node("Environment 3", null) };
        manager.light = Node("Light", null);
        manager.playerPos = new[] { Node("Start 1", null, new Vector3(0, 0, -5)).transform, Node("Start 2", null, new Vector3(1, 0, -5)).transform, Node("Start 3", null, new Vector3(-1, 0, -5)).transform };
        manager.LevelParent = levels;
        manager.gamePlayUI = hud;
        manager.countDown = Label("Zombies", hud, "");
        manager.health = Bar("Health", hud);
    }

    /// <summary>
    /// Position is set after parenting and is a world position. Every parent here sits at the
    /// origin unrotated, so it equals the local one.
    /// </summary>
    static GameObject Node(string name, GameObject parent, Vector3 position = default)
    {
        var node = new GameObject(name);
        node.transform.parent = parent == null ? null : parent.transform;
        node.transform.position = position;
        return node;
    }

    static GameObject Panel(UIManager ui, string field, string name, GameObject parent)
    {
        var panel = Node(name, parent);
        Set(ui, field, panel);
        return panel;
    }

    static GameObject Click(string name, GameObject parent, UnityAction call)
    {
        var button = Node(name, parent);
        button.AddComponent<Button>().onClick.AddListener(call);
        return button;
    }

    static GameObject LevelButton(string name, GameObject parent)
    {
        var button = Node(name, parent);
        Node("Icon", button);
        // The LevelView handler is the first listener on every level button, including the
        // template under Prefabs.
        button.AddComponent<Button>().onClick.AddListener(button.AddComponent<LevelView>().OnLevelSelected);
        return button;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        var label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// An Image used as a fill bar; Look prints its fillAmount.
    /// </summary>
    static Image Bar(string name, GameObject parent) => Node(name, parent).AddComponent<Image>();

    /// <summary>
    /// Looks up the field on the object's runtime type, public or not. A private field declared on
    /// a base class, or a wrong name, gives null, and SetValue then throws NullReferenceException.
    /// A value of the wrong type makes SetValue throw ArgumentException.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
