using UnityEngine;

public class CoinPickUp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject.CompareTag("Player")){
            AudioController.Instance.CoinPickup();
            UIManager.instance.AddCoin();
            // Deactivating the coin stops further trigger events from it, so each coin counts
            // once.
            gameObject.SetActive(false);
        }
    }
}
