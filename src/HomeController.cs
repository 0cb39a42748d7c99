/*
 * Drives the home scene. It shows coin, life and star totals read from PlayerPrefs, switches the
 * menu panels, and writes slider settings back for the game scene to read. Panels opened here pop
 * through ScaleObject. Rewarded coin or life gains count up on screen in AddCoinAnim and
 * AddLifeAnim before the new total is saved. Start fills the sliders from stored values before
 * calling LoadData, because LoadData saves the sensitivity slider's value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeController : MonoBehaviour
{
    public Text coinText;
    public Text lifeText;
    public Text starText;
    private int coin;
    private int life;
    private int star;

    public GameObject shopCoinMenu;
    public GameObject shopCharMenu;
    public GameObject levelMenu;
    public GameObject mainMenu;
    public GameObject optionMenu;
    public GameObject taskBar;
    public GameObject noLifePopup;
    public GameObject shopLifeMenu;
    public GameObject buttonAddLife;

    public Slider sensitive;
    public Slider sound;
    public Slider music;

    private float sensitiveValue;
    private float musicVolume;
    private float soundVolume;

    // Use this for initialization
    void Start()
    {
        // Unset keys default to 1, so a first launch starts at full sensitivity and volume.
        sensitiveValue = PlayerPrefs.GetFloat("Sensitive",1);
        musicVolume = PlayerPrefs.GetFloat("VolumeMusic",1);
        soundVolume = PlayerPrefs.GetFloat("VolumeSound", 1);
        sensitive.value = sensitiveValue;
        music.value = musicVolume;
        sound.value = soundVolume;

        LoadData();
        TimeCountdown.Instance.Init();
    }

    public void LoadData()
    {
        coin = PlayerPrefs.GetInt("Coin", 0);
        // Life defaults to 30 and is written back below, so that default is persisted on the first
        // run.
        life = PlayerPrefs.GetInt("Life",30);
        star = 0;
        // Sums StarLevel1 through StarLevel32; missing keys count as 0.
        for (int i = 1; i <= 32; i++)
        {
            star += PlayerPrefs.GetInt("StarLevel" + i);
        }
        coinText.text = "" + coin;
        lifeText.text = "" + life;
        starText.text = "" + star;

        // Copies the slider value so that GameController, which reads Sensitive without a default,
        // gets the value set here.
        PlayerPrefs.SetFloat("Sensitive", sensitive.value);
        PlayerPrefs.SetInt("Life",life);

        if (PlayerPrefs.GetInt("InfinityLife") == 1)
        {
            lifeText.text = "Infinity";
            // Adds to the current position, so the label shifts another 10 units each time this
            // branch runs.
            lifeText.transform.localPosition = lifeText.transform.localPosition + new Vector3(10f, 0f, 0f);
            buttonAddLife.SetActive(false);
        }
        else
        {
            buttonAddLife.SetActive(true);
        }
    }

    public void PlayClick()
    {
        AudioController.Instance.ButtonClick();
        levelMenu.SetActive(true);
        mainMenu.SetActive(false);
        shopCharMenu.SetActive(false);
        shopCoinMenu.SetActive(false);
        taskBar.SetActive(false);

        StartCoroutine(ScaleObject(levelMenu));
    }

    public void HideLevel()
    {
        AudioController.Instance.ButtonClick();
        taskBar.SetActive(true);
        levelMenu.SetActive(false);
        mainMenu.SetActive(true);
    }

    public void ShowShopCoin()
    {
        AudioController.Instance.ButtonClick();
        shopCoinMenu.SetActive(true);

        StartCoroutine(ScaleObject(shopCoinMenu));
    }

    public void HideShopCoin()
    {
        AudioController.Instance.ButtonClick();
        shopCoinMenu.SetActive(false);
    }

    public void ShowOption()
    {
        AudioController.Instance.ButtonClick();
        mainMenu.SetActive(false);
        optionMenu.SetActive(true);
        shopCharMenu.SetActive(false);
        shopCoinMenu.SetActive(false);

        sensitiveValue = PlayerPrefs.GetFloat("Sensitive");
        sensitive.value = sensitiveValue;

        musicVolume = PlayerPrefs.GetFloat("VolumeMusic",1);
        soundVolume = PlayerPrefs.GetFloat("VolumeSound",1);
        music.value = musicVolume;
        sound.value = soundVolume;

        StartCoroutine(ScaleObject(optionMenu));
    }

    public void ShowShopChar()
    {
        AudioController.Instance.ButtonClick();
        taskBar.SetActive(false);
        mainMenu.SetActive(false);
        optionMenu.SetActive(false);
        shopCharMenu.SetActive(true);
        shopCoinMenu.SetActive(false);

        StartCoroutine(ScaleObject(shopCharMenu));
    }

    public void HideShopChar()
    {
        AudioController.Instance.ButtonClick();
        taskBar.SetActive(true);
        mainMenu.SetActive(true);
        optionMenu.SetActive(false);
        shopCharMenu.SetActive(false);
        shopCoinMenu.SetActive(false);
    }

    public void HideOption()
    {
        AudioController.Instance.ButtonClick();
        mainMenu.SetActive(true);
        optionMenu.SetActive(false);

        // Settings are saved only when the option menu closes; ChangeVolume saves just the music
        // value.
        PlayerPrefs.SetFloat("Sensitive", sensitive.value);

        PlayerPrefs.SetFloat("VolumeMusic", music.value);
        PlayerPrefs.SetFloat("VolumeSound", sound.value);
        AudioController.Instance.SetVolume();
    }

    public void ShowNoLife()
    {
        AudioController.Instance.ButtonClick();
        noLifePopup.SetActive(true);

        StartCoroutine(ScaleObject(noLifePopup));
    }

    public void MoreLife()
    {
        // The Ads key is set before the ad is shown: 1 here and 2 in AddCoin, so the two requests
        // store different values.
        PlayerPrefs.SetInt("Ads", 1);
        AdsManager.Instance.ShowUnityAds();
    }

    public void DoneMoreLife(int lifeAdd)
    {
        // The life total counts up inside the coroutine while both popups close immediately.
        StartCoroutine(AddLifeAnim(lifeAdd));
        
        noLifePopup.SetActive(false);
        shopLifeMenu.SetActive(false);
    }

    public void CancelMoreLife()
    {
        AudioController.Instance.ButtonClick();
        noLifePopup.SetActive(false);
    }

    public void AddCoin()
    {
        PlayerPrefs.SetInt("Ads", 2);
        AdsManager.Instance.ShowUnityAds();
    }

    
    public void DoneAddCoin(int coinAdd)
    {
        StartCoroutine(AddCoinAnim(coinAdd));
        HideShopCoin();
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

    /// <summary>
    /// Pops a panel with five steps of +0.02 then five of -0.02, each after about 0.01 seconds,
    /// ending at the starting scale, e.g. 1 up to 1.1 and back to 1.
    /// </summary>
    IEnumerator ScaleObject(GameObject obj)
    {
        Vector3 originScale = obj.transform.localScale;
        for (int i = 0; i < 5;i++)
        {
            yield return new WaitForSeconds(0.01f);
            obj.transform.localScale = originScale + new Vector3(0.02f, 0.02f, 0.02f);
            originScale = obj.transform.localScale;
        }
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.01f);
            obj.transform.localScale = originScale + new Vector3(-0.02f, -0.02f, -0.02f);
            originScale = obj.transform.localScale;
        }
    }

    IEnumerator AddCoinAnim(int coinAdd)
    {
        // The step is twice max(1, |coinAdd / 100|) with integer division: 500 gives steps of 10
        // over 50 iterations, and 50 gives steps of 2 over 25.
        int distanceAnim = Mathf.Abs(coinAdd/100);
        if (distanceAnim < 1)
        {
            distanceAnim = 1;
        }
        int direction;
        if (coinAdd > 0)
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }
        while (coinAdd != 0)
        {
            coin += direction*distanceAnim*2;
            coinAdd -= direction* distanceAnim * 2;
            coinText.text = "" + coin;
            yield return new WaitForSeconds(0.001f);
        }
        // Coin is saved only after the count reaches its target.
        PlayerPrefs.SetInt("Coin", coin);
    }
    /// <summary>
    /// Counts the same way as AddCoinAnim, applied to life and saved under Life at the end.
    /// </summary>
    IEnumerator AddLifeAnim(int lifeAdd)
    {
        int distanceAnim = Mathf.Abs(lifeAdd / 100);
        if (distanceAnim < 1)
        {
            distanceAnim = 1;
        }
        int direction;
        if (lifeAdd > 0)
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }
        while (lifeAdd != 0)
        {
            life += direction * distanceAnim * 2;
            lifeAdd -= direction * distanceAnim * 2;
            lifeText.text = "" + life;
            yield return new WaitForSeconds(0.001f);
        }
        PlayerPrefs.SetInt("Life", life);
    }

    public void QuitGame()
    {
        AudioController.Instance.ButtonClick();
        Application.Quit();
    }

    public void ChangeVolume()
    {
        PlayerPrefs.SetFloat("VolumeMusic", music.value);
        AudioController.Instance.SetVolume();
    }

    /// <summary>
    /// Sets the InfinityLife flag that LoadData checks, and hides the add-life button.
    /// </summary>
    public void InfinityLife()
    {
        PlayerPrefs.SetInt("InfinityLife",1);
        lifeText.text = "Infinity";
        buttonAddLife.SetActive(false);
    }

    public void RemoveAds()
    {
        FindObjectOfType<Purchaser>().BuyRemoveAds();
    }

    public void ShowLeaderboard()
    {
        FindObjectOfType<LeaderboardController>().showLeaderBoardsUI();
    }

    public void RateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }

    /// <summary>
    /// Shows the life count while lives remain; otherwise shows minutes and seconds padded to two
    /// digits, e.g. 4 and 7 give 04:07.
    /// </summary>
    public void SetTime(float second, float minute)
    {
        if (PlayerPrefs.GetInt("Life")>0)
        {
            lifeText.text = "" + PlayerPrefs.GetInt("Life");
        }
        else
        {
            string minuteString = "";
            string secondString = "";
            if (second < 10)
            {
                secondString += "0";
            }
            if (minute < 10)
            {
                minuteString += "0";
            }
            secondString += second.ToString();
            minuteString += minute.ToString();
            lifeText.text = minuteString + ":" + secondString;
        }
        
    }

}
