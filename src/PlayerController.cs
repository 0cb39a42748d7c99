using UnityEngine;

/// <summary>
/// Empty component: no state and no per-frame work.
/// </summary>
public class PlayerController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
}
