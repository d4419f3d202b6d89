using UnityEngine;

/// <summary>
/// Both callbacks are empty; Health_Scr consumes "Health" pickups by tag.
/// </summary>
public class HPPackscr : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
