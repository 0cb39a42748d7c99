using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one character entry's name, coin text and lock images.
/// </summary>
public class CharacterInf : MonoBehaviour
{
    public Text nameText;
    public Image charLock;
    public Image charUnlock;
    public Text coinText;
}
