/*
 * Opens a door once the player comes within dist of its start point. The target then stays at the
 * offset position, and each frame the door covers 10% of the remaining gap.
 */
using UnityEngine;

public class doorscr : MonoBehaviour {

	GameObject player;
	public float dist=2;
	public float targetdist;
	public float targetdistx;
	
	Vector3 pos1;
	Vector3 pos2;
	Vector3 target;
	void Start () {
		
		 pos1=transform.position;
		 pos2=transform.position+new Vector3(targetdistx,0,targetdist);
		player=GameObject.FindGameObjectWithTag("Player");
		target=pos1;
	}
	
	// Update is called once per frame
	void Update () {
		if(Vector3.Distance(pos1,player.transform.position)<dist)
		{
			target=pos2;
		}
		transform.position=Vector3.Lerp(transform.position,target,0.1f);
	}
}
