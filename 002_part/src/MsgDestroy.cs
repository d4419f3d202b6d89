using UnityEngine;

public class MsgDestroy : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Holding the right mouse button resumes normal time and removes this message.
		if (Input.GetMouseButton (1)) 
		{
			Time.timeScale = 1;
			Destroy(gameObject);
			
		}
	}
}
