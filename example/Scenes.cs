// The Home and Game scenes, built as the engine would load them from the scene files: every field
// that their scripts read is set; art and sounds are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Builds the Home scene object by object. Any field assigned by hand before a Fill call is
    /// left alone by that Fill, which only fills fields that are still null. Every Hide runs after
    /// the Fill that created the menus it switches off.
    /// </summary>
    public static void Home()
    {
        AudioController audio = Add<AudioController>("AudioController");
        audio.music = Add<AudioSource>("MusicSource", audio.transform);
        audio.sound = Add<AudioSource>("SoundSource", audio.transform);
        // Nine blank clips, each given one of these names, in this order.
        audio.listAudioClip = new[] { "Click", "Star1", "Star2", "Star3", "Coin", "Win", "Lose", "Die", "Music" }.Select(n => new AudioClip(n)).ToArray();
        TimeCountdown countdown = Add<TimeCountdown>("TimeCountdown");
        countdown.minute = 3;
        countdown.maxLife = 30;
        countdown.lifeStep = 5;
        // These objects get no fields set here and no Fill, so they carry only their component.
        Add<AdsManager>("AdsManager");
        Add<LeaderboardController>("LeaderboardController");
        Add<Purchaser>("Purchaser");
        Add<ShopCoinManager>("ShopCoinManager");

        HomeController home = Add<HomeController>("HomeController");
        // The TaskBar is filled first. Only its GameObject is kept, because the HomeController
        // field holds a GameObject.
        home.taskBar = Fill(Add<TaskBar>("TaskBar", home.transform)).gameObject;
        home.optionMenu = Make("OptionMenu", home.transform);
        home.sensitive = Add<Slider>("Sensitive", home.optionMenu.transform);
        home.music = Add<Slider>("Music", home.optionMenu.transform);
        home.sound = Add<Slider>("Sound", home.optionMenu.transform);
        // The character shop is built before Fill(home), so Fill finds shopCharMenu already set
        // and does not make an empty one.
        home.shopCharMenu = CharacterShop(home.transform);
        Fill(home);
        // levelMenu, shopCoinMenu, noLifePopup and shopLifeMenu exist only because Fill(home) just
        // created them. Called earlier, Hide would be handed null and throw.
        Hide(home.levelMenu, home.shopCoinMenu, home.shopCharMenu, home.optionMenu, home.noLifePopup, home.shopLifeMenu);

        LevelManager levels = Add<LevelManager>("LevelManager");
        // Buttons Level1 to Level30 go under levelMenu, so this line must follow Fill(home).
        levels.buttonLevelList = Enumerable.Range(1, 30).Select(i => LevelButton(i, home.levelMenu.transform)).ToArray();

        LoadingScreen loading = Add<LoadingScreen>("LoadingScreen");
        loading.loadingScreen = Make("LoadingScreen", loading.transform);
        loading.loadingText = Add<Text>("LoadingText", loading.loadingScreen.transform);
        loading.progressing = Add<Image>("Progressing", loading.loadingScreen.transform);
        Hide(loading.loadingScreen);
    }

    static GameObject LevelButton(int number, Transform parent)
    {
        // Adds a Button and a LevelButton to the same object "LevelN". Fill then creates whatever
        // fields LevelButton leaves null, star1 to star3 among them.
        LevelButton button = Fill(Add<Button>("Level" + number, parent).gameObject.AddComponent<LevelButton>());
        Hide(button.star1.gameObject, button.star2.gameObject, button.star3.gameObject);
        return button.gameObject;
    }

    /// <summary>Four characters, the first free, one page each.</summary>
    static GameObject CharacterShop(Transform parent)
    {
        GameObject menu = Make("ShopCharMenu", parent);
        ShopCharManager shop = Add<ShopCharManager>("ShopCharManager", menu.transform);
        Transform pages = Add<ScrollSnapRect>("ScrollSnapRect", menu.transform).transform;
        string[] names = { "Ball", "Tennis", "Basket", "Football" };
        int[] prices = { 0, 100, 200, 500 };
        // Ids and prices follow the name order: Ball is id 0 at 0 coins, Football is id 3 at 500.
        shop.charList = names.Select((n, i) => new ShopCharManager.Character { id = i, nameText = n, coin = prices[i] }).ToList();
        // One filled CharacterInf page per character, each a child of the ScrollSnapRect.
        shop.charInfList = names.Select(n => Fill(Add<CharacterInf>(n, pages)).gameObject).ToArray();
        // Sprites are named after each character, for example "BallLocked" for the locked Ball and
        // "Ball" for the unlocked one.
        shop.listCharLock = names.Select(n => new Sprite(n + "Locked")).ToArray();
        shop.listCharUnLock = names.Select(n => new Sprite(n)).ToArray();
        // The lists are set before this Fill so that it skips them. notCoinMenu is created here
        // and hidden next.
        Fill(shop);
        Hide(shop.notCoinMenu);
        return menu;
    }

    public static void Game()
    {
        Add<Camera>("Main Camera");
        // The Player tag, Rigidbody2D and Collider2D are set directly on the object.
        // PlayerController has no fields to fill.
        GameObject player = Make("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<PlayerController>();

        GameController game = Add<GameController>("GameController");
        // Skin1 to Skin4 are children of the player.
        game.listPlayer = Enumerable.Range(1, 4).Select(i => Make("Skin" + i, player.transform)).ToArray();
        // Levels 1 to 30, each built inactive by Level.
        game.listLevel = Enumerable.Range(1, 30).Select(Level).ToArray();
        // Each level's own SpawnPoint child is picked out from the level's direct children. Level
        // always makes one, so First always finds it.
        game.listPos = game.listLevel.Select(level => level.transform.Cast<Transform>().First(t => t.name == "SpawnPoint")).ToArray();
        Fill(game);
        // moreLife only exists once Fill(game) has run.
        Hide(game.moreLife);

        UIManager ui = Add<UIManager>("UIManager");
        ui.winMenu = Make("WinMenu", ui.transform);
        ui.star1 = Add<Image>("Star1", ui.winMenu.transform);
        ui.star2 = Add<Image>("Star2", ui.winMenu.transform);
        ui.star3 = Add<Image>("Star3", ui.winMenu.transform);
        ui.coinBonusText = Add<Text>("CoinBonusText", ui.winMenu.transform);
        ui.deathText = Add<Text>("DeathText", ui.winMenu.transform);
        ui.buttonWinGame = Add<Button>("ButtonWinGame", ui.winMenu.transform).gameObject;
        ui.levelFailMenu = Make("LevelFailMenu", ui.transform);
        // The field keeps its spelling, deatdFailText, but the child object is named
        // DeathFailText.
        ui.deatdFailText = Add<Text>("DeathFailText", ui.levelFailMenu.transform);
        ui.settingMenu = Make("SettingMenu", ui.transform);
        ui.sensitive = Add<Slider>("Sensitive", ui.settingMenu.transform);
        ui.music = Add<Slider>("Music", ui.settingMenu.transform);
        ui.sound = Add<Slider>("Sound", ui.settingMenu.transform);
        Fill(ui);
        // moreLifeMenu, shopLifeMenu and victoryMenu come from Fill(ui); the rest were set above.
        Hide(ui.star1.gameObject, ui.star2.gameObject, ui.star3.gameObject, ui.winMenu, ui.levelFailMenu, ui.settingMenu, ui.moreLifeMenu, ui.shopLifeMenu, ui.victoryMenu);

        // The Game scene gets its own Purchaser, so life purchases made here reach UIManager.
        Add<Purchaser>("Purchaser");
        Add<LeaderboardController>("LeaderboardController");
    }

    /// <summary>
    /// One layout for every level: the spawn point, three coins in a row, a checkpoint and the
    /// Target, an enemy above them going to and fro (on even levels round a third point) and a bar
    /// below turning normally, swinging, stepping or reversing as the level number mod 4 is 1, 2,
    /// 3 or 0.
    /// </summary>
    static GameObject Level(int number)
    {
        GameObject level = Make("Level" + number);
        Make("SpawnPoint", level.transform).transform.localPosition = new Vector3(-6f, 0f);
        for (int i = 1; i <= 3; i++)
        {
            // The coins sit at x = -4, -2 and 0, between the spawn point at -6 and the checkpoint
            // at 2.
            Place<CoinPickUp>("Coin" + i, level, new Vector3(-6f + 2f * i, 0f), true);
        }
        Place<Checkpoint>("Checkpoint", level, new Vector3(2f, 0f), true);
        Place<Checkpoint>("Target", level, new Vector3(5f, 0f), true);
        // The enemy's collider is solid, not a trigger, so it gets no EditorGrid.
        EnemyMoving enemy = Place<EnemyMoving>("Enemy", level, new Vector3(0f, 3f), false);
        enemy.infinity = number % 2 == 0;
        Vector3[] points = { new Vector3(3f, 3f), new Vector3(0f, 3f), new Vector3(1.5f, 4.5f) };
        // An odd level such as 5 keeps the first two points, (3,3) and (0,3). An even level such
        // as 6 also takes (1.5,4.5).
        enemy.listPoint = points.Take(enemy.infinity ? 3 : 2).Select((p, i) => Point("EnemyPoint" + i, level, p)).ToArray();
        RotateObject bar = Add<RotateObject>("Bar", level.transform);
        bar.transform.localPosition = new Vector3(0f, -3f);
        bar.speed = 90f;
        // Level 6 is 6 mod 4 = 2, so special mode; 7 is delay mode; 8 is reverse mode; 5 sets none
        // of the three flags.
        bar.isSpecialMode = number % 4 == 2;
        bar.directionSpecial = 1f;
        bar.isDelayMode = number % 4 == 3;
        bar.isResever = number % 4 == 0;
        // Every level starts inactive.
        level.SetActive(false);
        return level;
    }

    /// <summary>
    /// Makes a child of the level carrying script T and a Collider2D, placed at a local position.
    /// </summary>
    static T Place<T>(string name, GameObject level, Vector3 position, bool trigger) where T : MonoBehaviour, new()
    {
        T script = Add<T>(name, level.transform);
        script.transform.localPosition = position;
        script.gameObject.AddComponent<Collider2D>().isTrigger = trigger;
        // Only trigger objects get an EditorGrid, with its cell_size set to 0.5.
        if (trigger)
        {
            script.gameObject.AddComponent<EditorGrid>().cell_size = 0.5f;
        }
        return script;
    }

    static Transform Point(string name, GameObject level, Vector3 position)
    {
        Transform point = Make(name, level.transform).transform;
        point.localPosition = position;
        return point;
    }

    static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // With a null parent the object stays at the root of the scene.
        go.transform.SetParent(parent);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject go in objects)
        {
            go.SetActive(false);
        }
    }

    /// <summary>Fills each unset public object field with a child named after the field.</summary>
    static T Fill<T>(T script) where T : Component
    {
        // Only public instance fields whose current value is null. Value-type fields box to a
        // non-null value, so they are never chosen.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(script) == null))
        {
            Type type = field.FieldType;
            // Only a GameObject field or a field of a single Component type qualifies. Arrays,
            // lists and strings stay null.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // The child is named after the field with its first letter capitalised: levelMenu
                // becomes "LevelMenu".
                GameObject child = Make(char.ToUpper(field.Name[0]) + field.Name.Substring(1), script.transform);
                field.SetValue(script, type == typeof(GameObject) ? child : (object)child.AddComponent(type));
            }
        }
        return script;
    }
}
