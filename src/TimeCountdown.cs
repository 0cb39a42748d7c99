/*
 * Keeps a life count and a minutes/seconds refill timer in PlayerPrefs, and ticks the timer once
 * per second while life is zero. The first instance survives scene loads, and any later duplicate
 * destroys its own object. Init runs the time-away check once per instance, then UpdateLife starts
 * the countdown if no lives are left. Quitting or destroying stores the remaining time and the
 * current time as a string.
 */
using UnityEngine;
using System.Collections;
using System;

public class TimeCountdown : MonoBehaviour
{
    private static TimeCountdown instance;
    public float minute;
    public float second;
    public int maxLife;
    public int lifeStep;
    private string timeOut;
    private string timeIn;
    public bool isCountDown;

    [HideInInspector]
    public int life;
    public static TimeCountdown Instance { get { return instance; } }
    private bool isFirstLogin = false;

    void Awake()
    {
        life = PlayerPrefs.GetInt("Life", maxLife);

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void Init()
    {
        // The flag makes CalculateTime run only on the first Init call of this instance.
        if (!isFirstLogin)
        {
            isFirstLogin = true;
            CalculateTime();
        }

        UpdateLife();


    }
    public void UpdateLife()
    {
        life = PlayerPrefs.GetInt("Life", maxLife);
        // isCountDown stops a second coroutine chain from starting if UpdateLife is called while a
        // countdown is already running.
        if (!isCountDown && life == 0)
        {
            // Resumes the time left at the last quit, or the 3:00 that a game over saves.
            minute = PlayerPrefs.GetFloat("Minute", minute);
            second = PlayerPrefs.GetFloat("Second", second);
            StartCoroutine(CountDown());
        }
    }
    void CalculateTime()
    {
        timeOut = PlayerPrefs.GetString("TimeOut");
        DateTime timeOutValue;
        // A missing or unparsable TimeOut falls back to now, which makes timeAway zero, so no life
        // is added.
        if (!DateTime.TryParse(timeOut, out timeOutValue))
        {
            timeOutValue = DateTime.Now;
        }
        DateTime timeIn = DateTime.Now;
        TimeSpan timeAway = timeIn - timeOutValue;

        life = PlayerPrefs.GetInt("Life", maxLife);
        Debug.Log("Life: " + life);
        // Example: saved life 0, five minutes away and lifeStep 1 give life 1.
        if (timeAway.TotalMinutes >= 3 && life <= 0)
        {
            life += lifeStep;
        }
        Debug.Log("Life1: " + life);
        // Example: with maxLife 5, a life of 7 becomes 5, and the timer resets to 3:00.
        if (life >= maxLife)
        {
            life = maxLife;
            minute = 3;
            second = 0;
        }
        Debug.Log("Life2: " + life);
        PlayerPrefs.SetInt("Life", life);

        FindObjectOfType<HomeController>().SetTime(second, minute);



    }
    IEnumerator CountDown()
    {
        life = PlayerPrefs.GetInt("Life");


        // Each call ticks once, waits a second and starts a new call. The chain ends when the
        // stored life is no longer zero.
        if (life == 0)
        {
            isCountDown = true;
            FindObjectOfType<HomeController>().SetTime(second, minute);
            if (second > 0)
            {

                second--;
            }
            else if (minute > 0)
            {
                second = 59;
                minute--;
            }
            else
            {
                // At 0:00, lives refill and are saved, so the next call takes the else branch and
                // clears isCountDown.
                second = 0;
                minute = 3;
                life = maxLife;
                PlayerPrefs.SetInt("Life", life);
                FindObjectOfType<HomeController>().SetTime(second, minute);
            }
            yield return new WaitForSeconds(1f);
            StartCoroutine(CountDown());
        }
        else
        {
            isCountDown = false;
        }


    }
    void OnApplicationQuit()
    {

        PlayerPrefs.SetFloat("Minute", minute);
        PlayerPrefs.SetFloat("Second", second);
        timeOut = DateTime.Now.ToString();
        PlayerPrefs.SetString("TimeOut", timeOut);
    }

    void OnDestroy()
    {



        PlayerPrefs.SetFloat("Minute", minute);
        PlayerPrefs.SetFloat("Second", second);
        timeOut = DateTime.Now.ToString();
        PlayerPrefs.SetString("TimeOut", timeOut);
    }
}
