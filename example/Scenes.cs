/*
 * Builds the four scenes and registers each builder with the engine under its level name.
 * Engine.Load runs a builder while Awake is held back, so the scripts set up field by field here
 * get Awake only once the whole scene stands. Make, Box, Blank and the other small factories are
 * shared by every builder. Level and MakePlayer build what both shark levels hold, while Gun,
 * Target and Shark fill one component's fields at a time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes that the scripts name, in build order, each built as the editor's scene would hold
/// it: the project's components with their fields set, and blank placeholders (empty objects,
/// blank textures and clips) for art and prefabs. Layers: 0 ground and walls, 8 player and gun
/// parts, 9 targets.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These layer numbers feed the bit masks built below: for example, 1 &lt;&lt; Targets is 512.
	/// </summary>
	public const int Player = 8, Targets = 9;

	/// <summary>
	/// The list position is the build index, so LoadLevel(1) loads Scene9 and LoadLevel(3) loads
	/// the gun demo.
	/// </summary>
	public static void Register()
	{
		Engine.scenes.Add(("MenuScene", Menu));
		Engine.scenes.Add(("Scene9", Scene9));
		Engine.scenes.Add(("Scene10", Scene10));
		Engine.scenes.Add(("GunDemo", GunDemo));
	}

	/// <summary>
	/// The position is always local to the parent, or in world space when the parent is null,
	/// because it is set after SetParent.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", int layer = 0)
	{
		GameObject g = new GameObject(name) { tag = tag, layer = layer };
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// The size is the box's full extent on each axis.
	/// </summary>
	public static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger = false)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A placeholder prefab is kept out of the scene, so no search finds it and it gets no
	/// callbacks; scripts receive only its transform.
	/// </summary>
	static Transform Blank(string name) => Engine.Prefab(name).transform;

	static Rigidbody Body(string name)
	{
		Rigidbody body = Engine.Prefab(name).AddComponent<Rigidbody>();
		body.gameObject.AddComponent<AudioSource>();
		return body;
	}

	static AudioClip[] Clips(params string[] names) => Array.ConvertAll(names, n => new AudioClip { name = n });

	static Renderer Paint(GameObject g, Color color, Texture texture = null)
	{
		Renderer r = g.AddComponent<Renderer>();
		r.material = new Material { color = color, mainTexture = texture };
		return r;
	}

	static void Menu() => Make("Menu").AddComponent<MenuScr>();

	// ---- The gun demo ----

	static void GunDemo()
	{
		// Tagged MainCamera so that Camera.main finds it when Host.ClickOn turns part positions
		// into screen points.
		Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
		Make("MainCamSlot", null, 0, 0.1f, -1, "MainCamSlot");
		GameObject ground = Make("Ground", null, 0, -1, 0);
		Box(ground, 40, 0.2f, 40);
		Paint(ground, new Color(0.5f, 0.4f, 0.3f));
		GameObject gangsters = Make("Gangsters"), officers = Make("Officers");
		Target(gangsters.transform, "Gangster", 0);
		Target(officers.transform, "Officer", 2);
		// The officers start inactive, so searches skip them and their ShootingTarget gets no
		// Start or Update until the group is activated.
		officers.SetActive(false);
		GameObject water = Make("Underwater");
		Paint(water, Color.white);
		AnimateUnderwater scroll = water.AddComponent<AnimateUnderwater>();
		scroll.texture1Speed = new Vector2(1, 0);
		scroll.texture2Speed = new Vector2(0, 2);
		scroll.distort1Speed = new Vector2(0.5f, 0.5f);
		scroll.distort2Speed = new Vector2(-1, 0);

		GameObject gui = Make("GUI");
		DemoControls controls = gui.AddComponent<DemoControls>();
		// The gun models are prefabs, so only a copy enters the scene; Program later finds one
		// such copy as "Chicago Typewriter(Clone)".
		controls.GunModels = new[] { Gun("Anti Bandit Gun", true, 50), Gun("Chicago Typewriter", true, 50), Gun("Trench Broom", false, 20) };
		controls.SceneGrounds = new[] { new Material { name = "Sand" }, new Material { name = "Street" }, new Material { name = "Grass" } };
		controls.SceneSkyColors = new[] { new Color(0.8f, 0.7f, 0.5f), new Color(0.3f, 0.3f, 0.4f), new Color(0.5f, 0.7f, 1f) };
		controls.Gangsters = gangsters;
		controls.Officers = officers;
		controls.groundObject = ground;
		// Each GUI line is a child of GUI, so ShootingTarget's BroadcastMessage to the root object
		// "/GUI" reaches these lines' components too.
		GUIText Line(string name) => Make(name, gui.transform).AddComponent<GUIText>();
		controls.nameGuitext = Line("Name");
		controls.titleGuitext = Line("Title");
		controls.rpmGuitext = Line("Rounds");
		controls.accuracyText = Line("Accuracy");
		controls.reactionSpeedText = Line("ReactionTime");
		// There are five strings, and ShootingTarget caps the seconds at Length - 1 = 4. A first
		// hit after 7.5 s shows "4 s or more"; one after 0.8 s truncates to 0 and shows "under 1
		// s".
		controls.reactionStrings = new[] { "under 1 s", "1 s", "2 s", "3 s", "4 s or more" };
	}

	static void Target(Transform group, string name, float x)
	{
		// Targets stand at z 10, tagged ShootingTarget and on layer 9, the only layer in the guns'
		// damage mask.
		GameObject target = Make(name, group, x, 0.1f, 10, "ShootingTarget", Targets);
		Box(target, 1, 2, 0.1f);
		Paint(target, Color.white, new Texture2D(64, 64));
		target.AddComponent<ShootingTarget>();
	}

	static GameObject Gun(string name, bool drum, int rounds)
	{
		// The gun is a prefab, so its part children are outside the scene until the whole prefab
		// is copied.
		GameObject gun = Engine.Prefab(name);
		gun.AddComponent<AudioSource>();
		TommyGun_action action = gun.AddComponent<TommyGun_action>();
		TommyGun_controls controls = gun.AddComponent<TommyGun_controls>();
		Transform Part(string part, float x, float y, float z, bool click = true)
		{
			// Parts sit on layer 8 with an audio source. Clickable parts get a 0.04-unit box so a
			// mouse ray can hit them; the others get no collider.
			GameObject g = Make(part, gun.transform, x, y, z, layer: Player);
			g.AddComponent<AudioSource>();
			if (click) Box(g, 0.04f, 0.04f, 0.04f);
			return g.transform;
		}
		ParticleSystem Particles(string part) => Make(part, gun.transform).AddComponent<ParticleSystem>();
		action.GunName = name;
		// For example, Gun("Trench Broom", false, 20) gets the title "Box magazine, 20 rounds".
		action.GunTitle = (drum ? "Drum magazine, " : "Box magazine, ") + rounds + " rounds";
		action.DrumMagazine = drum;
		action.MagazineRounds = rounds;
		action.Magazine = Part("Magazine", 0, 0, 0);
		action.Actuator = Part("Actuator", 0.2f, 0.1f, 0.055f);
		action.FixedStock = Part("FixedStock", -0.2f, -0.1f, 0);
		action.HandGrip = Part("HandGrip", -0.1f, 0, 0);
		action.RearSight = Part("RearSight", 0.1f, 0.15f, 0);
		action.RearSight.localEulerAngles = new Vector3(359, 0, 0);
		action.PistolTrigger = Part("PistolTrigger", -0.25f, 0.15f, 0);
		action.PistolTrigger.localEulerAngles = new Vector3(359, 0, 0);
		action.altFireSoundObject = Part("AltFireSound", 0, 0, 0, false);
		action.ricochetObject = Part("Ricochet", 0, 0, 0, false);
		action.bulletPoint = Part("ShellPoint", 0.05f, 0.05f, 0, false);
		action.bulletExit = Part("Muzzle", 0, 0.05f, -0.5f, false);
		action.mainTransform = Make("Body", gun.transform).transform;
		action.parentTransform = gun.transform;
		action.Shell = Body("Shell");
		action.mountingAudio = Clips("mount", "unmount");
		action.actuatorAudio = Clips("actuator back", "actuator forward");
		action.triggerAndKnobsAudio = Clips("dry click");
		action.bulletAndShellAudio = Clips("shell");
		action.ricochetsAudio = Clips("ricochet 1", "ricochet 2");
		action.bulletHoleTex = new Texture2D(32, 32);
		action.bulletHoleGround = Engine.Prefab("BulletHole");
		action.hitBlood = Engine.Prefab("Blood");
		action.hitDust = Engine.Prefab("Dust");
		action.hitDust.AddComponent<ParticleSystem>();
		action.hitDust.AddComponent<Renderer>();
		action.gunSmoke = Particles("GunSmoke");
		action.barrelSmoke = Particles("BarrelSmoke");
		action.barrelSpark = Particles("BarrelSpark");
		// Because << binds tighter than |, this is 1 | 512 = 513. Bullets stop on layer 0 (ground
		// and walls) and on layer 9 (targets), but only layer 9 takes damage.
		action.bullet_layerMask = 1 | 1 << Targets;
		action.damage_layerMask = 1 << Targets;
		controls.SightCamSlot = Make("SightCamSlot", gun.transform, 0, 0.12f, 0.2f).transform;
		controls.ExploreText = "Arrows turn the gun; click a part to work it.";
		controls.ActionText = "Move the mouse to aim; Space or the trigger fires.";
		return gun;
	}

	// ---- The shark game ----

	static void Scene9()
	{
		// Scene9 builds the shared level with the player at (0, 1, 0), then one awake shark 15
		// units ahead, tagged Target on layer 9.
		Level(new Vector3(0, 1, 0));
		Shark(Make("Shark", null, 0, 0.5f, 15, "Target", Targets), true);
		// The fields are set in order: weapon name, tag of the held gun, inventory index and
		// rounds. Indexes 1 and 2 equal the Activator_Script key codes that MakePlayer gives the
		// pistol and the AK.
		Pickup("PistolPickup", -2, 1, 3).AddComponent<PickUP_Scr>().Set("PISTOL", "Pistol", 1, 20);
		Pickup("AKPickup", 2, 1, 3).AddComponent<PickUP_Scr>().Set("AK47", "AK", 2, 30);
		AmmoScr ammo = Pickup("AKAmmo", 4, 1, 3).AddComponent<AmmoScr>();
		(ammo.name, ammo.go_tag, ammo.my_index, ammo.ammo) = ("AK47", "AK", 2, 60);
		Box(Make("HealthPack", null, 5, 1, 0, "Health"), 0.5f, 0.5f, 0.5f, true);
		Box(Make("Window", null, -6, 1, 6, "Glass"), 2, 2, 0.1f);
		Box(Make("GasTank", null, 3, 1, -2, "Tank"), 0.5f, 1, 0.5f);
		GameObject platform = Make("Platform", null, 10, 0.2f, -10, "RelativeMove");
		Box(platform, 3, 0.2f, 3);
		MoveScr move = platform.AddComponent<MoveScr>();
		move.targets = new[] { Make("Stop1", null, 10, 0.2f, -20).transform, Make("Stop2", null, 10, 0.2f, -10).transform };
		move.speed = 0.02f;
		move.loop = true;
		doorscr door = Make("Door", null, -10, 1, 10).AddComponent<doorscr>();
		(door.dist, door.targetdistx) = (3, 2);
		Box(Make("KillZone", null, 0, -10, 0), 400, 2, 400, true).gameObject.AddComponent<destructascr>().destrig = true;
		// Program walks the player into this trigger at z 40; its LoadLevel names Scene10 as the
		// next level.
		GameObject checkpoint = Make("Checkpoint", null, 0, 1, 40);
		Box(checkpoint, 4, 4, 1, true);
		checkpoint.AddComponent<LoadLevel>().nextlevel = "Scene10";
	}

	static void Scene10()
	{
		// Scene10 reuses Level, so the ground, HUD, time, inventory, save control and player are
		// all rebuilt, and this player is handed to NadoScr.
		Transform player = Level(new Vector3(0, 1, 0)).transform;
		// The canvas can be found because Level has just built it; searches already see objects
		// made during a build.
		Text health = Make("SHealth", GameObject.FindWithTag("Canvass").transform, tag: "SHealth").AddComponent<Text>();
		GameObject nado = Make("Sharknado", null, 0, 1, 50, "Sharknado");
		NadoScr moves = nado.AddComponent<NadoScr>();
		moves.player = player;
		moves.targets = new[] { Make("Way1", null, 30, 1, 50).transform, Make("Way2", null, -30, 1, 50).transform };
		// The shark here is a prefab handed to NadoScr, so it is not itself in the scene: no
		// search finds it and it gets no callbacks.
		GameObject shark = Engine.Prefab("Shark");
		shark.tag = "Target";
		shark.layer = Targets;
		Shark(shark, false);
		moves.shark = shark.transform;
		moves.mask_linecast = 1;
		SharknadoScr life = nado.AddComponent<SharknadoScr>();
		life.health = 30;
		life.BOOM = Blank("Boom");
		life.text2 = Blank("SharknadoDownText");
		life.text2.gameObject.AddComponent<Text>().text = "YOU BEAT THE SHARKNADO";

		GameObject turret = Make("Minigun", null, 20, 1, 20);
		turret.transform.rotation = Quaternion.Euler(0, 90, 0);
		MInigun_Scr minigun = turret.AddComponent<MInigun_Scr>();
		minigun.par = turret.transform;
		minigun.sphere = Make("Barrel", turret.transform, 0, 0, 1).transform;
		minigun.sparks = Blank("Sparks");
		minigun.glass_particle = Blank("GlassShards");
		minigun.muzzleflash = Blank("MuzzleFlash");
		minigun.mask_linecast = 1;

		ObjectFling fling = Make("Flinger", null, -20, 1, 20).AddComponent<ObjectFling>();
		GameObject crate = Engine.Prefab("Crate");
		crate.tag = "Movable";
		crate.AddComponent<Rigidbody>();
		fling.objs = new[] { crate.transform };
	}

	static GameObject Pickup(string name, float x, float y, float z) => Make(name, null, x, y, z);

	static void Set(this PickUP_Scr pickup, string name, string tag, int index, int ammo) =>
		(pickup.name, pickup.go_tag, pickup.my_index, pickup.ammo) = (name, tag, index, ammo);

	/// <summary>What every level holds: ground, HUD, time, inventory, save control and the player.</summary>
	static GameObject Level(Vector3 start)
	{
		// The ground is 200 by 200 and one unit thick, with its top at y 0, one unit below the
		// player's start.
		Box(Make("Ground", null, 0, -0.5f, 0), 200, 1, 200);
		// The tag is spelled "Canvass", and Scene10 finds the canvas by exactly that spelling.
		GameObject canvas = Make("Canvas", tag: "Canvass");
		Text Hud(string tag) => Make(tag, canvas.transform, tag: tag).AddComponent<Text>();
		Hud("AmmoHUD");
		Hud("ReloadHUD");
		ClearOutScr clear = Make("AlertClear", canvas.transform).AddComponent<ClearOutScr>();
		(clear.my_tex, clear.time) = (Hud("AlertTex"), 2);
		GameObject crosshair = Make("Crosshair", canvas.transform);
		crosshair.AddComponent<RawImage>();
		crosshair.AddComponent<RMBhide>();
		Time_Scr time = Make("Time", tag: "Time").AddComponent<Time_Scr>();
		(time.tex, time.tex2) = (new Texture2D(1, 1) { name = "SlowTime" }, new Texture2D(1, 1));
		WeaponInventory inventory = Make("Inventory", tag: "Gun_Save").AddComponent<WeaponInventory>();
		inventory.inventory = new[] { 0 };
		// The save control lists the gun tags to keep, matching the tags that Gun gives the pistol
		// and the AK.
		Make("SaveControl", tag: "SaveCont").AddComponent<SaveScr>().tags = new[] { "Pistol", "AK" };
		return MakePlayer(start);
	}

	public static GameObject MakePlayer(Vector3 at)
	{
		// The player sits on layer 8, outside the guns' masks, and is tagged Player so FindWithTag
		// can find it.
		GameObject player = Make("Player", null, at.x, at.y, at.z, "Player", Player);
		CapsuleCollider capsule = player.AddComponent<CapsuleCollider>();
		player.AddComponent<Rigidbody>().isKinematic = true;
		player.AddComponent<AudioSource>();
		Health_Scr health = player.AddComponent<Health_Scr>();
		health.hitsound = new AudioClip { name = "bite" };
		(health.h1, health.h2, health.h3) = (new Texture2D(1, 1) { name = "h1" }, new Texture2D(1, 1) { name = "h2" }, new Texture2D(1, 1) { name = "h3" });
		FirstPersonCharacter character = player.AddComponent<FirstPersonCharacter>();
		Crouch_Scr crouch = player.AddComponent<Crouch_Scr>();
		(crouch.controller, crouch.c_scr, crouch.crouch_ht, crouch.c_run, crouch.c_walk) = (capsule, character, 1, 4, 2);
		player.AddComponent<DestroyIfDuplicate>();
		player.AddComponent<MenuRett>();

		Transform cam = Make("MainCamera", player.transform, 0, 0.6f, 0, "MainCamera").transform;
		cam.gameObject.AddComponent<Camera>();
		// Gun reads these four poses by index in the order PointRun, PointHip, PointSights,
		// PointPoint, so reordering the array swaps them.
		Transform[] poses = { Make("PointRun", cam, 0.3f, -0.5f, 0.2f).transform, Make("PointHip", cam, 0.25f, -0.25f, 0.5f).transform,
			Make("PointSights", cam, 0, -0.15f, 0.4f).transform, Make("PointPoint", cam, 0.1f, -0.2f, 0.5f).transform };
		// The pistol uses key 1, is semi-automatic, holds 6 in the magazine and 80 in reserve, and
		// deals 34 damage. The AK uses key 2, is automatic, holds 30 and 90, and deals 25.
		Gun(cam, poses, "Pistol", 1, "PISTOL", false, 6, 80, 34);
		Gun(cam, poses, "AK", 2, "AK47", true, 30, 90, 25);

		Tank_Scr tank = Make("HeldTank", cam).AddComponent<Tank_Scr>();
		tank.gameObject.AddComponent<Renderer>().enabled = false;
		(tank.parent, tank.point1, tank.point2, tank.pointmake) = (cam, Make("TankUp", cam, 0.3f, -0.3f, 0.6f).transform,
			Make("TankDown", cam, 0.3f, -2, 0.6f).transform, Make("TankThrow", cam, 0, 0, 2.5f).transform);
		// The tank that gets thrown is a separate prefab body with a box and the Tank tag, like
		// Scene9's gas tank.
		tank.tank_rigid = Body("ThrownTank").transform;
		tank.tank_rigid.tag = "Tank";
		Box(tank.tank_rigid.gameObject, 0.5f, 1, 0.5f);
		return player;
	}

	static void Gun(Transform cam, Transform[] poses, string tag, int key, string name, bool auto, int magazine, int reserve, int damage)
	{
		// Each gun object carries its own tag, which Program, SaveScr's list and the pickups all
		// use to find it.
		GameObject gun = Make(tag, cam, tag: tag);
		Animation animation = gun.AddComponent<Animation>();
		// These clip names must equal the run_anim, fire_anim and reload_anim strings set below.
		animation.AddClip("Run", 0.5f);
		animation.AddClip("Fire", 0.4f);
		animation.AddClip("Reload", 1);
		gun.AddComponent<AudioSource>();
		gun.AddComponent<Light>().enabled = false;
		PistolScript pistol = gun.AddComponent<PistolScript>();
		(pistol.run_anim, pistol.fire_anim, pistol.reload_anim) = ("Run", "Fire", "Reload");
		(pistol.gunname, pistol.auto, pistol.full_ammo, pistol.ammo, pistol.totalammo, pistol.damage) = (name, auto, magazine, magazine, reserve, damage);
		(pistol.PointRun, pistol.PointHip, pistol.PointSights, pistol.PointPoint) = (poses[0], poses[1], poses[2], poses[3]);
		pistol.anim_cont = Make("Model", gun.transform).transform;
		pistol.sphere = Make("Muzzle", gun.transform, 0, 0, 0.5f).transform;
		(pistol.shoot, pistol.reload) = (new AudioClip { name = name + " shot" }, new AudioClip { name = name + " reload" });
		(pistol.tex1, pistol.tex2) = (new Texture2D(1, 1) { name = "PointOverlay1" }, new Texture2D(1, 1) { name = "PointOverlay2" });
		(pistol.smoke, pistol.sparks, pistol.muzzleflash, pistol.glass_particle) = (Blank("Smoke"), Blank("Sparks"), Blank("MuzzleFlash"), Blank("GlassShards"));
		pistol.shellPoint = Make("ShellPoint", gun.transform, 0.05f, 0, 0.1f).transform;
		pistol.shell = Body("Shell");
		pistol.tracer = Body("Tracer").transform;
		pistol.explosion = Blank("Explosion");
		pistol.explosion.gameObject.AddComponent<ExplosionDamage>();
		pistol.mask_linecast = 1;
		// Automatic guns spread four times as wide: 0.04 against 0.01.
		pistol.inaccuracy = auto ? 0.04f : 0.01f;
		Activator_Script activator = gun.AddComponent<Activator_Script>();
		(activator.key_code, activator.tex) = (key, name);
	}

	/// <summary>
	/// The shark is a 0.6 by 0.6 by 1.5 box, turned 180 degrees about y so it faces -z, toward the
	/// player's start.
	/// </summary>
	static void Shark(GameObject shark, bool awake)
	{
		Box(shark, 0.6f, 0.6f, 1.5f);
		shark.transform.rotation = Quaternion.Euler(0, 180, 0);
		Rigidbody body = shark.AddComponent<Rigidbody>();
		(body.isKinematic, body.mass) = (true, 20);
		SharkScript script = shark.AddComponent<SharkScript>();
		// The shark is disabled in Scene10's prefab, so it gets no Start or Update; Scene9's shark
		// is enabled.
		script.enabled = awake;
		(script.jumpPower, script.vect, script.mask_linecast, script.mask_ground, script.all) = (4, new Vector3(0, 0, 1), 1, 1, ~0);
		(script.spurt, script.splat, script.glass_particle) = (Blank("Spurt"), Blank("Splat"), Blank("GlassShards"));
		script.chunks = Blank("Chunks");
		for (int i = 0; i < 3; i++)
		{
			// This makes three chunk children at local x -0.3, 0 and 0.3, each with its own body,
			// under the Chunks placeholder.
			GameObject chunk = Make("Chunk", script.chunks, i * 0.3f - 0.3f, 0, 0, "Chunk");
			chunk.AddComponent<Rigidbody>();
			chunk.AddComponent<Chunk_Scr>();
		}
	}
}
