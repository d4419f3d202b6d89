using UnityEngine;

public class MenuScr : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void NewGame()
	{
		// Clears every saved key, including "curlevel", before the first level.
		PlayerPrefs.DeleteAll ();
		Application.LoadLevel ("Scene9");
	}

	public void LoadGame()
	{
		// Loads by build index; with no saved "curlevel" this is index 0.
		Application.LoadLevel (PlayerPrefs.GetInt ("curlevel"));
		
	}
}
