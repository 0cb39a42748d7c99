using UnityEngine;

/// <summary>
/// Runs in edit mode so objects snap while being dragged in the Scene view.
/// </summary>
[ExecuteInEditMode]
public class EditorGrid : MonoBehaviour
{
    float x;
    float y;
    float z;
    public float cell_size = 1;
    // Start is called before the first frame update
    void Start()
    {
        x = 0;
        y = 0;
        z = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Snaps to the nearest cell_size multiple. For example, 2.7 with cell size 0.5 becomes
        // 2.5.
        x = Mathf.Round(transform.position.x/cell_size) * cell_size;
        y = Mathf.Round(transform.position.y/cell_size) * cell_size;
        z = transform.position.z;

        transform.position = new Vector3(x, y, z);
    }
}
