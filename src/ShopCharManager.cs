/*
 * Drives the character shop page. Each card gets its lock and unlock images, and ownership is read
 * from PlayerPrefs using the character's name as the key. The buy or choose button shown depends
 * on the page the ScrollSnapRect is on. That page index is also the index into charList and
 * charInfList, so both lists must share the same order. Buying deducts coins through
 * HomeController, and a shortfall opens a dialog that pulses in size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopCharManager : MonoBehaviour {

    /// <summary>
    /// A shop entry set in the Inspector: nameText is also the PlayerPrefs key that marks the
    /// character as owned, and coin is its price.
    /// </summary>
    [System.Serializable]
    public class Character {
        public int id;
        public string nameText;
        public int coin;
        public int unlock;
    }

    public List<Character> charList;

    /// <summary>
    /// Card objects carrying a CharacterInf, matched to charList by index; Fillist reads one card
    /// per character, so there must be at least charList.Count of them.
    /// </summary>
    public GameObject[] charInfList;

    public Sprite[] listCharLock;
    public Sprite[] listCharUnLock;

    public Button buttonBuy;
    public Button buttonChoose;

    // For object not affordable
    public GameObject notCoinMenu;
    // Use this for initialization
    void Start () {
        // Sprites are matched by index, so both sprite arrays need at least as many entries as
        // charInfList.
        for (int i = 0; i < charInfList.Length; ++i) {
            charInfList[i].GetComponent<CharacterInf> ().charLock.sprite = listCharLock [i];
            charInfList[i].GetComponent<CharacterInf> ().charUnlock.sprite = listCharUnLock [i];
        }
        Fillist();
        // Sets the buttons for whichever page the scroll view starts on.
        SetStateBuy(FindObjectOfType<ScrollSnapRect>()._currentPage);
    }

	void Fillist() {
        for (int i = 0; i < charList.Count; ++i) {
            CharacterInf cInf = charInfList [i].GetComponent<CharacterInf>();
            cInf.nameText.text = charList [i].nameText;
            cInf.coinText.text = "" + charList [i].coin;
            // A missing key reads as 0, so characters never bought show their locked image.
            if (PlayerPrefs.GetInt (cInf.nameText.text) == 1) {
                cInf.charLock.gameObject.SetActive (false);
                cInf.charUnlock.gameObject.SetActive (true);
            } else {
                cInf.charLock.gameObject.SetActive (true);
                cInf.charUnlock.gameObject.SetActive (false);
            }
        }
    }

    public void BuyClick() {
        int currentCoin = PlayerPrefs.GetInt ("Coin");
        int currentChar = FindObjectOfType<ScrollSnapRect>()._currentPage;

        // An exact balance is enough: with 300 coins and a price of 300 the purchase goes through
        // and DoneAddCoin receives -300.
        if (currentCoin >= charList [currentChar].coin) {
            // A new purchase is also selected as the current player straight away.
            PlayerPrefs.SetInt ("CurrentPlayer", currentChar);
            PlayerPrefs.SetInt (charList [currentChar].nameText, 1);
            buttonBuy.gameObject.SetActive (false);
            buttonChoose.gameObject.SetActive (true);
            FindObjectOfType<HomeController>().DoneAddCoin(-charList [currentChar].coin);
            charInfList [currentChar].GetComponent<CharacterInf> ().charLock.gameObject.SetActive (false);
            charInfList [currentChar].GetComponent<CharacterInf> ().charUnlock.gameObject.SetActive (true);
        } else {
            notCoinMenu.SetActive(true);
            StartCoroutine(ScaleObject(notCoinMenu));
        }
    }

    // Set buy or choose for private char
    public void SetStateBuy(int i) {
        // Called with a scroll page index, which is used as an index into charList.
        if(PlayerPrefs.GetInt (charList [i].nameText) == 1) {
            buttonBuy.gameObject.SetActive (false);
            buttonChoose.gameObject.SetActive (true);
        } else {
            buttonBuy.gameObject.SetActive (true);
            buttonChoose.gameObject.SetActive (false);
        }
    }

    public void ChooseClick() {
        int currentChar = FindObjectOfType<ScrollSnapRect>()._currentPage;
        // Stores the page index as the selected character, then closes the shop.
        PlayerPrefs.SetInt ("CurrentPlayer", currentChar);
        FindObjectOfType<HomeController>().HideShopChar();
    }

    public void CancelBuyCoin() {
        notCoinMenu.SetActive (false);
    }

    public void OkeBuyCoin() {
        notCoinMenu.SetActive(false);
        FindObjectOfType<HomeController> ().ShowShopCoin ();
    }

    /// <summary>
    /// Grows the object by 0.02 per axis five times, then shrinks it by the same amount five times,
    /// waiting 0.01 seconds before each step; a scale of 1 goes up to 1.1 and back to 1.
    /// </summary>
    private IEnumerator ScaleObject(GameObject obj) {
        Vector3 originScale = obj.transform.localScale;
        for (int i = 0; i < 5; ++i) {
            yield return new WaitForSeconds (0.01f);
            obj.transform.localScale = originScale + new Vector3 (0.02f,0.02f,0.02f);
            originScale = obj.transform.localScale;
        }
        for (int i = 0; i < 5; ++i) {
            yield return new WaitForSeconds (0.01f);
            obj.transform.localScale = originScale + new Vector3 (-0.02f,-0.02f,-0.02f);
            originScale = obj.transform.localScale;
        }
    }
}
