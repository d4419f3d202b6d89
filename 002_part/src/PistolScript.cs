/*
 * Drives a first-person gun every frame. It shows ammo and reload text, picks an aim pose from
 * input (run, hip, sights, or a lock-on point mode that spends the shared regen_place meter on
 * Time_Scr), and fires raycast shots whose spread grows while the trigger is held. There are two
 * firing paths: auto mode, gated by the fire_place counter against firerate, and single-shot mode,
 * gated on the Animation component being idle. Hits react by tag. An empty magazine starts a
 * reload from totalammo, and recoil offsets movepos, which then springs back toward the chosen
 * pose.
 */
using UnityEngine;
using UnityEngine.UI;

public class PistolScript : MonoBehaviour {

public AudioSource audiosource;
public AudioClip shoot;
public AudioClip reload;
public bool activated;
public float bonusstun;
public int totalammo = 100;
/// <summary>
/// Mouse button index passed to GetMouseButton and GetMouseButtonDown for every fire check.
/// </summary>
public int fireint;
public Transform bloodgush;
public Transform glass_particle;
public Texture2D tex1;
public Texture2D tex2;
/// <summary>
/// Latches true when regen_place falls to 0 and clears at 250; while it is set, point mode is
/// refused.
/// </summary>
private bool recharging;
private GameObject time;
private Time_Scr t_scr;

public Transform anim_cont;
public GameObject closest_go;
public Vector3 fire_dir;
public LayerMask mask_linecast;
public Transform explosion;
public Transform muzzleflash;

private bool can_fire = false;
public bool auto_anim;

public bool thermals;

public string gunname = "AK47";
private Vector3 dir;

public bool can_reload = true;
public Transform tracer;
public Vector3 movepos;

/// <summary>
/// Extra spread added to each axis of every shot. It rises by sus_factor per auto shot until it
/// reaches 0.15, and drains by 0.1 per frame once the fire button is released.
/// </summary>
public float sus_cumulative;
public Transform shellPoint;
public Rigidbody shell;
public Transform smoke;

public float drainrate = 1f;

/// <summary>
/// Random jitter added to each axis of fire_dir while in point mode, so lock-on aim is not exact.
/// </summary>
public float p_acc = 1f;
public float move_acc;
private float inaccuracyfactor;

private bool pointbool = true;
public int knockback = 100;
public int bulletspershot = 1;
public LayerMask mask;
public Transform sparks;
public int range = 30;
public float recoil = 1f;
public float returnforce = 40f;
public float sus_factor = 0.01f;
public int ammo = 6;

public Transform sphere;
/// <summary>
/// Counts frames the muzzle light has been on; see the light check near the end of Update.
/// </summary>
private int lightplace = 0;

public string run_anim = "Sword_Hit";
public string fire_anim  = "Sword_Hit";
public string reload_anim = "Sword_Hit";

public float anim_speed = 4;

public Transform PointRun;
public Transform PointHip;
public Transform PointSights;
public Transform PointPoint;
private Transform target;

public float firerate = 15;
public float inaccuracy = 0.04f;
public int damage = 34;

public bool reloading;
/// <summary>
/// Magazine size used when refilling ammo from totalammo.
/// </summary>
public int full_ammo;
void Start()
{
    audiosource = GetComponent<AudioSource>();

    target = PointHip;
	time = GameObject.FindGameObjectWithTag ("Time");
	    t_scr = time.GetComponent<Time_Scr> ();
		HUD = GameObject.FindGameObjectWithTag("AmmoHUD").GetComponent<Text>();
	    ReloadHUD = GameObject.FindGameObjectWithTag("ReloadHUD").GetComponent<Text>();
    if(fire_anim != string.Empty)
     GetComponent<Animation>()[fire_anim].speed = anim_speed;
}

public  bool auto;
/// <summary>
/// Cooldown counter for auto fire. It climbs at 100 per second and is reset to 0 by each shot.
/// </summary>
private float fire_place;

public Text HUD;
public Text ReloadHUD;
void Update()
{
	activated = true;
	if (can_reload) {
		if(reloading == true){
			ReloadHUD.text = "RELOADING";
		}else if(ammo == 0) {
			ReloadHUD.text = "NO AMMO";
		}else{
			ReloadHUD.text = string.Empty;
		}
		HUD.text = gunname + ":" +  System.Convert.ToString (ammo) + "/" + System.Convert.ToString(totalammo);
	} else {
		HUD.text = gunname;
	}
// Point mode aims from sphere at the nearest visible Target in front, falling back to the parent's
// forward axis when there is none.
if(target == PointPoint){
		closest_go = FindClosestEnemy();
	if(closest_go != null){
		fire_dir = FindClosestEnemy().transform.position - sphere.position;
}else{
		fire_dir = transform.parent.TransformDirection(Vector3.forward);
		}
		fire_dir.x += Random.Range(-p_acc,p_acc);
		fire_dir.y += Random.Range(-p_acc,p_acc);
		fire_dir.z += Random.Range(-p_acc,p_acc);
}else{
		fire_dir = transform.parent.TransformDirection(Vector3.forward);
}
    transform.localRotation = Quaternion.identity;
    // Eases the reload clip speed back toward 1 by 10% of the gap per frame, undoing the 2.5 set
    // by a manual reload.
    GetComponent<Animation>()[reload_anim].speed = Mathf.Lerp(GetComponent<Animation>()[reload_anim].speed,1, 0.1f);
    bool isMoving = false;

		// Holding the middle button drains 50 * drainrate per second; at drainrate 1 a full 250
		// lasts 5 seconds. After the meter empties, point mode stays blocked until regen_place is
		// back to 250.
		if(t_scr.regen_place >= 250){
			pointbool = true;
	}else if(recharging == true){
			pointbool = false;
	}else{
			pointbool = true;
		}

		if(t_scr.regen_place <= 0){
			recharging = true;
		}
		if(t_scr.regen_place >= 250){
			recharging = false;
		}


    
// Pose priority: Shift runs, then reloading forces the run pose, then middle button points, right
// button aims down sights, and otherwise the gun sits at the hip.
if (Input.GetKey(KeyCode.LeftShift))
{
    target = PointRun;
}
else
    if(reloading == true){
    target = PointRun;
}else{
	    if(Input.GetMouseButton(2) && pointbool == true){
 		t_scr.regen_place -= 50 * drainrate * Time.deltaTime;
    target = PointPoint;
}else{
	    if (Input.GetMouseButton(1))
    {
     target = PointSights;
    }
    else
    {
     target = PointHip;
    }
}
}

// Moving doubles the base inaccuracy unless move_acc gives its own value.
if (isMoving == true){
	if(move_acc == 0){
		inaccuracyfactor = inaccuracy * 2;
	}else{
		inaccuracyfactor = move_acc;
	}
	}else{
		inaccuracyfactor = inaccuracy;}

	if(ammo > 0){
		if(auto == true){
		// The cap keeps fire_place near firerate. With firerate 15 it reaches the threshold in
		// 0.15 seconds, about 6.7 shots per second.
		if(fire_place <= firerate + 5){
		fire_place += 100 * Time.deltaTime;
		}

	   // With auto_anim set, each shot needs a fresh press; without it, the gun keeps firing while
	   // the button is held.
	   if(auto_anim == true && Input.GetMouseButtonDown(fireint) && fire_place >= firerate && !Input.GetKey(KeyCode.LeftShift))
		{
		can_fire = true;
		}
		else if(auto_anim == false && Input.GetMouseButton(fireint) && fire_place >= firerate && !Input.GetKey(KeyCode.LeftShift))
	   {
		   can_fire = true;
	   }
		if(can_fire == true)
    {
        audiosource.clip = shoot;
        audiosource.Play();
        can_fire = false;
        fire_place = 0;
		ammo -= 1;
			if(shellPoint != null){
	Rigidbody cloneShell = Instantiate(shell, shellPoint.position, Quaternion.identity);
				// Dividing by Time.timeScale scales the shell push with slow motion; at timeScale
				// 0.5 the force doubles.
				cloneShell.AddForce(transform.TransformDirection(new Vector3(1, 0, 1)) * Random.Range(200, 700) / Time.timeScale);
				cloneShell.AddTorque(new Vector3(5000, 5000, 5000));
		}
				// Recoil kicks movepos back and down; the spring at the end of Update pulls it
				// back to the pose.
				movepos += transform.TransformDirection(new Vector3(Random.Range(-0.6f, 0.6f), Random.Range(-0.3f, -0.6f), -1) * recoil);
		Instantiate (smoke, sphere.position, Quaternion.identity);
		if(fire_anim != string.Empty){
		GetComponent<Animation>().Stop();
	    GetComponent<Animation>().Play(fire_anim);
		}
        // Each pellet copies fire_dir and adds its own random spread, so shotgun-style guns
        // scatter.
        for (int i = 0; i < bulletspershot;i++){
        dir = fire_dir;
        dir.x += Random.Range(-inaccuracyfactor - sus_cumulative , inaccuracyfactor + sus_cumulative);
        dir.y += Random.Range(-inaccuracyfactor - sus_cumulative , inaccuracyfactor + sus_cumulative);
        dir.z += Random.Range(-inaccuracyfactor - sus_cumulative , inaccuracyfactor + sus_cumulative);

        if (tracer != null)
        {
           Transform cloneTracer = Instantiate(tracer, sphere.position, transform.rotation);
            cloneTracer.GetComponent<Rigidbody>().AddForce(dir.normalized*900);
        }
       RaycastHit hit;
// Rays reach twice the range field; for example, range 30 gives 60 units.
if(Physics.Raycast(sphere.position, dir, out hit, range * 2))
{
	Instantiate (sparks, hit.point, Quaternion.identity);
    if(hit.transform.tag == "Target")
        {
              hit.rigidbody.isKinematic = false;
			SharkScript sk = hit.transform.GetComponent<SharkScript>();
			sk.is_hit = true;
			sk.TakeDamage(damage, bonusstun);
			// The vector toward the shooter times a negative factor pushes the target away, harder
			// when farther. With knockback 100 at 10 units the magnitude is 120, plus a random
			// nudge.
			hit.rigidbody.AddForce((new Vector3(Random.Range (-1f, 1f),Random.Range (-1f, 1f),Random.Range (-1f, 1f)) + ((transform.position - hit.transform.position).normalized))  * (-knockback - (hit.distance * 2)));
			hit.rigidbody.AddTorque(Vector3.right * -100);
		}
	 if(hit.transform.tag == "Movable" && hit.rigidbody != null)
		{
            hit.rigidbody.isKinematic = false;
			// Push shrinks with distance. With knockback 100, a hit at 20 units gets 60.
			hit.rigidbody.AddForce(fire_dir.normalized * (knockback - (hit.distance * 2)));
		}
     if(hit.transform.tag == "Tank")
        {
			Destroy(hit.transform.gameObject);
	 		Instantiate(explosion, hit.point, Quaternion.identity);
		}
		// Glass breaks with probability damage/100, so damage 34 gives a 34% chance per pellet.
		if(hit.transform.tag == "Glass" && Random.value < damage/100f){
			Destroy(hit.transform.gameObject);
			Instantiate(glass_particle, hit.point, Quaternion.identity);
		 }
	}
}
// Lights the muzzle; the frame counter below turns it off again.
GetComponent<Light>().enabled = true;
	if(muzzleflash != null){
	Transform cloneFlash = Instantiate(muzzleflash, sphere.position, transform.rotation);
	cloneFlash.parent = transform;
	}
	// Spread builds only on auto shots and stops growing once it reaches 0.15.
	if(sus_cumulative < 0.15f)
	sus_cumulative += sus_factor;
	}
}
   else
	{
		// Single-shot fire waits for the Animation to be idle, so the fire clip's length sets the
		// fire rate.
		if(GetComponent<Animation>().isPlaying == false && Input.GetMouseButtonDown(fireint))
        {
			 audiosource.clip=shoot;
	   audiosource.Play();
	   ammo -= 1;
       
		RaycastHit hit;
		Instantiate (smoke, sphere.position, Quaternion.identity);
		movepos += transform.TransformDirection(new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, -0.6f), -1 ) * recoil);
		for (int i = 0; i < bulletspershot;i++){
        dir = fire_dir;
        dir.x += Random.Range(-inaccuracyfactor - sus_cumulative , inaccuracyfactor + sus_cumulative);
        dir.y += Random.Range(-inaccuracyfactor - sus_cumulative , inaccuracyfactor + sus_cumulative);
        dir.z += Random.Range(-inaccuracyfactor - sus_cumulative , inaccuracyfactor + sus_cumulative);
        if (tracer != null)
        {
           Transform cloneTracer = Instantiate(tracer, sphere.position, transform.rotation);
            cloneTracer.GetComponent<Rigidbody>().AddForce(dir.normalized*900);
        }
       
		if(Physics.Raycast(sphere.position, dir, out hit, range * 2))
		{
			Instantiate(sparks, hit.point, Quaternion.identity);
			if(hit.transform.tag == "Target")
        {
            hit.rigidbody.isKinematic = false;
			SharkScript sk = hit.transform.GetComponent<SharkScript>();
			sk.is_hit = true;
			sk.TakeDamage(damage, bonusstun);
			hit.rigidbody.AddForce((transform.position - hit.transform.position).normalized * (-knockback - (hit.distance * 2)));
			hit.rigidbody.AddTorque(Vector3.right * -100);
		}
	 if(hit.transform.tag == "Movable" && hit.rigidbody != null)
		{
            hit.rigidbody.isKinematic = false;
			hit.rigidbody.AddForce(fire_dir.normalized * (knockback - (hit.distance * 2)));
		}
     if(hit.transform.tag == "Tank")
        {
			Destroy(hit.transform.gameObject);
            Instantiate(explosion, hit.point, Quaternion.identity);
		}
		// Unlike the auto path, a single shot always breaks glass.
		if(hit.transform.tag == "Glass"){
			Destroy(hit.transform.gameObject);
			Instantiate(glass_particle, hit.point, Quaternion.identity);
		 }
	}
}
	GetComponent<Light>().enabled = true;
	if(muzzleflash != null){
		Transform cloneFlash = Instantiate(muzzleflash, sphere.position, transform.rotation);
	cloneFlash.parent = transform;
	}
     // Playing the fire clip here is what blocks the next shot until it ends.
     GetComponent<Animation>().Play(fire_anim);
    }
}
}else{
	// With an empty magazine, any clip is stopped and the reload crossfade starts once. When
	// nothing is playing any more, ammo is refilled.
	if(reloading == false)
	{
GetComponent<Animation>().Stop();
}
 if(reloading == false && totalammo > 0){
	GetComponent<Animation>().CrossFade(reload_anim);
     	reloading = true;
    }
if(GetComponent<Animation>().isPlaying == false){
	// Partial refill example: full_ammo 30 and totalammo 20 give ammo 20 and totalammo 0.
	if(totalammo >= full_ammo)
    {
	    ammo = full_ammo;
	    totalammo -= full_ammo;
    }else{
		ammo = totalammo;
		totalammo = 0;
	    }
    GetComponent<Animation>().Stop();
    reloading = false;
    }
}

    // A manual reload first returns the loaded rounds to totalammo, so none are lost. For example,
    // ammo 5 and totalammo 40 become 45 and 0, and then 30 and 15 once the faster 2.5-speed clip
    // ends.
    if (Input.GetKeyDown("r") && can_reload == true && totalammo != 0 && ammo != full_ammo)
    {
    	GetComponent<Animation>()[reload_anim].speed = 2.5f;
	    totalammo += ammo;
	    ammo = 0;
     
     if(reloading == false && totalammo > 0 && ammo != full_ammo){
	    GetComponent<Animation>().CrossFade(reload_anim);
     	reloading = true;

     }
        
    if(GetComponent<Animation>().isPlaying == false){
    if(totalammo >= full_ammo)
    {
     ammo = full_ammo;
     totalammo -= full_ammo;
    }else{
	   ammo = totalammo;
	   totalammo = 0;
	    }
    GetComponent<Animation>().Stop();
    reloading = false;
  
}
}

