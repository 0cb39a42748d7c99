/*
 * When the player enters this trigger, its position is stored as the checkpoint; the object named
 * "Target" also ends the level with a win.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject.CompareTag("Player")){
            if(gameObject.name.Equals("Target")){
                GameController.instance.CheckPoint(transform.position);
                GameController.instance.Win();
            }else{
                GameController.instance.CheckPoint(transform.position);
            }
        }
    }
}
