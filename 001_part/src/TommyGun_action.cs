/*
 * Drives a clickable model of a submachine gun. Mouse clicks on its child parts start coroutines
 * that each set a target, reset a progress value and raise a flag. FixedUpdate then eases each
 * flagged part toward its target with Mathf.Lerp. Mount states are worked out again on every
 * physics step from the parts' local positions. Holding the trigger with a magazine mounted turns
 * on ShootFullAuto, and FixedUpdate then cycles the actuator, spending one round per stroke and
 * calling exitShell. Update casts a ray along the barrel every frame, so the latest hit is ready
 * when a shot fires.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TommyGun_action : MonoBehaviour {
	
	public string GunName;
	public string GunTitle;
	
	/// <summary>
	/// Chooses the axis the magazine slides on: x for a drum (mounted while x is below 0.01), y
	/// otherwise (mounted while y is above -0.01).
	/// </summary>
	public bool DrumMagazine=true;
	/// <summary>
	/// Copied into rpmCount at Start and on every reload.
	/// </summary>
	public int MagazineRounds=50;
	public bool Recoil=true;
	/// <summary>
	/// When false, Start runs SightMounting once to lower the sight.
	/// </summary>
	public bool RearSightIsUp=true;
	
	public Transform Actuator;
	public Transform Magazine;
	public Transform FixedStock;
	public Transform HandGrip;
	public Transform RearSight;
	public Transform PistolTrigger;
	
	public Rigidbody Shell;
	public Transform bulletPoint;
	public Transform bulletExit;
	/// <summary>
	/// Alternates each shot between this object's AudioSource and altFireSoundObject's, so calling
	/// Play for one shot does not restart the sound of the shot before it.
	/// </summary>
	private bool fireOddEven=false;
	
	public Transform altFireSoundObject;
	public Transform ricochetObject;
	public Transform parentTransform;
	public Transform mainTransform;

	public AudioClip[] mountingAudio;
	public AudioClip[] actuatorAudio;
	public AudioClip[] triggerAndKnobsAudio;
	public AudioClip[] bulletAndShellAudio;
	public AudioClip[] ricochetsAudio;
	
	//Parts 
	public bool actuatorIsLoaded=false;
	/// <summary>
	/// These flags are recomputed from part positions in every FixedUpdate, so any value written
	/// from elsewhere is overwritten on the next step.
	/// </summary>
	public bool magazineIsMounted=false;
	public bool fixedstockIsMounted=false;
	public bool handgripIsMounted=false;
	
	/// <summary>
	/// Each animated part follows one pattern: a flag, a progress value P used as Lerp's t, and a
	/// target. Lerping from the current position with a growing t gives an ease-out, and once t
	/// reaches 1 the part snaps to the target.
	/// </summary>
	private bool mountMagazine=false;
	private float P1=0;
	private float targetPos1=0;
	
	private bool mountFixedStock=false;
	private float P2=0;
	private float targetPos2=0;
	
	private bool mountHandGripZ=false;
	private bool mountHandGripY=false;
	private float P3=0;
	private float targetPos3=0;
	private float targetPos3B=0;

	private bool mountSight=false;
	private float P4=0;
	private float targetRotation=0;

	private bool loadActuator=false;	
	/// <summary>
	/// Shared by the manual load animation and the full-auto cycle; both reset it to 0 whenever
	/// they pick a new actuator target.
	/// </summary>
	private float P5=0;
	private float targetPos4=0;
	
	/// <summary>
	/// Recoil progress; it is reset to 0 on each shot and keeps growing between shots.
	/// </summary>
	private float P6=0;
	private float recoilValue=0;
	
	private bool triggerPulled=false;
	private float P7=0;
	private float triggerAngle=0;
	/// <summary>
	/// Set after one dry-fire click so further pulls stay silent; it is cleared when the actuator
	/// is pulled back.
	/// </summary>
	private bool triggered=false;
	public int rpmCount=0;
	
	/// <summary>
	/// Filled by the barrel raycast in Update and read later by exitShell; after a miss only
	/// hitPoint is cleared, and the other fields keep their last values.
	/// </summary>
	RaycastHit hitBullet;
	GameObject hitTarget;
	Vector3 hitPoint;
	Vector3 hitPointNormal;
	float distanceToTarget;
	public Texture2D bulletHoleTex;
	Texture2D myTexture;
	/// <summary>
	/// Colors of bulletHoleTex, read once in Start and multiplied into a target's texture on each
	/// hit.
	/// </summary>
	Color[] pixels;
	Color[] lastPixels;
	public GameObject bulletHoleGround;
	public GameObject hitDust;
	public GameObject hitBlood;
	public ParticleSystem gunSmoke;
	public ParticleSystem barrelSmoke;
	public ParticleSystem barrelSpark;

	public LayerMask bullet_layerMask;
	public LayerMask damage_layerMask;
	/// <summary>
	/// Name of the collider hit on the damage layers, or empty when nothing is hit; sent as the
	/// ApplyDamage argument.
	/// </summary>
	string hitID;
	float hitDistance;
	
	public bool ShootFullAuto=false;
	/// <summary>
	/// When false, clicks on the stock and handgrip are ignored.
	/// </summary>
	public bool maintenanceMode=true;
	
	//********** Functions **********
	public virtual IEnumerator ActuatorLoading() {
		//Load actuator
		if(Actuator.localPosition.z > 0.05f) {
			// A z above 0.05 is the unloaded position, so the actuator goes forward to -0.025;
			// otherwise it goes back to 0.055.
			targetPos4 = -0.025f;
			StartCoroutine(PlayAudio(Actuator, 0f, actuatorAudio[1], 1f));
		}
		else {//Unload actuator
			targetPos4 = 0.055f;
			StartCoroutine(PlayAudio(Actuator, 0f, actuatorAudio[0], 1f));
			// Re-arms the dry-fire click for the next empty pull.
			triggered = false;
		}
		
		// The flag stays up for 0.5 s. FixedUpdate moves the actuator at speed 10 while it counts
		// as unloaded and at 0.75 once it counts as loaded.
		P5=0;
		loadActuator=true;
		yield return new WaitForSeconds(0.5f);
		loadActuator=false;
	}
	public virtual IEnumerator ResetActuator() {
		// Starts easing the trigger back to rest. After 0.1 s, if full auto was running, it is
		// stopped and the actuator is pulled back to 0.055 for 0.5 s.
		P7=0;
		triggerPulled=false;
		yield return new WaitForSeconds(0.1f);
		if(ShootFullAuto==true) {
			ShootFullAuto=false;
			triggered = false;
			targetPos4 = 0.055f;
			P5=0;
			loadActuator=true;
			yield return new WaitForSeconds(0.5f);
			loadActuator=false;
		}
	}
	public virtual void PullTrigger() {
		//Shoot
		if((actuatorIsLoaded==true && magazineIsMounted==false) || (actuatorIsLoaded==true && rpmCount <= 0)) {//No Bullets
			if(triggered == false) {
				StartCoroutine(PlayAudio(PistolTrigger, 0f, triggerAndKnobsAudio[0], 1f));
				triggered = true;
			}
		}
		// The trigger animation starts on every pull, whether or not a shot can follow.
		P7=0;
		triggerPulled=true;
	}
	public virtual IEnumerator SightMounting() {
		//Raise/Lower Sight
		if(RearSight.localEulerAngles.x < 355) targetRotation=359;
		else targetRotation=270;
		
		// localEulerAngles.x is read in the 0–360 range: below 355 counts as lowered and the sight
		// is raised to 359; otherwise it is lowered to 270.
		P4=0;
		mountSight=true;
		yield return new WaitForSeconds(1f);
		mountSight=false;
	}
	/// <summary>
	/// Toggles the magazine. A mounted magazine slides out and the main camera is reparented to the
	/// MainCamSlot object at zero offset. An unmounted one is refilled to MagazineRounds and slides
	/// back in. FixedUpdate also calls this when rpmCount reaches 0, which ejects the empty
	/// magazine.
	/// </summary>
	public virtual IEnumerator MagazineMounting() {
		if(Magazine!=null) {
			if(DrumMagazine==true) {//Drum Magazine
				if(Magazine.localPosition.x < 0.01f) {//Unmount Magazine
					GameObject mainSlot = GameObject.FindWithTag("MainCamSlot");
					Camera.main.transform.parent = mainSlot.transform;
					Camera.main.transform.localPosition = new Vector3(0,0,0);
					Camera.main.transform.localRotation = Quaternion.Euler(0,0,0);
					targetPos1 = 0.15f;
					StartCoroutine(PlayAudio(Magazine, 0f, mountingAudio[1], 1.4f));
				}
				else{//Reload RPMS
					// DontRequireReceiver keeps the broadcast from raising an error when no child
					// handles FillMagazine.
					Magazine.BroadcastMessage("FillMagazine",0, SendMessageOptions.DontRequireReceiver);
					targetPos1 = 0;
					rpmCount=MagazineRounds;
					StartCoroutine(PlayAudio(Magazine, 0.16f, mountingAudio[0], 1.2f));
				}
			}
			else {
				if(Magazine.localPosition.y > -0.01f) {//Unmount Magazine
					GameObject mainSlot = GameObject.FindWithTag("MainCamSlot");
					Camera.main.transform.parent = mainSlot.transform;
					Camera.main.transform.localPosition = new Vector3(0,0,0);
					Camera.main.transform.localRotation = Quaternion.Euler(0,0,0);
					targetPos1 = -0.08f;
					StartCoroutine(PlayAudio(Magazine, 0f, mountingAudio[1], 2f));
				}
				else{//Reload RPMS
					Magazine.BroadcastMessage("FillMagazine",0, SendMessageOptions.DontRequireReceiver);
					targetPos1 = 0;
					rpmCount=MagazineRounds;
					StartCoroutine(PlayAudio(Magazine, 0.16f, mountingAudio[0], 1.3f));
				}
			}
			
			// P1 grows by deltaTime/1.6 per step, so over the 1 s the flag is up t reaches about
			// 0.625. Because each step lerps from the already moved position, the part ends close
			// to its target.
			P1=0;
			mountMagazine=true;
			yield return new WaitForSeconds(1f);
			mountMagazine=false;
		}
	}
	/// <summary>
	/// With false, the stock and grip are hidden only if they are unmounted; with true, both are
	/// shown.
	/// </summary>
	public virtual void ToggleModeParts(bool mode) {
		//Hide/Unhide FixedStock
		if(mode==false) {
			if(fixedstockIsMounted==false) FixedStock.gameObject.active=false;
			if(handgripIsMounted==false) HandGrip.gameObject.active=false;
		}
		else {
			FixedStock.gameObject.active=true;
			HandGrip.gameObject.active=true;
		}
	}
	/// <summary>
	/// Slides the magazine to its unmounted offset only, with no sound, no camera change and no
	/// refill.
	/// </summary>
	public virtual IEnumerator MagazineForAction() {
		//Drum Magazine
		if(DrumMagazine==true) targetPos1 = 0.15f;
		else targetPos1 = -0.08f;

		P1=0;
		mountMagazine=true;
		yield return new WaitForSeconds(1f);
		mountMagazine=false;
	}
	public virtual IEnumerator FixedStockMounting() {
		//Mount/Unmount Stock
		if(FixedStock.localPosition.z < 0.01f) {
			targetPos2 = 0.135f;
			StartCoroutine(PlayAudio(FixedStock, 0f, mountingAudio[1], 1.8f));
		}
		else {
			targetPos2 = 0;
			StartCoroutine(PlayAudio(FixedStock, 0.1f, mountingAudio[0], 1.8f));
		}

		P2=0;
		mountFixedStock=true;
		yield return new WaitForSeconds(1f);
		mountFixedStock=false;
	}
	public virtual IEnumerator HandGripMounting() {
		//Mount/Unmount HandGrip
		if(HandGrip.localPosition.y < -0.01f) {
			P3=0;
			targetPos3 = 0;
			mountHandGripZ = true;
			yield return new WaitForSeconds(0.5f);
			mountHandGripZ = false;
			
			P3=0;
			targetPos3B = 0;
			mountHandGripY = true;
			yield return new WaitForSeconds(0.5f);
			mountHandGripY = false;
		}
		else {
			P3=0;
			targetPos3B = -0.04f;
			mountHandGripY = true;
			yield return new WaitForSeconds(0.35f);
			mountHandGripY = false;
			
			targetPos3 = -0.06f;
			P3=0;
			mountHandGripZ = true;
			yield return new WaitForSeconds(0.5f);
			mountHandGripZ = false;
		}
	}
	/// <summary>
	/// The clip is set before the pause and the pitch after it. A null Clip replays whatever clip
	/// the source already holds, and calls on the same object share one AudioSource, so a later
	/// call replaces the clip.
	/// </summary>
	public virtual IEnumerator PlayAudio(Transform @object,  float pause, AudioClip Clip, float Pitch) {
		if(@object.GetComponent<AudioSource>()) {
			if(Clip) @object.GetComponent<AudioSource>().clip = Clip;
			yield return new WaitForSeconds(pause);
			@object.GetComponent<AudioSource>().pitch = Pitch;
			@object.GetComponent<AudioSource>().Play();
		}
		else {
			Debug.Log("Can't play audio: no Audio Source Component is attached to this object...");	
		}
	}
	public virtual void Start () {
		rpmCount=MagazineRounds;
		myTexture=bulletHoleTex;
		// Read once here; GetPixels needs bulletHoleTex to be a readable texture.
		pixels = myTexture.GetPixels(0, 0, myTexture.width, myTexture.height,0);
		
		if(RearSightIsUp==false) StartCoroutine(SightMounting());//Lower Sight
	}
	
	public virtual void Update(){
		// Despite its name, this is bulletExit's local -z axis, the direction the barrel points.
		Vector3 up = bulletExit.transform.TransformDirection (0, 0, -1);
		// Casts 100 units on bullet_layerMask. A miss sets hitPoint to zero, which exitShell reads
		// as "no hit".
		if (Physics.Raycast (bulletExit.transform.position, up, out hitBullet, 100, bullet_layerMask.value )){
			distanceToTarget=hitBullet.distance;
			hitPoint=hitBullet.point;
			hitPointNormal=hitBullet.normal;
			hitTarget=hitBullet.collider.gameObject;
			Debug.DrawLine(bulletExit.transform.position, hitBullet.point);
		}
		else hitPoint=new Vector3(0,0,0);
		
		RaycastHit hitInfo=new RaycastHit();
		if (Physics.Raycast(bulletExit.transform.position, up, out hitInfo,100,damage_layerMask.value)) {
			hitID=hitInfo.collider.name;
		}
		else {
			hitID="";
		}
		
		//Check Mouse Click
		if(Input.GetMouseButtonDown(0)) {
			//Raycast from Camera to Mouse Cursor
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit=new RaycastHit();
			// A click counts only on a collider under this gun within 10 units of the camera.
			// Parts are matched by transform, so each collider must sit on the part's own
			// transform.
			if (Physics.Raycast(ray, out hit, 10) && hit.collider.transform.IsChildOf(transform) ) {
				Transform clickedObj=hit.collider.transform;
				//magazine
				if(clickedObj == Magazine && mountMagazine==false ) StartCoroutine(MagazineMounting());
				if(maintenanceMode==true){
					if(clickedObj == FixedStock && mountFixedStock==false) StartCoroutine(FixedStockMounting());
					if(clickedObj == HandGrip && mountHandGripZ==false && mountHandGripY==false) StartCoroutine(HandGripMounting());
				}
				if(clickedObj == RearSight && mountSight==false) StartCoroutine(SightMounting());
				
				if(clickedObj == Actuator && loadActuator==false) StartCoroutine(ActuatorLoading());
				
				//Shoot
				if(clickedObj == PistolTrigger ) {
					// Full auto starts only with a mounted magazine, but PullTrigger runs either
					// way.
					if(magazineIsMounted==true) ShootFullAuto=true;
					PullTrigger();
				}
			}
		}
		if(Input.GetMouseButtonUp(0)) {
			//Raycast from Camera to Mouse Cursor
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit=new RaycastHit();
			if (Physics.Raycast(ray, out hit, 10) && hit.collider.transform.IsChildOf(transform) ) {
				Transform clickedObj=hit.collider.transform;
				// ResetActuator runs only when the button is released over the trigger's collider.
				if(clickedObj == PistolTrigger) StartCoroutine(ResetActuator());
			}
		}
	}
	public virtual void FixedUpdate () {
		// The actuator swings between 0.055 and -0.025, and the thresholds 0.05 and -0.023 flip
		// its target. P5 grows by 36×deltaTime: with a 0.02 s step that is 0.72 and then 1.44
		// (clamped), so each stroke takes about two steps and a round about four. If the actuator
		// starts unloaded, it is loaded first.
		if(ShootFullAuto==true && magazineIsMounted==true && rpmCount>0) {//Load Actuator
			if(Actuator.localPosition.z > 0.05f) {
				//Load Actuator
				P5=0;
				targetPos4=-0.025f;
			}
			else if (Actuator.localPosition.z < -0.023f) {
				//Unload Actuator
				//Shoot
				P5=0;
				P6 = 0;
				targetPos4=0.055f;
				// One round is spent each time the actuator reaches the front.
				rpmCount--;
				
				if(fireOddEven==false) {//Shoot Sound 1
					fireOddEven=true;
					GetComponent<AudioSource>().pitch=Random.Range(1.45f,1.55f);
					GetComponent<AudioSource>().volume=Random.Range(0.5f,0.7f);
					GetComponent<AudioSource>().Play();
				}
				else {//Shoot Sound 2
					fireOddEven=false;
					altFireSoundObject.GetComponent<AudioSource>().pitch=Random.Range(1.45f,1.55f);
					altFireSoundObject.GetComponent<AudioSource>().volume=Random.Range(0.5f,0.7f);
					altFireSoundObject.GetComponent<AudioSource>().Play();
				}
				StartCoroutine(exitShell());
			}
			P5 += Time.deltaTime*36;
			Vector3 T4 = Actuator.localPosition;
			T4.z=Mathf.Lerp(Actuator.localPosition.z, targetPos4, P5);
			Actuator.localPosition=T4;
			
			// On empty: the magazine is told it is empty, MagazineMounting ejects it because it is
			// still mounted, and ResetActuator stops full auto.
			if(rpmCount==0) {//cease Fire
				Magazine.BroadcastMessage("EmptyMagazine",0, SendMessageOptions.DontRequireReceiver);
				StartCoroutine(MagazineMounting());
				StartCoroutine(ResetActuator());
			}
		}
		
		
		if(Recoil==true) {
			P6 += Time.deltaTime*10;
			// While the actuator is at the front during firing, mainTransform is pushed back
			// 0.01–0.02 and tilted 0.25–1 degrees. Otherwise it eases back to zero with t = P6/10,
			// which reaches 1 about 1 s after the last shot.
			if(Actuator.localPosition.z < -0.023f && ShootFullAuto==true && magazineIsMounted==true && rpmCount>0) {
				recoilValue=Mathf.Lerp(mainTransform.localPosition.z, Random.Range(-0.01f,-0.02f), P6);
				Vector3 T5 = mainTransform.localPosition;
				T5.z=recoilValue;
				mainTransform.localPosition=T5;
				//Recoil
				recoilValue=Mathf.Lerp(mainTransform.localEulerAngles.x, Random.Range(0.25f,1f), P6/5);//Jumping
				Vector3 T6 = mainTransform.localEulerAngles;
				T6.x=recoilValue;
				mainTransform.localEulerAngles=T6;
			}
			else {
				recoilValue=Mathf.Lerp(mainTransform.localPosition.z, 0, P6/10);
				Vector3 T5 = mainTransform.localPosition;
				T5.z=recoilValue;
				mainTransform.localPosition=T5;
				//Recoil
				recoilValue=Mathf.Lerp(mainTransform.localEulerAngles.x, 0, P6/10);//Jumping
				Vector3 T6 = mainTransform.localEulerAngles;
				T6.x=recoilValue;
				mainTransform.localEulerAngles=T6;
			}
		}//Recoil
		
		// Mount state is derived here, before this step's animation moves the magazine.
		if(Magazine!=null) {//Magazine
			if(DrumMagazine==true) {
				if(Magazine.localPosition.x < 0.01f) magazineIsMounted=true;
				else magazineIsMounted=false;
			}
			else {
				if(Magazine.localPosition.y > -0.01f) magazineIsMounted=true;
				else magazineIsMounted=false;
			}
			
			if(mountMagazine==true) {
				P1 += Time.deltaTime/1.6f;
				if(DrumMagazine==true) {
					Vector3 T1 = Magazine.localPosition;
					T1.x=Mathf.Lerp(Magazine.localPosition.x, targetPos1, P1);
					Magazine.localPosition=T1;
				}
				else {
					Vector3 T1 = Magazine.localPosition;
					T1.y=Mathf.Lerp(Magazine.localPosition.y, targetPos1, P1);
					Magazine.localPosition=T1;
				}
			}
		}
		
		if(FixedStock.localPosition.z < 0.01f) fixedstockIsMounted=true;
		else fixedstockIsMounted=false;
		if(mountFixedStock==true) {
			P2 += Time.deltaTime;
			Vector3 T2 = FixedStock.localPosition;
			T2.z=Mathf.Lerp(FixedStock.localPosition.z, targetPos2, P2);
			FixedStock.localPosition=T2;
		}
		
		// Only the z position decides whether the grip counts as mounted.
		if(HandGrip.localPosition.z > -0.01f) handgripIsMounted=true;
		else handgripIsMounted=false;
		if(mountHandGripZ==true) {
			P3 += Time.deltaTime;
			Vector3 T3 = HandGrip.localPosition;
			T3.z=Mathf.Lerp(HandGrip.localPosition.z, targetPos3, P3);
			HandGrip.localPosition=T3;
		}
		if(mountHandGripY==true) {
			P3 += Time.deltaTime;
			Vector3 T3 = HandGrip.localPosition;
			T3.y=Mathf.Lerp(HandGrip.localPosition.y, targetPos3B, P3);
			HandGrip.localPosition=T3;
		}
		
		//Sight
		if(mountSight==true) {
			P4 += Time.deltaTime;
			Vector3 T4 = RearSight.localEulerAngles;
			T4.x=Mathf.Lerp(RearSight.localEulerAngles.x, targetRotation, P4);
			RearSight.localEulerAngles=T4;
		}
		
		//PistolTrigger
		if(triggerPulled==true) {
			// Eases toward 345 degrees when pulled and 359 when released. P7 grows by 5×deltaTime,
			// so t reaches 1 within 0.2 s of PullTrigger or ResetActuator resetting it.
			P7 += Time.deltaTime*5;//Activating
			triggerAngle=Mathf.Lerp(PistolTrigger.localEulerAngles.x, 345, P7);
			Vector3 T7 = PistolTrigger.localEulerAngles;
			T7.x=triggerAngle;
			PistolTrigger.localEulerAngles=T7;
		}
		else {
			P7 += Time.deltaTime*5;//Reactivating
			triggerAngle=Mathf.Lerp(PistolTrigger.localEulerAngles.x, 359, P7);
			Vector3 T7 = PistolTrigger.localEulerAngles;
			T7.x=triggerAngle;
			PistolTrigger.localEulerAngles=T7;
		}
		
		// Between 0.02 and 0.05 actuatorIsLoaded keeps its previous value, so the state does not
		// flicker mid-stroke.
		if(Actuator.localPosition.z > 0.05f) actuatorIsLoaded=false;
		else if(Actuator.localPosition.z < 0.02f) actuatorIsLoaded=true;
		if(loadActuator==true) {
			float P5Speed=0;
			if(actuatorIsLoaded==true) {
				P5Speed=0.75f;
			}
			else {
				P5Speed=10f;
			}
			P5 += Time.deltaTime*P5Speed;
			Vector3 T7 = Actuator.localPosition;
			T7.z=Mathf.Lerp(Actuator.localPosition.z, targetPos4, P5);
			Actuator.localPosition=T7;
		}
		
	}
	/// <summary>
	/// The shell spawns at bulletPoint, is briefly parented to the Actuator to shift it 0.05 along
	/// the actuator's z, and is then detached and thrown.
	/// </summary>
	public virtual IEnumerator exitShell() {
		//Eject Shell
		Rigidbody cloneShell=Instantiate(Shell, bulletPoint.position , bulletPoint.rotation);
		cloneShell.transform.parent=Actuator.transform;
		float moveShell=cloneShell.transform.localPosition.z+0.05f;
		Vector3 T3=cloneShell.transform.localPosition;
		T3.z=moveShell;
		cloneShell.transform.localPosition=T3;
		
		// Hit effects run only when Update's last barrel ray hit something.
		if(hitPoint!=new Vector3(0,0,0)) {
			GameObject cloneDust=null;
			// Objects tagged ShootingTarget get blood. Other objects get dust tinted with the
			// target's material color, plus a bullet hole that lasts 5 s.
			if(hitTarget.tag=="ShootingTarget") cloneDust=Instantiate(hitBlood, hitPoint , Quaternion.LookRotation(hitPointNormal));
			else {
				//Dust effect and bullet hole
				cloneDust=Instantiate(hitDust, hitPoint , Quaternion.LookRotation(hitPointNormal));
				if(hitTarget.GetComponent<Renderer>()) {
					ParticleSystem emitter = cloneDust.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
					emitter.startColor=hitTarget.GetComponent<Renderer>().material.color;
					emitter.GetComponent<Renderer>().material.color=hitTarget.GetComponent<Renderer>().material.color;
					Destroy(emitter.GetComponent<Renderer>().material, 2f);//the dust's own material copy goes with the dust
				}
				GameObject cloneBullethole=Instantiate(bulletHoleGround, hitPoint , Quaternion.LookRotation(hitPointNormal));
				Destroy(cloneBullethole.gameObject, 5f);
			}
			// Parenting keeps the effect on a moving target until it is destroyed after 2 s.
			if(hitTarget.transform) cloneDust.transform.parent=hitTarget.transform;
			Destroy(cloneDust.gameObject, 2f);
			
			if(hitTarget.tag=="ShootingTarget") {
				//Paint on Shooting target with bullethole, kept inside the texture near its edges
				Texture2D tex = hitTarget.GetComponent<Renderer>().material.mainTexture as Texture2D;
				var pixelUV = hitBullet.textureCoord;
				// Coordinates are clamped so that the hole's block, which starts 16 pixels before
				// the hit, stays inside the texture. For example, UV 0.5 on a 512-pixel texture
				// with a 32-pixel hole gives 256, so the block starts at 240.
				pixelUV.x = Mathf.Clamp(pixelUV.x * tex.width, 16, tex.width - myTexture.width + 16);
				pixelUV.y = Mathf.Clamp(pixelUV.y * tex.height, 16, tex.height - myTexture.height + 16);
				lastPixels = tex.GetPixels((int)(pixelUV.x-16), (int)(pixelUV.y-16), myTexture.width, myTexture.height,0);
				var newColorList = new Color[lastPixels.Length];
				for (var p = 0; p < lastPixels.Length; p++) {
					// Multiplying darkens the target's pixels by the hole's colors; white hole
					// pixels leave the target unchanged.
					newColorList[p] = lastPixels[p]*pixels[p];
				}
				tex.SetPixels((int)(pixelUV.x-16),(int)(pixelUV.y-16), myTexture.width, myTexture.height, newColorList,0);
				tex.Apply();
				
				//Target hit effects
				hitTarget.BroadcastMessage("HitDistance",distanceToTarget, SendMessageOptions.DontRequireReceiver);
				hitTarget.BroadcastMessage("ApplyDamage",hitID, SendMessageOptions.DontRequireReceiver);
			}
			
			//Apply Force to the rigidbody
			if(hitTarget && hitTarget.GetComponent<Rigidbody>()) {
				Vector3 hitForce = bulletExit.transform.TransformDirection (0, 0, -1);
				// Pushes the body along the barrel direction with a force of 20, applied at the
				// hit point.
				hitTarget.GetComponent<Rigidbody>().AddForceAtPosition (hitForce * 20, hitPoint);
			}
			
			//Ricochet Sound
			ricochetObject.GetComponent<AudioSource>().volume=1.05f-(distanceToTarget/10);
			int randomSound=Random.Range(0,ricochetsAudio.Length);//Random sound
			StartCoroutine(PlayAudio(ricochetObject, 0f, ricochetsAudio[randomSound], 1f));
		}
		
		//Shell sound
		StartCoroutine(PlayAudio(cloneShell.transform, 0f, bulletAndShellAudio[0], Random.Range(0.5f,1.5f)));
		
		cloneShell.transform.parent=null;
		// The velocity is given in the actuator's frame: 1.5 along its -x, 1–2 up, and a small
		// random sideways drift.
		cloneShell.velocity = Actuator.transform.TransformDirection(new Vector3(-1.5f, Random.Range(1f,2f), Random.Range(-0.1f,0.1f)));
		cloneShell.AddRelativeTorque(Random.Range(-20,20),Random.Range(-20,20), Random.Range(-20,20) );
		Destroy(cloneShell.gameObject, 3);
		
		// Muzzle effects emit for a single frame, and the shared DemoControls.allShots counter
		// goes up by one for each shot.
		barrelSmoke.enableEmission=true;
		barrelSpark.enableEmission=true;
		gunSmoke.enableEmission=true;
		DemoControls.allShots+=1;
		yield return new WaitForEndOfFrame();
		gunSmoke.enableEmission=false;
		barrelSmoke.enableEmission=false;
		barrelSpark.enableEmission=false;
	}
}
