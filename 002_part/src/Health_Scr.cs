using UnityEngine;

public class Health_Scr : MonoBehaviour {
	public float health = 100.0f;
	public float regenspeed = 5.0f;
	public AudioClip hitsound;
	public Texture2D h1;
	public Texture2D h2;
	public Texture2D h3;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Regenerates 5 per second below 100; the last step can end slightly above 100.
		if (health < 100) 
		{
			health += regenspeed*Time.deltaTime;
		}
		if (health < 0)
		{
			// Dropping below zero restarts the current scene.
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	void OnGUI()
	{
		// Overlays: below 30 uses h3, 30 to 59 h2, 60 to 89 h1, none at 90 and above.
		if (health < 30) 
		{
			GUI.DrawTexture(new Rect(0,0, Screen.width,Screen.height), h3);
		}
		else if (health < 60) 
		{
			GUI.DrawTexture(new Rect(0,0, Screen.width,Screen.height), h2);
		}
		else if (health < 90) 
		{
			GUI.DrawTexture(new Rect(0,0, Screen.width,Screen.height), h1);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Health")
		{
			// A pickup is left in place while health is 100 or more.
			if (health < 100)
			{
				Destroy(other.gameObject);
				health = 100;
			}
		}
	}
}
