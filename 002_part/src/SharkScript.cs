/*
 * Drives an enemy that waits on the ground, turns toward the player and leaps at it through its
 * Rigidbody, biting the player's Health_Scr and breaking Glass in its path. While it is grounded,
 * idle and not staggered, the body is frozen as kinematic and a clear linecast to the player lets
 * it turn and launch. Any collision clears jumping, which restarts that cycle. A cooldown limits
 * bites, and TakeDamage handles knockback, effects and death.
 */
using UnityEngine;

public class SharkScript : MonoBehaviour {
	
	/// <summary>
	/// Bite cooldown: cleared when a bite lands, and set again once can_hit_place, counted in
	/// seconds, exceeds can_hit_timer.
	/// </summary>
	bool can_hit=true;
	float can_hit_place;
	float can_hit_timer=1;
	public int turnspeed=5;
	public float jumpPower=600;
	public bool is_boss;
	public float raylen=1;
	public float hit_timer=120;
	public int health=100;
	bool alreadydead;
	public Transform chunks;
	public Transform glass_particle;
	
	public bool cansee;
	public LayerMask mask_linecast;
	public LayerMask mask_ground;
	public LayerMask all;
	public Transform player;
	
	public 	RaycastHit hit;
	public bool jumping;

	public bool is_hit;
	public float hit_place;
	
	public Vector3 vect;
	
	public Transform spurt;
	public Transform splat;
	
	Health_Scr scr;
	
	void Start () {
		player=GameObject.FindGameObjectWithTag("Player").transform;
		scr=player.GetComponent<Health_Scr>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// If the player reference is lost, the catch below finds the player again by tag; other
		// exception types propagate.
		try{

		if (jumping) {
				
				Vector3 direction = this.player.position - this.transform.position;
				// Determine the rotation.
				Quaternion rotation = Quaternion.LookRotation(direction);
			
				// Smoothly rotate towards the target point.
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, this.turnspeed * Time.deltaTime);
			}
		
		if(jumping==false && Vector3.Distance(transform.position, player.position)<2)
		{
			jumping=true;
			GetComponent<Rigidbody>().isKinematic=false;
			GetComponent<Rigidbody>().velocity=transform.TransformDirection(new Vector3(0,0.25f,-3))*0.1f*jumpPower;
		}
		
		if(!can_hit)
		{
			can_hit_place+=Time.deltaTime;
			if(can_hit_place>can_hit_timer)
			{
				can_hit=true;
				can_hit_place=0;
			}
		}
		// The force grows with distance because the offset is not normalized: 3 units away with
		// jumpPower 600 gives a force of 1800.
		if(cansee)
		{
			if(GetComponent<Rigidbody>().velocity.magnitude==0)
			{
				GetComponent<Rigidbody>().AddForce((player.position-transform.position)*jumpPower);
			}
		}
		
		// A bite costs the player 25 health at most once per cooldown; Glass hit by the same
		// 2-unit ray is broken.
		if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit,2,all))
		{
			if(hit.transform.tag=="Player")
			{
				if(can_hit)
			{
				scr.health-=25;
				player.transform.GetComponent<AudioSource>().clip=scr.hitsound;
		player.transform.GetComponent<AudioSource>().Play();
		Camera.main.fieldOfView=100;
			can_hit=false;
		print("called hit");
			}
			}
			
			if(hit.transform.tag=="Glass")
			{
				Destroy(hit.transform.gameObject);
				Instantiate(glass_particle,hit.point,Quaternion.identity);
			}
		}
		
		
		
		if(Physics.Raycast (transform.position, Vector3.down, raylen, mask_ground)&&jumping==false&&is_hit==false)
		{
			
			if(jumping==false)
			{
			GetComponent<Rigidbody>().isKinematic=true;}
			if(Physics.Linecast (transform.position+Vector3.up*2+transform.TransformDirection(Vector3.forward*1.6f), player.position+new Vector3(0,1,0), mask_linecast)==false)
			{
				cansee=true;
				
				Vector3 direction = this.player.position - this.transform.position;
				// Determine the rotation.
				Quaternion rotation = Quaternion.LookRotation(direction);
			
				// Smoothly rotate towards the target point.
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, this.turnspeed * Time.deltaTime);
				
				if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit,50,all))
				{
					// Random.value above 0.1 gives a 90% chance each frame while aimed at the
					// player; with jumpPower 600 the launch speed is 450.
					if(hit.transform.tag=="Player"&&Random.value>0.1f&&jumping==false)
					{
						jumping=true;
						GetComponent<Rigidbody>().isKinematic=false;
						GetComponent<Rigidbody>().velocity=transform.TransformDirection(vect.normalized)*0.75f*jumpPower;
					}
				}
			}
			else
			{
				cansee=false;
			}
		}
		else
		{
			// Airborne or staggered, so physics runs; a body nearly at rest with a clear view gets
			// a small upward hop, which marks it as jumping until its next collision.
			GetComponent<Rigidbody>().isKinematic=false;
			if(!Physics.Linecast (transform.position+Vector3.up*2, player.position, mask_linecast))
			{
	 					if(GetComponent<Rigidbody>().velocity.magnitude<0.1f&&!jumping)
	 					{
		 					 					GetComponent<Rigidbody>().velocity=new Vector3(0,2,0);
		 					 					jumping=true;
		 					 				}
			}
		}
		
		if(is_hit)
		{
			hit_place+=Time.deltaTime;
		}
		if(hit_place>hit_timer)
		{
			is_hit=false;
			hit_place=0;
		}
		 }
 		catch (System.Exception e) when (e is UnassignedReferenceException || e is MissingReferenceException){
 			player=GameObject.FindGameObjectWithTag("Player").transform;
			scr=player.GetComponent<Health_Scr>();
 		}
	}
	
	/// <summary>
	/// Any contact ends a jump, which lets the grounded branch freeze the body and launch it again.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
	jumping=false;
	}
	
	/// <summary>
	/// Knockback applies only while the player is out of sight; bonussetback starts the stagger
	/// clock part-way, so with hit_timer 120 and 100 passed in, 20 seconds of stagger remain.
	/// </summary>
	public void TakeDamage(int amount,float bonussetback=0)
 	{
 		if(!cansee)
 		   {
                GetComponent<Rigidbody>().AddForce(transform.TransformDirection(vect)*20*GetComponent<Rigidbody>().mass);
            }
            hit_place=bonussetback;
 		Instantiate (spurt,transform.position,Quaternion.identity);
 		health-=amount;
 		// alreadydead stops a second call in the same frame from spawning effects again, because
 		// Destroy is deferred to the end of the frame.
 		if(health<=0&&!alreadydead)
 		{
 			Instantiate (splat,transform.position,Quaternion.identity);
 			Instantiate (chunks,transform.position,transform.rotation);
        	Destroy(gameObject);
        	alreadydead=true;
       	}
 	}
}
