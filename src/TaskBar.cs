/*
 * Toggles a menu bar by animating its background image's fill amount in steps of 0.05, then flips
 * a triangle indicator 180 degrees when each animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TaskBar : MonoBehaviour {
    // State for open and close
    bool isBarOpen = false;
    /// <summary>
    /// True while an animation runs; MenuBarClick ignores clicks during that time, so opening and
    /// closing never overlap.
    /// </summary>
    bool isBarOpening = false;
    // Bar graphic
    public Image bgBarMenu;

    public Image triangleImg;
    // Use this for initialization
    void Start () {
    }

    public void MenuBarClick() {
        AudioController.Instance.ButtonClick();
        if(!isBarOpening) {
            isBarOpening = true;
            if (!isBarOpen) {
                StartCoroutine(OpenBar());
            } else {
                StartCoroutine(CloseBar());
            }
        }
    }

    IEnumerator OpenBar() {
        float fillOut = bgBarMenu.fillAmount;
        // Opening empties the fill, taking about 20 steps of 0.01 seconds from a full bar; closing
        // refills it the same way.
        while (fillOut > 0) {
            fillOut -= 0.05f;
            bgBarMenu.fillAmount = fillOut;
            yield return new WaitForSeconds (0.01f);
        }
        triangleImg.transform.Rotate (new Vector3 (0, 0, 180));
        isBarOpening = false;
        isBarOpen = true;
    }

    IEnumerator CloseBar() {
        float fillOut = bgBarMenu.fillAmount;
        while (fillOut < 1) {
            fillOut += 0.05f;
            bgBarMenu.fillAmount = fillOut;
            yield return new WaitForSeconds (0.01f);
        }
        triangleImg.transform.Rotate (new Vector3 (0, 0, 180));
        isBarOpening = false;
        isBarOpen = false;
    }
}
