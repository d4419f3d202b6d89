using UnityEngine;

public class NadoScr : MonoBehaviour {

	public float shootpower = 200;
	public Transform player;
	public Transform[] targets;
	public int t_index;
	public Transform shark;
	private Transform current;
	public float movespeed = 3;
	public LayerMask mask_linecast;
	
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// About a 1% chance per frame to launch a shark while the line from 2 units above the
		// tornado to the player is clear and time is not stopped.
		if (!Physics.Linecast(transform.position + Vector3.up*2, player.position, mask_linecast) &&
		    Random.value > 0.99 && Time.timeScale > 0)
		{
			current = Instantiate(shark, transform.position , Quaternion.identity);
			current.GetComponent<Rigidbody>().isKinematic = false;
			SharkScript scr = current.GetComponent<SharkScript>();
			scr.enabled = true;
			current.LookAt(player.position);
			// Dividing by timeScale keeps launches strong in slow motion: at 0.5, force 200
			// becomes 400.
			current.GetComponent<Rigidbody>().AddForce(current.TransformDirection(Vector3.forward)*shootpower/Time.timeScale);
		}

		transform.position += (targets[t_index].position - transform.position).normalized*movespeed*Time.deltaTime;
		// Within 5 units the next waypoint is taken, wrapping from the last back to 0.
		if (Vector3.Distance(transform.position, targets[t_index].position)<5)
		{
			if (t_index == targets.Length-1)
			{
				t_index = 0;
			}
			else 
			{
				t_index ++;
			}
		}
		
	}

}
