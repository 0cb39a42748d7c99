/*
 * Moves an enemy along a list of waypoints by lerping between pairs over a fixed duration. It
 * either ping-pongs through the list or loops back to the first point. Touching the player kills
 * it.
 */
using UnityEngine;

public class EnemyMoving : MonoBehaviour
{
    public Transform[] listPoint;
    Vector3 startPoint;
    Vector3 endPoint;
    Vector3 currentPoint;
    int indexPoint;
    float startTime;
    public float duration = 1.5f;
    public bool isMoving = true;
    int direction;
    public bool infinity;
    public bool isSpecial;
    // Start is called before the first frame update
    void Start()
    {
        // When isMoving is set, listPoint needs at least one entry; the first leg starts from the
        // spawn position, not from listPoint[0].
        if(isMoving){
            startPoint = transform.position;
            indexPoint = 0;
            endPoint = listPoint[indexPoint].position;
            startTime = Time.time;
        }
    }

    private void FixedUpdate() {
        if(isMoving){
            // Lerp clamps t at 1, so after duration seconds the position equals endPoint exactly,
            // which the equality test below needs.
            transform.position = Vector3.Lerp(startPoint, endPoint, (Time.time - startTime) / duration);
            if(transform.position == endPoint){
                if(!infinity){
                    // With points A, B and C, the indexes run 0, 1, 2, 1, 0, 1, and so on;
                    // direction turns to +1 at the first point and to -1 at the last.
                    if(indexPoint == 0){
                        direction = 1;
                    }
                    if(indexPoint == listPoint.Length -1){
                        direction = -1;
                    }
                    startTime = Time.time;
                    indexPoint = Mathf.Clamp(indexPoint + direction, 0, listPoint.Length - 1);
                    startPoint = endPoint;
                    endPoint = listPoint[indexPoint].position;
                }else{
                    // Loop mode wraps from the last point back to index 0.
                    if(indexPoint == listPoint.Length -1){
                        indexPoint = 0;
                    }else{
                        indexPoint++;
                    }
                    startTime = Time.time;
                    startPoint = endPoint;
                    endPoint = listPoint[indexPoint].position;
                }
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D other) {
        if(other.gameObject.CompareTag("Player")){
            GameController.instance.Die();
        }
    }
}
