/*
 * Forwards coin and life purchase buttons to the scene's Purchaser, which is looked up again on
 * every click; each life purchase passes an argument of 1, while the coin purchases pass none.
 */
using UnityEngine;

public class ShopCoinManager : MonoBehaviour {
    // Buy coins
    public void Buy300coins() {
        FindObjectOfType<Purchaser> ().Buy300Coins ();
    }

    public void Buy700coins() {
        FindObjectOfType<Purchaser> ().Buy700Coins ();
    }

    public void Buy2500coins() {
        FindObjectOfType<Purchaser> ().Buy2500Coins ();
    }

    // Buy lifes
    public void Buy500Lifes() {
        FindObjectOfType<Purchaser> ().Buy500Lifes (1);
    }

    public void Buy1000Lifes() {
        FindObjectOfType<Purchaser> ().Buy1000Lifes (1);
    }

    public void BuyInfinityLifes() {
        FindObjectOfType<Purchaser> ().BuyInfinityLife (1);
    }
}