// Releasing the trigger bleeds spread back to zero at 0.1 per frame, clamped so it never goes
// negative.
if(Input.GetMouseButton(fireint) == false)
	   {
	   if(sus_cumulative > 0)
		   {
		   	sus_cumulative -= 0.1f;
	   }
		   	if(sus_cumulative < 0)
		   	sus_cumulative = 0;
	   }

// The light stays on for about five frames: lightplace counts up while lit and resets when it
// passes 4.
if(GetComponent<Light>().enabled == true)
	  {
		  lightplace += 1;
	  }
	  if(lightplace > 4)
	  {
		GetComponent<Light>().enabled = false;
		lightplace = 0;
	  }

 // Within 0.1 units movepos snaps to the pose. Otherwise movepos eases in at returnforce, and the
 // gun follows at a rate proportional to its distance, so large recoil offsets close quickly.
 if(Vector3.Distance(movepos, target.position) < 0.1f){
    	movepos = target.position;
		transform.position = Vector3.Lerp(transform.position, movepos, 10 * Time.deltaTime);
		}
		else
		{
		movepos = Vector3.Lerp(movepos, target.position, returnforce *  Time.deltaTime);
		transform.position = Vector3.Lerp(transform.position, movepos, 20 * Vector3.Distance(transform.position, movepos) * Time.deltaTime);
		}
	// Slerp clamps t to 1, so after 4 seconds of play time anim_cont takes the target rotation at
	// once.
	anim_cont.rotation = Quaternion.Slerp(transform.rotation, target.rotation, Time.time * 0.25f);

}

