/*
 * Rotates the object about z every frame in a mode chosen by flags. It can spin steadily at speed
 * times direction degrees per second, or swing back and forth, flipping every second. It can also
 * turn in 90-degree steps with one-second pauses, or turn 2 degrees per frame and reverse after
 * each full turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float speed;
    public float direction;
    public float directionSpecial;
    public bool isSpecialMode;
    float timeDirection;
    public bool isDelayMode;
    public bool isResever;
    float timeDelay = 1f;
    int directionReverse = 1;
    // Start is called before the first frame update
    void Start()
    {
        // A zero direction would freeze the steady spin, so it falls back to 1.
        if(direction == 0){
            direction = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!isDelayMode && !isResever){
            if(!isSpecialMode){
                transform.Rotate(new Vector3(0f, 0f, Time.deltaTime * speed * direction));
            }else{
                // timeDirection starts at 0, so the first flip comes on the second frame; after
                // that the swing flips each second at 30 degrees per second.
                if(timeDirection >= 0){
                    timeDirection -= Time.deltaTime;
                }else{
                    directionSpecial *= -1;
                    timeDirection = 1f;
                }
                transform.Rotate(0, 0, 30 * Time.deltaTime * directionSpecial);
            }
        }
        if(isDelayMode){
            if(timeDelay > 0){
                timeDelay -= Time.deltaTime;
            }else{
                // Rounding after each 2-degree step keeps z on even whole numbers, so it lands
                // exactly on 90, 180 and so on, where the one-second wait restarts.
                transform.eulerAngles += new Vector3(0, 0, 2);
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Round(transform.eulerAngles.z));
                if(transform.eulerAngles.z%90 == 0){
                    timeDelay = 1f;
                }
            }
        }
        if(isResever){
            // The first step takes z from 0 to 358. The turn reverses each time z comes back to 0,
            // which is once per full turn.
            transform.eulerAngles -= new Vector3(0, 0, 2 * directionReverse);
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Round(transform.eulerAngles.z));
            if(transform.eulerAngles.z % 360 == 0){
                directionReverse *= -1;
            }
        }
    }
    /// <summary>
    /// Turns 180 steps of 2 degrees, one full turn, waiting 0.01 seconds per step. It then pauses
    /// 0.1 seconds and starts a new copy with the direction reversed, repeating forever.
    /// </summary>
    IEnumerator ReverseMode(int directionT){
        for (int i = 0; i < 180; i++)
        {
            transform.eulerAngles -= new Vector3(0, 0, 2 * directionT);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.1f);
        directionT *= -1;
        StartCoroutine(ReverseMode(directionT));
    }
}
