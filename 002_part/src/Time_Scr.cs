/*
 * Starts the game at 1.2x speed and scales the physics step with Time.timeScale. It eases the
 * camera's field of view with that scale and fades tex over the screen as time slows below 1.
 */
using UnityEngine;

public class Time_Scr : MonoBehaviour {
 

	public Texture2D tex;
	public Texture2D tex2;
	public float matrix_cost=250;
	public float tex_scale=0.2f;
	public float recover_speed=0.5f;
	public float regen_place=0;
	public float regen_time=1000;
	Transform cam;
	void Start () {
		Time.timeScale=1.2f;
		cam=GameObject.FindGameObjectWithTag("MainCamera").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// The target field of view is 60 + (1 - timeScale) * 20: 70 at timeScale 0.5, and 56 at
		// 1.2.
		cam.GetComponent<Camera>().fieldOfView=Mathf.Lerp(cam.GetComponent<Camera>().fieldOfView,60+(1-Time.timeScale)*20,16*Time.deltaTime);
		
		if(regen_place<regen_time&&Time.timeScale>=0.6)
		{
			regen_place+=100*Time.deltaTime;
		}
		
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
		

	}
	
	void OnGUI()
	 {
	 if(Time.timeScale<1)
					{
	  GUI.color = new Color(255, 255, 255, 1-Time.timeScale);
	 
	  GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex, ScaleMode.StretchToFill);
	  GUI.color = new Color(255,255,255,1);
	  }
	 GUI.color = new Color(255,255,255,1);
	 
	 }
}
