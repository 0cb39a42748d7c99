/*
 * Runs one play session in the Game scene. LoadLevel reads the stored level and character from
 * PlayerPrefs, turns on only the matching level object and spawn point, and counts its coins for
 * UIManager. Update turns a held mouse or touch drag into player velocity. Die and CallDie respawn
 * the player at the latest checkpoint one second later. Win acts only once coinInLevel has reached
 * 0, then schedules the win screen. Replay, NextLevel and HomeClick are button handlers that first
 * count toward an interstitial ad, and the static instance is set in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// When false, a held press sets velocity to zero instead of dragging; Die clears it, and both
    /// CallDie and releasing the press set it back.
    /// </summary>
    public bool isTouch = true;
    private Vector2 startPos;
    private Vector2 currentPos;
    private Vector3 currentDistance;
    private GameObject player;
    private Rigidbody2D playerRigid;
    private Vector3 currentCheckPoint;
    public GameObject[] listLevel;
    public Transform[] listPos;
    public GameObject moreLife;
    public int currentLevel;
    public static GameController instance { get; set; }
    private int currentPlayer;
    private int turnShowAds;
    /// <summary>
    /// Set by Win to freeze Update's input and to skip the life loss in CallDie; NextLevel clears
    /// it.
    /// </summary>
    public bool isDead;
    private bool isHudShifted;

    public GameObject[] listPlayer;
    /// <summary>
    /// Drag multiplier read from the Sensitive key, which HomeController writes from its slider.
    /// </summary>
    [HideInInspector] public float sensitive;

    public ParticleSystem completeParticle;
    public ParticleSystem playerDie;

    // Use this for initialization
    void Start()
    {
        instance = this;
        player = GameObject.Find("Player");
        sensitive = PlayerPrefs.GetFloat("Sensitive");
        playerRigid = player.GetComponent<Rigidbody2D>();
        LoadLevel();
        TimeCountdown.Instance.isCountDown = false;
    }

    public void LoadLevel()
    {
        // Levels are numbered from 1, so level n uses listLevel[n - 1] and listPos[n - 1], and the
        // stored value must lie within those array lengths.
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 2);
        UIManager.instance.SetLevelText(currentLevel);
        for (int i = 0; i < listLevel.Length; i++)
        {
            listLevel[i].SetActive(false);
        }
        listLevel[currentLevel - 1].SetActive(true);

        UIManager.instance.coinInLevel = 0;
        // Only direct children whose names contain Coin are counted, so coins nested deeper are
        // not included in coinInLevel.
        foreach (Transform child in listLevel[currentLevel - 1].transform)
        {
            if (child.gameObject.name.Contains("Coin"))
            {
                UIManager.instance.coinInLevel += 1;
            }
        }
        // Runs after the level is activated and before the player is placed, so the scaling
        // applies to the level just shown.
        CheckScreenSize();

        player.transform.position = listPos[currentLevel - 1].position;
        // The spawn point is the first checkpoint, so a death before any CheckPoint call returns
        // the player here.
        currentCheckPoint = player.transform.position;

        // Player size depends on the level: 0.6 on level 3, 0.35 on levels 10, 14, 17 and 22, and
        // 0.45 elsewhere.
        if (currentLevel == 3)
        {
            player.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
        else if (currentLevel == 14 || currentLevel == 10 || currentLevel == 17 || currentLevel == 22)
        {
            player.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        }
        else
        {
            player.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
        }

        UIManager.instance.Deaths = 0;

        currentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
        for (int i = 0; i < listPlayer.Length; i++)
        {
            listPlayer[i].SetActive(false);
        }
        // CurrentPlayer defaults to 0, so the first entry of listPlayer is shown until another
        // index is stored.
        listPlayer[currentPlayer].SetActive(true);
    }

    void CheckScreenSize()
    {
        // Height over width; a 1080 by 1920 landscape screen gives 0.5625, which is below the 0.7
        // threshold.
        float ratio = (float)Screen.height / Screen.width;
        if (ratio < 0.7f)
        {
            if (currentLevel == 1 || currentLevel == 2 || currentLevel == 6 || currentLevel == 7 || currentLevel == 9 || currentLevel == 11 || currentLevel == 12 || currentLevel == 14)
            {
                // Adds 0.2 to the current scale rather than setting it, so each call grows the
                // level object further.
                listLevel[currentLevel - 1].transform.localScale += new Vector3(0.2f, 0.2f, 0.2f);
            }
        }
        if (ratio < 0.7f && !isHudShifted)
        {
            // Additive, so it runs once per scene; NextLevel's LoadLevel leaves the HUD in place.
            isHudShifted = true;
            UIManager.instance.levelText.transform.position = UIManager.instance.levelText.transform.position + new Vector3(1.5f, 0f, 0f);
            UIManager.instance.lifePanel.transform.position = UIManager.instance.lifePanel.transform.position + new Vector3(0.5f, 0f, 0f);
            UIManager.instance.starPanel.transform.position = UIManager.instance.starPanel.transform.position + new Vector3(1f, 0f, 0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDead)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The press position is converted to world space so the drag below works in world
                // units.
                startPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                startPos = Camera.main.ScreenToWorldPoint(startPos);
            }

            if (Input.GetMouseButton(0))
            {
                if (isTouch)
                {
                    currentPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    currentPos = Camera.main.ScreenToWorldPoint(currentPos);
                    // startPos moves to currentPos every frame, so velocity follows only the last
                    // frame's movement: a 0.05 unit move with sensitive 1 gives a speed of 4 units
                    // per second.
                    currentDistance = currentPos - startPos;
                    startPos = currentPos;
                    playerRigid.velocity = currentDistance * 80 * sensitive;
                }
                else
                {
                    playerRigid.velocity = Vector3.zero;
                }

            }

            if (Input.GetMouseButtonUp(0))
            {
                isTouch = true;
                // Releasing stops the player at once, so it never coasts after the drag ends.
                playerRigid.velocity = Vector3.zero;
            }
        }
    }

    public void CheckPoint(Vector3 checkpoint)
    {
        currentCheckPoint = checkpoint;
    }

    public void Die()
    {
        AudioController.Instance.PlayerDie();
        // The particle is moved to the player before the player is hidden, so the effect plays
        // where the player died.
        playerDie.transform.position = player.transform.position;
        playerDie.Play();
        player.SetActive(false);
        isTouch = false;
        // Calls CallDie by name after one second.
        Invoke("CallDie", 1);
    }

    /// <summary>
    /// Restores the player at the saved checkpoint; a life is taken only if the level has not been
    /// won in the meantime.
    /// </summary>
    void CallDie()
    {
        isTouch = true;
        player.SetActive(true);
        player.transform.position = currentCheckPoint;
        if (!isDead)
        {
            UIManager.instance.SubLife(1);
            UIManager.instance.isSubLife = false;
        }
    }

    public void Win()
    {
        // Win does nothing while any counted coin remains.
        if (UIManager.instance.coinInLevel == 0)
        {
            if (currentLevel < 30)
            {
                AudioController.Instance.WinGame();
                // Stores 1 under Level plus the current number, the key LevelManager reads to
                // enable that level's button.
                PlayerPrefs.SetInt("Level" + currentLevel, 1);
                completeParticle.Play();
                // isDead stops drag input during the 5.5 second delay before CallWin.
                isDead = true;
                player.transform.position = currentCheckPoint;
                playerRigid.velocity = Vector3.zero;
                Invoke("CallWin", 5.5f);
            }
            else if (currentLevel == 30)
            {
                AudioController.Instance.WinGame();
                completeParticle.Play();
                completeParticle.loop = true;
                isDead = true;
                player.transform.position = currentCheckPoint;
                playerRigid.velocity = Vector3.zero;
                Invoke("CallWin", 5.5f);
            }
        }
    }

    void CallWin()
    {
        UIManager.instance.WinGameData();
    }

    void CheckShowAds()
    {
        // The counter persists across scenes, and every second call resets it and shows an
        // interstitial. For example, a stored 1 becomes 2, then resets to 0 as the ad shows.
        turnShowAds = PlayerPrefs.GetInt("TurnShowAds", 0);
        turnShowAds++;
        if (turnShowAds == 2)
        {
            turnShowAds = 0;
            AdsManager.Instance.ShowInterstitial();
        }
        PlayerPrefs.SetInt("TurnShowAds", turnShowAds);
    }

    public void Replay()
    {
        CheckShowAds();
        AudioController.Instance.ButtonClick();
        AudioController.Instance.ResumeMusic();
        UIManager.instance.Deaths = 0;
        // With no lives left, the scene is kept and UIManager's more-life panel is shown instead.
        if (PlayerPrefs.GetInt("Life") > 0)
        {
            SceneManager.LoadScene("Game");

        }
        else
        {
            UIManager.instance.ShowMoreLife();
        }
        
    }

    public void NextLevel()
    {
        CheckShowAds();
        AudioController.Instance.ButtonClick();
        AudioController.Instance.ResumeMusic();
        UIManager.instance.buttonWinGame.SetActive(false);
        isDead = false;
        // The next number is stored before LoadLevel runs, because LoadLevel reads it back from
        // PlayerPrefs.
        currentLevel++;
        UIManager.instance.winMenu.SetActive(false);
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        LoadLevel();
    }

    public void HomeClick()
    {
        CheckShowAds();
        AudioController.Instance.ButtonClick();
        AudioController.Instance.ResumeMusic();
        SceneManager.LoadScene("Home");
    }
   
}
