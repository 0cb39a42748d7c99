/*
 * Runs the in-level HUD and menus. It loads coins and lives from PlayerPrefs, updates them as
 * coins are picked up and lives lost, and on a win or loss shows the matching menu, awards stars
 * and coins, and saves progress. Play is paused and resumed through
 * GameController.instance.isDead. Sounds go through AudioController, and extra-life ads and
 * purchases go to AdsManager and Purchaser. Coin and life totals count up in coroutines that save
 * when they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour {

    public static UIManager instance { get; set; }

    public Text coinText, lifeText, levelText, starText;
    public Image star1, star2, star3;
    public Text coinBonusText, deathText, deatdFailText;

    public GameObject levelFailMenu, moreLifeMenu, settingMenu, lifePanel, starPanel, winMenu, buttonWinGame, shopLifeMenu, buttonAddLife, victoryMenu;
    public Slider sensitive, music, sound;

    /// <summary>
    /// Working copies of saved values; coin and life are written back to "Coin" and "Life" only at
    /// certain points, not on every change.
    /// </summary>
    private int coin, life, currentLevel, star, deaths, currentStar, coinBonus;

    [HideInInspector]
    public int coinInLevel;

    public int Deaths
    {
        get
        {
            return this.deaths;
        }

        set
        {
            this.deaths = value;
        }
    }

    public ParticleSystem starParticle;

    /// <summary>
    /// Guards SubLife: once it is true, further hits are ignored until another script sets it back
    /// to false.
    /// </summary>
    public bool isSubLife { get; set; }

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
        coin = PlayerPrefs.GetInt("Coin", 0);
        coinText.text = "" + coin;
        // A player with no saved "Life" starts with 30.
        life = PlayerPrefs.GetInt("Life", 30);
        lifeText.text = "" + life;

        deaths = 0;
        star = 0;
        for (int i = 1; i <= 32; i++)
        {
            star += PlayerPrefs.GetInt("StarLevel" + i);
        }
        buttonWinGame.SetActive(false);

        // With infinite lives the counter reads "Infinity", is nudged 10 units right, and the
        // add-life button is hidden. life itself still loads and still changes in SubLife.
        if(PlayerPrefs.GetInt("InfinityLife") == 1)
        {
            lifeText.text = "Infinity";
            lifeText.transform.localPosition = lifeText.transform.localPosition + new Vector3(10, 0, 0);
            buttonAddLife.SetActive(false);
        }
        else
        {
            buttonAddLife.SetActive(true);
        }
    }
	
    public void AddCoin()
    {
        // Saves on every pickup, so coins collected survive quitting mid-level.
        coin++;
        coinInLevel--;
        coinText.text = "" + coin;
        PlayerPrefs.SetInt("Coin", coin);
    }
    public void AddLife(int lifeAdd)
    {
        shopLifeMenu.SetActive(false);
        StartCoroutine(AddLifeAnim(lifeAdd));
    }

    public void SubLife(int lifeSub)
    {
        if (isSubLife == false)
        {
            isSubLife = true;
            life -= lifeSub;
            deaths++;
            lifeText.text = "" + life;
            // Game over fires only when life lands exactly on zero.
            if (life == 0)
            {
                GameOverData();
            }
        }
    }

    public void SetLevelText(int level)
    {
        levelText.text = "LEVEL " + level;
        star = 0;
        for (int i = 1; i <= 30; i++)
        {
            star += PlayerPrefs.GetInt("StarLevel" + i);
        }
        starText.text = "" + star;
    }

    private void GameOverData()
    {
        AudioController.Instance.LoseGame();
        GameController.instance.isDead = true;
        levelFailMenu.SetActive(true);
        StartCoroutine(ScaleObject(levelFailMenu));

        star1.gameObject.SetActive(false);
        star2.gameObject.SetActive(false);
        star3.gameObject.SetActive(false);

        deatdFailText.text = "" + deaths;

        PlayerPrefs.SetInt("Life", life);
        TimeCountdown.Instance.life = life;
        // Sets the saved countdown to 3 minutes 0 seconds.
        PlayerPrefs.SetFloat("Minute", 3);
        PlayerPrefs.SetFloat("Second", 0);
    }

    public void WinGameData()
    {
        // Levels below 30 get the win menu with animated stars and a counted coin bonus. Level 30
        // gets the victory menu, which updates stars but animates neither.
        if (GameController.instance.currentLevel < 30)
        {
            winMenu.SetActive(true);
            StartCoroutine(ScaleObject(winMenu));

            currentLevel = PlayerPrefs.GetInt("CurrentLevel");
            GameController.instance.isDead = true;
            PlayerPrefs.SetInt("Life", life);

            int starLevel = PlayerPrefs.GetInt("StarLevel" + currentLevel, 0);
            int heso;
            // Stars come from deaths: 0 to 5 deaths give 3, 6 to 20 give 2, more give 1. heso
            // scales the coin bonus by the same tiers.
            if (deaths <= 5)
            {
                heso = 3;
                currentStar = 3;
            }
            else if (deaths <= 20)
            {
                heso = 2;
                currentStar = 2;
            }
            else
            {
                heso = 1;
                currentStar = 1;
            }

            StartCoroutine(ShowStar(currentStar));

            // The saved star count never goes down, so replaying a level worse keeps the best
            // result.
            if (currentStar >= starLevel)
            {
                PlayerPrefs.SetInt("StarLevel" + currentLevel, currentStar);
            }

            deathText.text = "" + deaths;

            // With 2 deaths the bonus is (10 − 4) × 3 + 5 = 23 coins. With 10 deaths it is (10 −
            // 20) × 2 + 5 = −15, which adds nothing.
            coinBonus = (10 - deaths * 2) * heso + 5;
            StartCoroutine(AddCoinAnim(coinBonus));
            // Runs after AddCoinAnim has added only its first coin; the coroutine saves the final
            // total when it ends.
            PlayerPrefs.SetInt("Coin", coin);
            coinText.text = "" + coin;

            // Unlocks the next level; LeaderboardController counts these flags.
            PlayerPrefs.SetInt("Level" + (currentLevel + 1), 1);
        }
        else if (GameController.instance.currentLevel == 30)
        {
            victoryMenu.SetActive(true);
            StartCoroutine(ScaleObject(victoryMenu));

            currentLevel = PlayerPrefs.GetInt("CurrentLevel");
            GameController.instance.isDead = true;
            PlayerPrefs.SetInt("Life", life);

            int starLevel = PlayerPrefs.GetInt("StarLevel" + currentLevel, 0);
            int heso;
            if (deaths <= 5)
            {
                heso = 3;
                currentStar = 3;
            }
            else if (deaths <= 20)
            {
                heso = 2;
                currentStar = 2;
            }
            else
            {
                heso = 1;
                currentStar = 1;
            }

            if (currentStar >= starLevel)
            {
                PlayerPrefs.SetInt("StarLevel" + currentLevel, currentStar);
            }

            coinBonus = (10 - deaths * 2) * heso + 5;
            PlayerPrefs.SetInt("Coin", coin);
        }
    }

    /// <summary>
    /// Reveals stars one by one, 1 s apart. The continue button appears only after the last one.
    /// </summary>
    IEnumerator ShowStar(int starCount)
    {
        yield return new WaitForSeconds(1);
        star1.gameObject.SetActive(false);
        star2.gameObject.SetActive(false);
        star3.gameObject.SetActive(false);
        star1.gameObject.SetActive(true);
        starParticle.transform.position = star1.transform.position;
        starParticle.Play();
        StartCoroutine(ScaleObject(star1.gameObject));
        AudioController.Instance.Star1();
        yield return new WaitForSeconds(1);
        if(starCount >= 2)
        {
            star2.gameObject.SetActive(true);
            starParticle.transform.position = star2.transform.position;
            starParticle.Play();
            StartCoroutine(ScaleObject(star2.gameObject));
            AudioController.Instance.Star2();
            yield return new WaitForSeconds(1);
            if (starCount >= 3)
            {
                star3.gameObject.SetActive(true);
                starParticle.transform.position = star3.transform.position;
                starParticle.Play();
                StartCoroutine(ScaleObject(star3.gameObject));
                AudioController.Instance.Star3();
            }
        }
        
        buttonWinGame.SetActive(true);
    }
    IEnumerator AddCoinAnim(int coinAdd)
    {
        int coinTotal = coinAdd;
        // Adds exactly coinAdd coins: a bonus of 23 adds 23, and a bonus of 0 or less adds none.
        while(coinAdd > 0)
        {
            AudioController.Instance.CoinPickup();
            coin++;
            coinAdd--;
            coinText.text = "" + coin;
            coinBonusText.text = "" + (coinTotal - coinAdd);
            yield return new WaitForSeconds(0.02f);
        }
        PlayerPrefs.SetInt("Coin", coin);
    }

    public void ShowMoreLife()
    {
        AudioController.Instance.ButtonClick();
        moreLifeMenu.SetActive(true);
        levelFailMenu.SetActive(false);
    }
    public void MoreLife()
    {
        // Code 3 makes AdsManager call DoneMoreLife after a finished or skipped video.
        PlayerPrefs.SetInt("Ads", 3);
        AdsManager.Instance.ShowUnityAds();
    }
    public void DoneMoreLife()
    {
        AudioController.Instance.ButtonClick();
        GameController.instance.isDead = false;
        moreLifeMenu.SetActive(false);
        // AddLife also closes the life shop and saves once the count ends.
        AddLife(30);
    }

    public void CancelMoreLife()
    {
        AudioController.Instance.ButtonClick();
        moreLifeMenu.SetActive(false);
        SceneManager.LoadScene("Home");
    }

    public void SettingClick()
    {
        AudioController.Instance.ButtonClick();
        // Opening settings pauses play; SettingDone and SettingClose both resume it.
        GameController.instance.isDead = true;
        settingMenu.SetActive(true);
        sensitive.value = PlayerPrefs.GetFloat("Sensitive", 1);
        music.value = PlayerPrefs.GetFloat("VolumeMusic", 1);
        sound.value = PlayerPrefs.GetFloat("VolumeSound", 1);
        StartCoroutine(ScaleObject(settingMenu));
    }
    public void SettingDone()
    {
        GameController.instance.sensitive = sensitive.value;
        PlayerPrefs.SetFloat("Sensitive", sensitive.value);
        PlayerPrefs.SetFloat("VolumeMusic", music.value);
        PlayerPrefs.SetFloat("VolumeSound", sound.value);
        AudioController.Instance.SetVolume();
        SettingClose();
    }
    public void SettingClose()
    {
        AudioController.Instance.ButtonClick();
        GameController.instance.isDead = false;
        settingMenu.SetActive(false);
    }

    public void ShowShopLife()
    {
        AudioController.Instance.ButtonClick();
        shopLifeMenu.SetActive(true);
        StartCoroutine(ScaleObject(shopLifeMenu));
    }
    public void HideShopLife()
    {
        AudioController.Instance.ButtonClick();
        shopLifeMenu.SetActive(false);
    }
    IEnumerator AddLifeAnim(int lifeAdd)
    {
        // heso is a hundredth of the amount, at least 1, and each step moves life by 2 × heso.
        // Adding 30 takes 15 steps of 2, and adding 500 takes 50 steps of 10.
        int heso = Mathf.Abs(lifeAdd / 100);
        if (heso < 1)
        {
            heso = 1;
        }
        int direction;
        if(lifeAdd > 0)
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }
        while(lifeAdd != 0)
        {
            life += direction * heso*2;
            lifeAdd -= direction * heso*2;
            lifeText.text = "" + life;
            yield return new WaitForSeconds(0.001f);
        }
        PlayerPrefs.SetInt("Life", life);
    }

    /// <summary>
    /// Grows by step five times, then shrinks by step five times, ending at the start scale. Objects
    /// named with "Star" pulse twice as far (0.04 per step).
    /// </summary>
    IEnumerator ScaleObject(GameObject obj)
    {
        Vector3 originScale = obj.transform.localScale;
        float step = 0.02f;
        if (obj.name.Contains("Star"))
        {
            step += 0.02f;
        }
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.01f);
            obj.transform.localScale = originScale + new Vector3(step, step, step);
            // Reassigned each step so the increments add up: with step 0.02, a scale of 1 rises to
            // 1.1 and returns to 1.
            originScale = obj.transform.localScale;
        }
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.01f);
            obj.transform.localScale = originScale + new Vector3(-step, -step, -step);
            originScale = obj.transform.localScale;
        }
    }
    public void ChangeVolume()
    {
        // Saves only the music slider and leaves the menu open; SettingDone saves all three.
        PlayerPrefs.SetFloat("VolumeMusic", music.value);
        AudioController.Instance.SetVolume();
    }
    public void InfinityLife()
    {
        // Stores the flag Start checks on later loads and updates the HUD now.
        PlayerPrefs.SetInt("InfinityLife", 1);
        lifeText.text = "Infinity";
        buttonAddLife.SetActive(false);
    }

    public void Buy500Lifes()
    {
        // Each purchase goes to whichever Purchaser FindObjectOfType finds in the scene.
        FindObjectOfType<Purchaser>().Buy500Lifes(2);
    }
    public void Buy1000Lifes()
    {
        FindObjectOfType<Purchaser>().Buy1000Lifes(2);
    }
    public void BuyInfinityLifes()
    {
        FindObjectOfType<Purchaser>().BuyInfinityLife(2);
    }
    public void RemoveAds()
    {
        FindObjectOfType<Purchaser>().BuyRemoveAds();
    }

    public void ShowLeaderboard()
    {
        FindObjectOfType<LeaderboardController>().showLeaderBoardsUI();
    }
}
