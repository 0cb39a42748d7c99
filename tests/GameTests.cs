/*
 * Plays the game scene end to end through the static Play helpers: each test starts a level with
 * chosen saved values, acts by touching objects, dragging or running named commands, then checks
 * world positions, texts, saved integers, shown objects and the last sound played. The timed
 * expectations, such as a respawn after a wait of 1, the win menu after 9 and rotation angles
 * after set seconds, pin the game's delays to exact values. Vector3 assertions use the stub's
 * Equals, which goes through its approximate ==, so positions match when less than 1e-5 apart.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
    /// <summary>
    /// Read anew at every use, so each assertion sees the player's world position after the steps
    /// before it.
    /// </summary>
    static Vector3 PlayerAt => Obj("Player").transform.position;

    /// <summary>
    /// Saved character index 2 is expected to show Skin3 and hide Skin1, so skins count from 1
    /// while the saved index counts from 0; level 3 expects 3 coins in the level, the title LEVEL 3
    /// and the player at the spawn (-6, 0) at scale 0.6.
    /// </summary>
    [Fact]
    public void LevelStartsWithTheChosenCharacterAtTheSpawnPoint()
    {
        GameController game = Game(3, ("CurrentPlayer", 2));
        Assert.Equal(new Vector3(-6f, 0f), PlayerAt);
        Assert.Equal(0.6f, Obj("Player").transform.localScale.x);
        Assert.True(Shown("Skin3") && !Shown("Skin1"));
        Assert.Equal(("LEVEL 3", 3), (Text("LevelText"), UIManager.instance.coinInLevel));
        Assert.True(Shown("Level3") && !Shown("Level1"));
    }

    /// <summary>
    /// Landscape 1920x1080 expects level 1 grown to 1.2 and the level text shifted 1.5 from the UI
    /// manager, while portrait 1080x1920 expects neither; the spawn scales too, so 1.2 puts the
    /// player at -6 × 1.2 = -7.2.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, 1.2f, 1.5f)]
    [InlineData(1080, 1920, 1f, 0f)]
    public void WideScreensGrowSomeLevelsAndShiftTheHud(int width, int height, float scale, float shift)
    {
        Home();
        // The screen size is set before the scene loads, so whatever the scene reads while loading
        // already sees it.
        Screen.width = width;
        Screen.height = height;
        PlayerPrefs.SetInt("CurrentLevel", 1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
        Engine.Frame();
        Assert.Equal(scale, Obj("Level1").transform.localScale.x, 4);
        Assert.Equal(shift, Obj("LevelText").transform.position.x - Obj("UIManager").transform.position.x, 4);
        Assert.Equal(new Vector3(-6f * scale, 0f), PlayerAt);
        // The shift is checked again after NextLevel, so moving on must neither lose it nor add it
        // a second time (1.5, not 3).
        Run("GameController NextLevel");
        Assert.Equal(shift, Obj("LevelText").transform.position.x - Obj("UIManager").transform.position.x, 4);
    }

    /// <summary>
    /// Sensitivity 0.5 halves the move: the expected x is -6 + 80/60 × 0.5 ≈ -5.333, checked to 3
    /// decimals, and the body's horizontal velocity must stay 0, so the drag may not move the
    /// player through its velocity.
    /// </summary>
    [Fact]
    public void DragMovesThePlayerByTheFingerTimesSensitivity()
    {
        Game(4, ("Sensitive", 0.5f));
        // The finger goes from (960, 540) to (1068, 540), 108 pixels to the right with no vertical
        // part.
        Run("drag 960 540 1068 540");
        Assert.Equal(-6f + 80f / 60f * 0.5f, PlayerAt.x, 3);
        Assert.Equal(0f, Obj("Player").GetComponent<Rigidbody2D>().velocity.x);
    }

    /// <summary>
    /// Touching the same coin twice must count it once: the saved Coin total is 1, the coins left
    /// in the level drop to 2, the coin is hidden and the Coin sound plays.
    /// </summary>
    [Fact]
    public void ACoinCountsOnceAndOffTheLevel()
    {
        Game(4);
        Touch("Coin1");
        Touch("Coin1");
        Assert.Equal((1, 2), (Int("Coin"), UIManager.instance.coinInLevel));
        Assert.False(Shown("Coin1"));
        Assert.Equal("Coin", AudioController.Instance.sound.lastOneShot.name);
    }

    /// <summary>
    /// After a checkpoint and then an enemy the player is hidden with the Die sound; a wait of 1
    /// brings it back at (2, 0), with lives down from 30 to 29, one death counted and no fail menu.
    /// </summary>
    [Fact]
    public void AnEnemyKillsAndThePlayerRespawnsAtTheLastCheckpointLessALife()
    {
        Game(4);
        Touch("Checkpoint");
        Touch("Enemy");
        Assert.False(Shown("Player"));
        Assert.Equal("Die", AudioController.Instance.sound.lastOneShot.name);
        Run("wait 1");
        Assert.Equal(new Vector3(2f, 0f), PlayerAt);
        Assert.Equal(("29", 1), (Text("LifeText"), UIManager.instance.Deaths));
        Assert.False(Shown("LevelFailMenu"));
    }

    /// <summary>
    /// With one life, death leads to the fail menu after 1.2, with Life saved as 0 and the Lose
    /// sound; Replay then opens the more-life menu instead of restarting, and MoreLife restores 30
    /// lives and resumes play.
    /// </summary>
    [Fact]
    public void LosingTheLastLifeOpensTheFailMenu()
    {
        Game(4, ("Life", 1));
        Touch("Enemy");
        Run("wait 1.2");
        Assert.True(Shown("LevelFailMenu") && GameController.instance.isDead);
        Assert.Equal((0, "Lose"), (Int("Life"), AudioController.Instance.sound.lastOneShot.name));
        Run("GameController Replay");
        Assert.True(Shown("MoreLifeMenu"));
        Run("UIManager MoreLife", "wait 0.5");
        Assert.Equal(30, Int("Life"));
        Assert.False(GameController.instance.isDead || Shown("MoreLifeMenu"));
    }

    /// <summary>
    /// One coin of the level is not enough: six seconds after the target, play goes on and no win
    /// menu shows.
    /// </summary>
    [Fact]
    public void TheTargetWithCoinsLeftDoesNotWin()
    {
        Game(4);
        Touch("Coin1");
        Touch("Target");
        Run("wait 6");
        Assert.False(GameController.instance.isDead || Shown("WinMenu"));
    }

    /// <summary>
    /// Stars fall with deaths: 0 give 3 stars, 6 give 2 and 21 give 1, and the saved coins are the
    /// three picked up plus a bonus of 35 for 3 stars, 1 for 2 and none for 1. Level 30 with 0
    /// deaths gets no bonus (3 coins), shows the victory menu instead of the win menu and unlocks
    /// no Level31.
    /// </summary>
    [Theory]
    [InlineData(4, 0, 3, 3 + 35)]
    [InlineData(4, 6, 2, 3 + 1)]
    [InlineData(4, 21, 1, 3)]
    [InlineData(30, 0, 3, 3)]
    public void ReachingTheTargetWithEveryCoinWinsStarsByDeaths(int level, int deaths, int stars, int coins)
    {
        Game(level);
        Touch("Coin1");
        Touch("Coin2");
        Touch("Coin3");
        // Deaths is set after the coins but before the target, so the star count is expected to be
        // taken when the target is reached.
        UIManager.instance.Deaths = deaths;
        Touch("Target");
        Assert.Equal("Win", AudioController.Instance.sound.lastOneShot.name);
        Run("wait 9");
        Assert.True(Shown(level < 30 ? "WinMenu" : "VictoryMenu"));
        // Worked row: level 4 with 6 deaths saves StarLevel4 = 2, Coin = 3 + 1 = 4 and Level5 = 1.
        Assert.Equal((stars, coins, level < 30 ? 1 : 0), (Int("StarLevel" + level), Int("Coin"), Int("Level" + (level + 1))));
        // Below level 30 the next-level button and exactly the earned star object show; on level
        // 30 this combination must not hold.
        Assert.Equal(level < 30, Shown("ButtonWinGame") && Shown("Star" + stars) && !Shown("Star" + (stars + 1)));
    }

    /// <summary>
    /// After a win, NextLevel moves to level 5 with its title, saved current level and the player
    /// back at (-6, 0); Replay keeps level 5, and HomeClick ends in the home scene.
    /// </summary>
    [Fact]
    public void NextReplayAndHome()
    {
        Game(4);
        Touch("Coin1");
        Touch("Coin2");
        Touch("Coin3");
        Touch("Target");
        Run("wait 9", "GameController NextLevel");
        Assert.Equal(("LEVEL 5", 5), (Text("LevelText"), Int("CurrentLevel")));
        Assert.False(Shown("WinMenu") || GameController.instance.isDead);
        Assert.Equal(new Vector3(-6f, 0f), PlayerAt);
        GameController before = GameController.instance;
        Run("GameController Replay");
        // NotSame proves Replay replaces the controller object instead of resetting the old one.
        Assert.NotSame(before, GameController.instance);
        Assert.Equal(5, GameController.instance.currentLevel);
        Run("GameController HomeClick");
        Assert.NotNull(Find<HomeController>());
    }

    /// <summary>
    /// Opening settings sets isDead, which acts as the pause: a drag then leaves the player at -6.
    /// SettingDone applies sensitivity 2 and sound volume 0.3 and resumes, and a second opening
    /// closed with SettingClose resumes too.
    /// </summary>
    [Fact]
    public void SettingsPauseThePlayAndSave()
    {
        Game(4);
        Run("UIManager SettingClick", "set Sensitive 2", "set Sound 0.3");
        Assert.True(GameController.instance.isDead);
        Run("drag 960 540 1068 540");
        Assert.Equal(-6f, PlayerAt.x);
        Run("UIManager SettingDone");
        Assert.False(GameController.instance.isDead || Shown("SettingMenu"));
        Assert.Equal((2f, 0.3f), (GameController.instance.sensitive, AudioController.Instance.sound.volume));
        Run("UIManager SettingClick", "UIManager SettingClose");
        Assert.False(GameController.instance.isDead);
    }

    /// <summary>
    /// Infinite lives replace the life count with Infinity and hide the add-life button as well as
    /// the shop.
    /// </summary>
    [Fact]
    public void InGameLifeShopOpensAndInfiniteLivesShow()
    {
        Game(4);
        Run("UIManager ShowShopLife");
        Assert.True(Shown("ShopLifeMenu"));
        Run("UIManager HideShopLife", "UIManager InfinityLife");
        Assert.Equal("Infinity", Text("LifeText"));
        Assert.False(Shown("ShopLifeMenu") || Shown("ButtonAddLife"));
    }

    /// <summary>
    /// Only the second of three game ends shows an interstitial: the first Replay shows none, the
    /// second shows one and the HomeClick after it none, while the banner shows from the home
    /// screen on. Home and Run return text that these checks search.
    /// </summary>
    [Fact]
    public void AnInterstitialShowsOnEverySecondGameEnd()
    {
        Assert.Contains("Banner YOUR_BANNER_AD_UNIT_ID shown", Home());
        Game(4);
        Assert.DoesNotContain("Interstitial", Run("GameController Replay"));
        Assert.Contains("Interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown", Run("GameController Replay"));
        Assert.DoesNotContain("Interstitial", Run("GameController HomeClick"));
    }

    /// <summary>
    /// The enemy's path is rebuilt from its first two points and a far point at (3, 5); Skip(3 -
    /// points) keeps the last points entries, so 3 keeps all and 1 keeps only the far point. After
    /// six seconds a to-and-fro path of three is expected at (0, 3), a looping one at (3, 3) and a
    /// one-point path at (3, 5), within 0.3, with no exception in the output.
    /// </summary>
    [Theory]
    [InlineData(false, 3, 0f, 3f)]
    [InlineData(true, 3, 3f, 3f)]
    [InlineData(false, 1, 3f, 5f)]
    public void EnemiesGoToAndFroOrRoundAndRound(bool loop, int points, float x, float y)
    {
        Game(4);
        EnemyMoving enemy = Find<EnemyMoving>();
        // The stub GameObject constructor registers the object, so the far point is a scene
        // object; with no parent, setting its position sets its local position.
        Transform far = new GameObject("Far").transform;
        far.position = new Vector3(3f, 5f);
        enemy.listPoint = new[] { enemy.listPoint[0], enemy.listPoint[1], far }.Skip(3 - points).ToArray();
        enemy.infinity = loop;
        Assert.DoesNotContain("Exception", Run("wait 6"));
        Assert.Equal(x, enemy.transform.position.x, 0.3f);
        Assert.Equal(y, enemy.transform.position.y, 0.3f);
    }

    /// <summary>
    /// With directionSpecial 1 each mode is expected at a fixed z angle: normal 91.5 after 1 s,
    /// swing 343.5 after 1.5 s, stepped 90 after 1.75 s and 106 after 2.9 s, reverse 352 after 0.05
    /// s and 8 after 3.05 s. The stub's eulerAngles read in 0..360, so 352 is -8 wrapped: -8 % 360
    /// = -8, plus 360 gives 352.
    /// </summary>
    [Theory]
    [InlineData("normal", 1f, 91.5f)]
    [InlineData("swing", 1.5f, 343.5f)]
    [InlineData("stepped", 1.75f, 90f)]
    [InlineData("stepped", 2.9f, 106f)]
    [InlineData("reverse", 0.05f, 352f)]
    [InlineData("reverse", 3.05f, 8f)]
    public void ObjectsRotateInEachMode(string mode, float seconds, float angle)
    {
        Game(4);
        RotateObject bar = Find<RotateObject>();
        bar.directionSpecial = 1f;
        // Setting the three flags from one mode string leaves at most one on; normal has all three
        // off.
        bar.isSpecialMode = mode == "swing";
        bar.isDelayMode = mode == "stepped";
        bar.isResever = mode == "reverse";
        Run("wait " + seconds);
        Assert.Equal(angle, bar.transform.eulerAngles.z, 0.01f);
    }

    /// <summary>
    /// With no saved music volume the music is expected back at 1, and with 0.4 saved at 0.4; it
    /// stops after a win and plays again two seconds after NextLevel.
    /// </summary>
    [Theory]
    [InlineData(null, 1f)]
    [InlineData(0.4f, 0.4f)]
    public void MusicFadesOutOnAWinAndComesBackOnNext(float? saved, float volume)
    {
        // A null saved value passes no settings at all, so the default volume is what gets tested.
        Game(4, saved == null ? new (string, object)[0] : new (string, object)[] { ("VolumeMusic", saved.Value) });
        AudioSource music = AudioController.Instance.music;
        Touch("Coin1");
        Touch("Coin2");
        Touch("Coin3");
        Touch("Target");
        Run("wait 9");
        Assert.False(music.isPlaying);
        Run("GameController NextLevel", "wait 2");
        Assert.True(music.isPlaying);
        Assert.Equal(volume, music.volume, 4);
    }

    /// <summary>
    /// A coin moved to (2.7, -1.2) is expected at (2.5, -1) one frame later, each value on the
    /// nearest multiple of 0.5: 2.7 to 2.5 and -1.2 to -1.
    /// </summary>
    [Fact]
    public void PlacedObjectsSnapToTheGrid()
    {
        Game(4);
        Transform coin = Obj("Coin1").transform;
        coin.position = new Vector3(2.7f, -1.2f);
        Engine.Frame();
        Assert.Equal(new Vector3(2.5f, -1f), coin.position);
    }
}
