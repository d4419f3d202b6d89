/*
 * Lets the player hold and throw a tank. F throws the held tank as a new physics copy along
 * parent's forward, and while the hands are empty F picks up a Tank-tagged object within 2 units
 * ahead.
 */
using UnityEngine;

public class Tank_Scr : MonoBehaviour {

	public Transform tank_rigid;
	public float throw_force=200;
	public bool has_tank;
	public Transform point1;
	public Transform point2;
	public Transform pointmake;
	public Transform parent;
	
	RaycastHit hit;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	if(has_tank)
		{
			// With a factor of 10 * deltaTime, at 60 fps the held model covers about a sixth of
			// the remaining gap each frame.
			transform.position=Vector3.Lerp(transform.position,point1.position,10*Time.deltaTime);
			if(Input.GetKeyDown(KeyCode.F))
			{
				Transform cloneTank=Instantiate(tank_rigid,pointmake.position,transform.rotation);
				cloneTank.GetComponent<Rigidbody>().velocity=parent.TransformDirection(Vector3.forward)*throw_force;
				GetComponent<Renderer>().enabled=false;
				has_tank=false;
				return;//the same press must not pick the thrown tank up again
			}
		}
		else
		{
			transform.position=Vector3.Lerp(transform.position,point2.position,10*Time.deltaTime);
		}
		
		if(has_tank==false&&Physics.Raycast(parent.position,parent.TransformDirection(Vector3.forward),out hit,2))
		{
		if(Input.GetKeyDown(KeyCode.F)&&hit.transform.tag=="Tank")
		{
			Destroy(hit.transform.gameObject);
			has_tank=true;
			GetComponent<Renderer>().enabled=true;
		}
		
		}
	}
}
