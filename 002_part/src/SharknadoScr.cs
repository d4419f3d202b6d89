/*
 * Shows health on the SHealth-tagged text each frame, and at zero or below announces the kill,
 * spawns effects and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharknadoScr : MonoBehaviour {

	public int health;
	public  Text tex;
	public Transform text2;
	public Transform BOOM;
	void Start () {
		tex=GameObject.FindGameObjectWithTag("SHealth").GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
	
		tex.text = "'NADO HEALTH: "+System.Convert.ToString(health);
		if(health<=0)
		{
			GameObject.FindGameObjectWithTag("AlertTex").GetComponent<Text>().text="SHARKNADO DESTROYED!";
			Instantiate(BOOM,transform.position,Quaternion.identity);
			Transform cloneText=Instantiate(text2);
			// Passing false keeps the prefab's own layout values under the canvas.
			cloneText.SetParent(GameObject.FindGameObjectWithTag("Canvass").transform, false);
			
			Destroy(gameObject);
		}
	}
}
