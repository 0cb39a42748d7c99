/*
 * Shows a loading panel whose dots cycle every half second, then loads a scene asynchronously
 * while filling the progress image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    AsyncOperation ao;
    public GameObject loadingScreen;
    public Text loadingText;
    public Image progressing;
    private string[] textList = new string[3] { "LOADING.", "LOADING..", "LOADING..." };
    private int index;
    private float time;
    // Use this for initialization
    void Start ()
    {
        loadingText.text = textList[index];
    }
	
	// Update is called once per frame
	void Update ()
    {
        time += Time.deltaTime;
        // Cycles LOADING. through LOADING..., wrapping to the first text after index 2.
        if (time > 0.5f)
        {
            time = 0;
            index++;
            if (index>2)
            {
                index = 0;
            }
            loadingText.text = textList[index];
        }
	}

    public void LoadLevel(string level)
    {
        loadingScreen.SetActive(true);
        StartCoroutine(LoadlevelProgress(level));
    }

    IEnumerator LoadlevelProgress(string level)
    {
        // Waits one second so the panel is visible before loading starts.
        yield return new WaitForSeconds(1f);
        ao = SceneManager.LoadSceneAsync(level);
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            progressing.fillAmount = ao.progress;
            // With activation held back, Unity stops progress at 0.9 once loading is done, so
            // reaching 0.9 is when the scene is allowed to switch.
            if (ao.progress == 0.9f)
            {
                ao.allowSceneActivation = true;
            }
            yield return null;
        }
        ao.allowSceneActivation = true;
    }
}
