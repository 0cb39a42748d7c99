/*
 * Checks the home scene end to end through the Play helpers: each test starts the home screen with
 * chosen saved values, runs named commands, taps and waits, then reads texts, saved values, shown
 * menus, component state and the text that Run returns. Some tests carry on into the game scene
 * through the loading screen. Outside results are steered by stub hooks, such as
 * Advertisement.NextResult for rewarded videos, or by a TimeOut saved in the past for lives earned
 * while away.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Play;

public class HomeTests
{
    /// <summary>
    /// Stars add up over levels, 3 + 2 giving the StarText 5; with no saved lives the screen shows
    /// 30 and saves 30 as Life.
    /// </summary>
    [Fact]
    public void HomeScreenShowsCoinsLivesAndStars()
    {
        Home(("Coin", 40), ("StarLevel1", 3), ("StarLevel2", 2));
        Assert.Equal(("40", "30", "5"), (Text("CoinText"), Text("LifeText"), Text("StarText")));
        Assert.Equal(30, Int("Life"));
    }

    /// <summary>
    /// Each click toggles the menu bar fill between 1 and 0 after half a second; each menu opens
    /// scaled above 1 and settles to 1 within 0.3 s, to 3 decimals.
    /// </summary>
    [Fact]
    public void MenusOpenWithABounceAndTheTaskBarOpensAndCloses()
    {
        Home();
        Image bar = Obj("BgBarMenu").GetComponent<Image>();
        Run("TaskBar MenuBarClick", "wait 0.5");
        Assert.Equal(0f, bar.fillAmount);
        Run("TaskBar MenuBarClick", "wait 0.5");
        Assert.Equal(1f, bar.fillAmount);
        foreach ((string open, string menu) in new[] { ("ShowShopCoin", "ShopCoinMenu"), ("ShowShopLife", "ShopLifeMenu"), ("ShowNoLife", "NoLifePopup"), ("ShowOption", "OptionMenu"), ("ShowShopChar", "ShopCharMenu"), ("PlayClick", "LevelMenu") })
        {
            Run("HomeController " + open);
            Assert.True(Obj(menu).transform.localScale.x > 1f, menu);
            Run("wait 0.3");
            Assert.Equal(1f, Obj(menu).transform.localScale.x, 3);
        }
        // The last menu opened is the level menu, which hides the main menu; HideLevel brings back
        // both the main menu and the task bar.
        Assert.False(Shown("MainMenu"));
        Run("HomeController HideLevel");
        Assert.True(Shown("MainMenu") && Shown("TaskBar"));
    }

    /// <summary>
    /// Options take effect on close: music 0.4, sound 0.6 and a saved sensitivity of 1.5; muting
    /// mutes the sound source and saves Mute as 1, and ChangeVolume applies a music volume of 0.2
    /// while the options are still open.
    /// </summary>
    [Fact]
    public void OptionsAreSavedAndAppliedAndSoundMutes()
    {
        Home();
        Run("HomeController ShowOption", "set Music 0.4", "set Sound 0.6", "set Sensitive 1.5", "HomeController HideOption", "AudioController Mute true");
        AudioController audio = AudioController.Instance;
        Assert.Equal((0.4f, 0.6f, 1.5f), (audio.music.volume, audio.sound.volume, PlayerPrefs.GetFloat("Sensitive")));
        Assert.True(audio.sound.mute);
        Assert.Equal(1, Int("Mute"));
        Run("HomeController ShowOption", "set Music 0.2", "HomeController ChangeVolume");
        Assert.Equal(0.2f, audio.music.volume);
    }

    /// <summary>
    /// With Level2 unlocked and 2 stars on level 1, the first button shows stars 1 and 2 but not 3;
    /// tapping the locked Level3 reports it, and tapping Level2 shows the loading screen and after
    /// 1.5 s opens level 2.
    /// </summary>
    [Fact]
    public void LevelSelectShowsLocksAndStarsAndOpensTheLevel()
    {
        Home(("Level2", 1), ("StarLevel1", 2));
        Run("HomeController PlayClick");
        LevelButton first = Obj("Level1").GetComponent<LevelButton>();
        Assert.Equal((true, true, false), (first.star1.gameObject.activeSelf, first.star2.gameObject.activeSelf, first.star3.gameObject.activeSelf));
        Assert.Contains("Level3 is locked", Run("tap Level3"));
        Run("tap Level2");
        Assert.True(Find<LoadingScreen>().loadingScreen.activeSelf);
        Run("wait 1.5");
        Assert.Equal(2, GameController.instance.currentLevel);
        Assert.Equal("LEVEL 2", Text("LevelText"));
    }

    /// <summary>
    /// With no lives, choosing a level opens the no-life popup and the game scene never loads.
    /// </summary>
    [Fact]
    public void NoLivesLeftOpensTheNoLifePopupInsteadOfTheLevel()
    {
        Home(("Life", 0));
        Run("HomeController PlayClick", "tap Level1", "wait 1.5");
        Assert.True(Shown("NoLifePopup"));
        Assert.Null(Find<GameController>());
    }

    /// <summary>
    /// Half-way through the load the text shows two dots and the home scene is still there; a
    /// second in, progress stands at 0.9, the value the stub's scene load reports, and the game
    /// scene exists.
    /// </summary>
    [Fact]
    public void LoadingScreenAnimatesDotsAndProgressWhileTheSceneLoads()
    {
        Home();
        Image progress = Find<LoadingScreen>().progressing;
        Run("LoadingScreen LoadLevel Game", "wait 0.55");
        Assert.Equal("LOADING..", Text("LoadingText"));
        Assert.NotNull(Find<HomeController>());
        Run("wait 0.5");
        Assert.Equal(0.9f, progress.fillAmount);
        Assert.NotNull(Find<GameController>());
    }

    /// <summary>
    /// At 0 lives a 3-minute countdown shows and ticks down each second; set to 0:02, three seconds
    /// later it refills lives to 30.
    /// </summary>
    [Fact]
    public void AtNoLivesACountdownRunsAndRefillsTheLives()
    {
        Home(("Life", 0));
        Assert.Equal("03:00", Text("LifeText"));
        Run("wait 1");
        Assert.Equal("02:59", Text("LifeText"));
        // Setting the countdown's fields directly skips most of the three minutes.
        TimeCountdown.Instance.minute = 0;
        TimeCountdown.Instance.second = 2;
        Run("wait 3");
        Assert.Equal((30, "30"), (Int("Life"), Text("LifeText")));
    }

    /// <summary>
    /// A TimeOut saved in the past gives lives for the time away: 4 minutes holds one full 3-minute
    /// step, worth 5 lives, while 2 minutes holds none.
    /// </summary>
    [Theory]
    [InlineData(4, 5)]
    [InlineData(2, 0)]
    public void TimeAwayOfThreeMinutesGrantsALifeStep(int minutesAway, int lives)
    {
        // The time is saved in the current culture's DateTime format.
        Home(("Life", 0), ("TimeOut", DateTime.Now.AddMinutes(-minutesAway).ToString()));
        Assert.Equal(lives, Int("Life"));
    }

    /// <summary>
    /// A finished video for MoreLife adds 30 to the 30 lives (60); for AddCoin a skipped video
    /// still pays 30 coins and a failed one pays nothing.
    /// </summary>
    [Theory]
    [InlineData("MoreLife", ShowResult.Finished, 60, 0)]
    [InlineData("AddCoin", ShowResult.Skipped, 30, 30)]
    [InlineData("AddCoin", ShowResult.Failed, 30, 0)]
    public void RewardedVideoGrantsLivesOrCoins(string reward, ShowResult result, int lives, int coins)
    {
        Home();
        Advertisement.NextResult = result;
        Run("HomeController " + reward, "wait 0.5");
        Assert.Equal((lives, coins), (Int("Life"), Int("Coin")));
    }

    /// <summary>
    /// Unlocking Level2 reports 2 levels, and 3 stars on level 1 report 3, to the two leaderboards.
    /// </summary>
    [Fact]
    public void LeaderboardGetsLevelsUnlockedAndStars()
    {
        Home(("Level2", 1), ("StarLevel1", 3));
        string shown = Run("HomeController ShowLeaderboard");
        Assert.Contains("Leaderboard YOUR_LEVEL_LEADERBOARD_ID: 2", shown);
        Assert.Contains("Leaderboard YOUR_STAR_LEADERBOARD_ID: 3", shown);
    }

    /// <summary>
    /// Rating shows up only as output text, since the stub's OpenURL prints the address; quitting
    /// marks the engine as quit and saves a non-empty TimeOut.
    /// </summary>
    [Fact]
    public void RateOpensTheStoreAndQuitEndsTheRun()
    {
        Home();
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=YOUR_APP_ID", Run("HomeController RateGame"));
        Run("HomeController QuitGame");
        Assert.True(Engine.HasQuit);
        Assert.NotEqual("", PlayerPrefs.GetString("TimeOut"));
    }
}
