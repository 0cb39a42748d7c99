/*
 * Builds the level select screen. Start creates 30 level entries and forces level 1 open, then
 * Fillist binds each button in buttonLevelList to the entry at the same index. A button is enabled
 * when PlayerPrefs holds 1 under Level plus its number, and it shows up to three stars from
 * StarLevel plus its number. Clicking stores CurrentLevel and loads the Game scene through
 * LoadingScreen, or shows the no-life popup when Life is 0 or less.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    [System.Serializable]
    public class Level
    {
        public string levelText;
        public int unlock;
        public bool isInteractable;
    }
    public List<Level> levelList;
    public GameObject[] buttonLevelList;
	// Use this for initialization
	void Start ()
    {
        levelList = new List<Level>();
        for (int i = 1; i<=30; i++)
        {
            Level level = new Level();
            level.levelText = "" + i;
            level.unlock = 0;
            level.isInteractable = false;
            levelList.Add(level);
        }
        // Level 1 is written as unlocked on every start, so it is always playable.
        PlayerPrefs.SetInt("Level1", 1);
        levelList[0].isInteractable = true;
        levelList[0].unlock = 1;
        Fillist();
    }

    public void Fillist()
    {
        // buttonLevelList must have no more entries than the 30 in levelList.
        for (int i = 0; i < buttonLevelList.Length; i++)
        {
            LevelButton levelButton = buttonLevelList[i].GetComponent<LevelButton>();
            levelButton.levelText.text = levelList[i].levelText;
            if (PlayerPrefs.GetInt("Level"+ levelList[i].levelText) == 1)
            {
                levelButton.GetComponent<Button>().interactable = true;
                levelButton.lockImage.gameObject.SetActive(false);
                int starCount = PlayerPrefs.GetInt("StarLevel" + levelList[i].levelText);
                // Stars fill in order: a count of 2 shows star1 and star2 and hides star3.
                if (starCount >= 3)
                {
                    levelButton.star3.gameObject.SetActive(true);
                }
                else
                {
                    levelButton.star3.gameObject.SetActive(false);
                }
                if (starCount >= 2)
                {
                    levelButton.star2.gameObject.SetActive(true);
                }
                else
                {
                    levelButton.star2.gameObject.SetActive(false);
                }
                if (starCount >= 1)
                {
                    levelButton.star1.gameObject.SetActive(true);
                }
                else
                {
                    levelButton.star1.gameObject.SetActive(false);
                }
            }
            else
            {
                levelButton.lockImage.gameObject.SetActive(true);
                levelButton.GetComponent<Button>().interactable = false;
            }
            // The lambda reads the label text at click time, and each Fillist call adds another
            // listener.
            buttonLevelList[i].GetComponent<Button>().onClick.AddListener(()=>LevelClick(levelButton.levelText.text));
        }
    }

    private void LevelClick(string levelText)
    {
        AudioController.Instance.ButtonClick();
        if (PlayerPrefs.GetInt("Life")>0)
        {
            FindObjectOfType<HomeController>().LoadData();
            // Parsed back from the button label, which holds the level number as text.
            int level = int.Parse(levelText);
            // GameController reads this key in LoadLevel.
            PlayerPrefs.SetInt("CurrentLevel", level);
            FindObjectOfType<LoadingScreen>().LoadLevel("Game");
        }
        else
        {
            FindObjectOfType<HomeController>().ShowNoLife();
        }
        
    }
}