/// <summary>
/// Returns the nearest Target within 10 degrees of forward with no mask_linecast blocker in the
/// way, or null if there is none. Squared distances are enough for comparison.
/// </summary>
GameObject FindClosestEnemy() {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("Target");
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
         foreach (GameObject go in gos) {
            Vector3 diff = go.transform.position - position;
			float curDistance = diff.sqrMagnitude;
            if (curDistance < distance && Vector3.Angle (go.transform.position - transform.position, transform.forward) <= 10 && !Physics.Linecast (transform.position, go.transform.position, mask_linecast)) {
                closest = go;
                distance = curDistance;
			}
        }
        return closest;
    }

/// <summary>
/// In point mode, each GUI call randomly draws tex1 at alpha 0.5 or tex2 at 0.3 over the whole
/// screen, giving a flickering overlay, then restores full alpha.
/// </summary>
void OnGUI(){
	if(target == PointPoint){
	if(Random.value > 0.5){
		GUI.color = new Color(255, 255, 255, 0.5f);
   	GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height),tex1, ScaleMode.StretchToFill);
	}else{
		GUI.color = new Color(255, 255, 255, 0.3f);
	GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height),tex2, ScaleMode.StretchToFill);
	}
	GUI.color = new Color(255, 255, 255, 1f);
	}
}
}
