/*
 * Holds one level button's label, star images, lock image and unlock value.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Text levelText;
    public Image star1;
    public Image star2;
    public Image star3;
    public Image lockImage;
    public int unlock;
}
