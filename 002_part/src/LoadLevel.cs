/*
 * A checkpoint trigger that, when the player enters, saves through SaveCont, loads nextlevel,
 * shows a checkpoint alert and removes itself.
 */
using UnityEngine;
using UnityEngine.UI;//Import the UI namespace.

public class LoadLevel : MonoBehaviour {

	public Transform tex;

	public string nextlevel = "Scene10";
	void Start()
	{
		
	}
	void Update()
	{
		
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") 
		{
			// Disabled first so that a second contact cannot save and load again.
			GetComponent<Collider>().enabled = false;
			GameObject.FindGameObjectWithTag("SaveCont").GetComponent<SaveScr>().SaveGame();
			print ("loaded");
			DontDestroyOnLoad (transform.gameObject);
			Application.LoadLevel (nextlevel);
			GameObject.FindGameObjectWithTag("AlertTex").GetComponent<Text>().text = "CHECKPOINT!";
			Destroy(gameObject);

		}
	}
}
