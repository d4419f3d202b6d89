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
			Transform boom=Instantiate(BOOM,transform.position,Quaternion.identity) as Transform;
			Transform tex=Instantiate(text2);
			tex.SetParent(GameObject.FindGameObjectWithTag("Canvass").transform, false);
			
			Destroy(gameObject);
		}
	}
}
