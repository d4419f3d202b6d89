using UnityEngine;

public class MenuRett : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	    // Escape returns to MenuScene from any scene holding this component.
	    if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.LoadLevel("MenuScene");
		}
	}
}
