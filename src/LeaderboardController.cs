/*
 * Connects the game to Google Play Games leaderboards and reports two totals built from
 * PlayerPrefs: the number of unlocked levels and the sum of earned stars. Awake activates the
 * platform, checks the connection with a web request, and authenticates only if that request
 * succeeds. Scores are submitted after sign-in and again each time the leaderboard UI is opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class LeaderboardController : MonoBehaviour
{

    private static LeaderboardController instance;
    public static LeaderboardController Instance
    {
        get
        {
            return instance;
        }
    }
    #region const
    const string LEADERBOARD_LEVEL = "YOUR_LEVEL_LEADERBOARD_ID";
    const string LEADERBOARD_STAR = "YOUR_STAR_LEADERBOARD_ID";
    #endregion
    #region Start
    void Awake()
    {
        // Overwritten on every Awake, so Instance returns the controller that woke most recently.
        instance = this;
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        StartCoroutine(checkInternetConnection((isConnected) => {
            if (isConnected) {
                Connect();
            }
        }));
    }

    // Use this for initialization
    void Start()
    {

    }
    #endregion
    // Try go to google to check internet connection.
    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        // Any response without a WWW error counts as connected; the callback runs once, after the
        // request completes.
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    // authenticate user:
    void Connect()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            // Runs whatever the success flag says.
            SubmitScoreClassic();
        });
    }

    // Show Leaderboard:
    public void showLeaderBoardsUI()
    {
        SubmitScoreClassic();
        Social.ShowLeaderboardUI();
    }
    #region ranking score classic
    public void SubmitScoreClassic()
    {
        int levelPoint = 0;
        int star = 0;
        // Scans levels 1 to 30. If Level1 to Level3 are 1 and their StarLevel values are 3, 2 and
        // 0, it reports 3 levels and 5 stars. The report results are ignored.
        for(int i=1; i<=30; i++)
        {
            if(PlayerPrefs.GetInt("Level" + i) == 1)
            {
                levelPoint++;

            }
            star += PlayerPrefs.GetInt("StarLevel" + i,0);
        }
        Social.ReportScore(levelPoint, LEADERBOARD_LEVEL, (bool success) =>
        {
        });
        Social.ReportScore(star, LEADERBOARD_STAR, (bool success) =>
        {
        });
    }
    #endregion
}
