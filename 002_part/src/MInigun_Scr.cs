/*
 * A turret gun aimed along par that adds the elapsed time to fireplace each frame. While the
 * player is within 20 degrees of par's forward and no mask_linecast layer blocks the way, it fires
 * one raycast shot every firetime seconds. A hit spawns sparks and then damages the player's
 * Health_Scr, frees a Movable rigidbody or shatters Glass. The player reference is found in Start
 * and found again if it goes stale.
 */
using UnityEngine;

public class MInigun_Scr : MonoBehaviour {

	public Transform player;
	
	public float firetime = 0.1f;
	public float fire_odds = 0.75f;
	private Health_Scr scr;
	public float inaccuracy = 0.04f;
	public int damage = 10;
	private RaycastHit hit;
	private Vector3 hitpoint;

	private Vector3 dir;
	
	public float fireplace;
	
	public Transform sphere;
	public Transform tracer;
	public Transform sparks;
	public Transform glass_particle;
	public Transform muzzleflash;
	public Transform par;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		scr = player.GetComponent<Health_Scr> ();
	}
	private bool LineOfSight()
	{
		RaycastHit hit;

		// True only if the angle between par.forward and the direction to the player is at most 20
		// degrees and no collider on mask_linecast lies between the gun and the player.
		if (Vector3.Angle(player.position-transform.position, par.forward) <= 20 && 
		    !Physics.Linecast(transform.position, player.position, out hit, mask_linecast))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	public LayerMask mask_linecast;
	// Update is called once per frame
	void Update () {
	
		fireplace += Time.deltaTime;
		try
		{
			if (LineOfSight())
			{
				if (fireplace > firetime)
				{
					fireplace = 0;
					hitpoint = new Vector3(0,0,0);
					
					dir = sphere.TransformDirection(Vector3.forward);
					// Each axis gets its own offset of up to inaccuracy, for example 0.04 on a
					// unit forward vector, and the result is not renormalized.
					dir.x += Random.Range(-inaccuracy, inaccuracy);
					dir.y += Random.Range(-inaccuracy, inaccuracy);
					dir.z += Random.Range(-inaccuracy, inaccuracy);
					
					if (tracer!=null)
					{
						Transform cloneTracer = Instantiate(tracer, sphere.position, par.rotation);
						cloneTracer.GetComponent<Rigidbody>().AddForce(dir*900);
					}
					
					if (Physics.Raycast(sphere.position,dir,out hit,100))
					{
						hitpoint = hit.point;
						
						Instantiate(sparks, hit.point, Quaternion.identity);
						
						if (hit.transform.tag == "Player")
						{
							scr.health -= damage;
							Camera.main.fieldOfView = 80;
						}

						if (hit.transform.tag == "Movable")
						{
							if (hit.rigidbody != null)
							{
								// Turning off isKinematic hands the object over to physics, so
								// forces can move it.
								hit.rigidbody.isKinematic = false;
							}
						}
						if (hit.transform.tag == "Glass")
						{
							Destroy(hit.transform.gameObject);
							Instantiate(glass_particle, hit.point, Quaternion.identity);
						}

					}
					
					if (muzzleflash!=null)
					{
						Transform cloneFlash = Instantiate(muzzleflash,sphere.position,par.rotation);
						cloneFlash.parent = transform;
					}
				}
			}
		}
		catch (System.Exception e) when (e is UnassignedReferenceException || e is MissingReferenceException)
		{

			
			// Reacquires the player and its health when the stored reference has become unassigned
			// or destroyed.
			player = GameObject.FindGameObjectWithTag ("Player").transform;
			scr = player.GetComponent<Health_Scr> ();
		}
	}
}
