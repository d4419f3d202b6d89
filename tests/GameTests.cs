/*
 * Plays the shark game's scenes through xUnit facts and checks the player, weapons, enemies and
 * level scripts. Level loads a scene and keeps the Player-tagged object in player; Health reads
 * Health_Scr from that object on each access, so it follows a player that Replace has swapped in.
 * Arm gives the player a weapon through WeaponInventory.AddWep and returns the PistolScript found
 * by its tag; Aim and Put set up targets in front of it. Session's constructor resets the engine
 * before every fact.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class GameTests : Session
{
	GameObject player;
	Health_Scr Health => player.GetComponent<Health_Scr>();

	/// <summary>
	/// After loading, the scene gets two steps before the player is looked up.
	/// </summary>
	void Level(string scene = "Scene9")
	{
		Engine.Load(scene);
		Step(2);
		player = GameObject.FindWithTag("Player");
	}

	/// <summary>
	/// AddWep is given the weapon id, 0 and an empty label, and then sixty steps pass before the
	/// tagged gun is returned; the facts use id 1 for the pistol and 2 for the AK.
	/// </summary>
	PistolScript Arm(string tag, int id)
	{
		Tagged<WeaponInventory>("Gun_Save").AddWep(id, 0, "");
		Step(60);
		return Tagged<PistolScript>(tag);
	}

	static void Aim(PistolScript gun, Vector3 at)
	{
		// The camera is turned to look from the gun's sphere toward the target.
		for (int i = 0; i < 3; i++) Camera.main.transform.rotation = Quaternion.LookRotation(at - gun.sphere.position);
	}

	static GameObject Put(string name, Vector3 at, string tag = "Untagged")
	{
		// Builds a 1×1×1 box at the given place with the given tag.
		GameObject g = Scenes.Make(name, null, at.x, at.y, at.z, tag);
		Scenes.Box(g, 1, 1, 1);
		return g;
	}

	[Fact]
	public void G1_Menu()
	{
		Engine.Load("MenuScene");
		// With curlevel at 2, LoadGame opens Scene10; NewGame opens Scene9 and deletes the key;
		// with no prefs, LoadGame stays on level 0.
		PlayerPrefs.SetInt("curlevel", 2);
		Find<MenuScr>("Menu").LoadGame();
		Step();
		Assert.Equal("Scene10", Application.loadedLevelName);
		Hold(KeyCode.Escape);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Find<MenuScr>("Menu").NewGame();
		Step();
		Assert.Equal("Scene9", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("curlevel"));
		PlayerPrefs.DeleteAll();
		Engine.Load("MenuScene");
		Find<MenuScr>("Menu").LoadGame();
		Step();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void G2_GunFiring()
	{
		Level();
		PistolScript gun = Arm("Pistol", 1);
		// The HUD shows name:magazine/reserve.
		Assert.Equal("PISTOL:6/80", Hud("AmmoHUD"));
		SharkScript shark = Find<SharkScript>("Shark");
		(shark.enabled, shark.cansee, shark.GetComponent<Rigidbody>().velocity) = (false, true, Vector3.zero);
		// The shark is disabled, made to see the player and stopped, so after the shot its
		// velocity comes only from the knockback.
		Aim(gun, shark.transform.position);
		float distance = Vector3.Distance(gun.sphere.position, shark.transform.position);
		Press(0);
		Assert.Equal(5, gun.ammo);
		Assert.True(Heard("PISTOL shot") && gun.GetComponent<Light>().enabled);
		Assert.All(new[] { "Smoke(Clone)", "Sparks(Clone)", "Tracer(Clone)", "MuzzleFlash(Clone)", "Spurt(Clone)" }, n => Assert.NotNull(GameObject.Find(n)));
		Assert.Equal(66, shark.health);
		// Speed is (knockback + 2·(distance − 0.75)) / 20 · fixedDeltaTime; for knockback 10 at
		// 5.75 units that is 20 / 20 · 0.024 = 0.024.
		Assert.Equal((gun.knockback + 2 * (distance - 0.75f)) / 20 * Time.fixedDeltaTime, shark.GetComponent<Rigidbody>().velocity.magnitude, 2);
		Assert.False(shark.GetComponent<Rigidbody>().isKinematic);
		Step(5);
		Assert.False(gun.GetComponent<Light>().enabled);
		// With can_reload off, the HUD shows only the weapon's name.
		gun.can_reload = false;
		Step();
		Assert.Equal("PISTOL", Hud("AmmoHUD"));
	}

	[Fact]
	public void G2_AutomaticFireSpreadAndWhatShotsDo()
	{
		Level();
		PistolScript ak = Arm("AK", 2);
		// With factor 0.05 the spread reaches 0.15 while the trigger is held, and it returns to 0
		// after release.
		ak.sus_factor = 0.05f;
		Vector3 ahead = ak.sphere.position + Camera.main.transform.forward * 5;
		// A kinematic Movable crate in the line of fire stops being kinematic once it is hit.
		GameObject crate = Put("Crate", ahead, "Movable");
		crate.AddComponent<Rigidbody>().isKinematic = true;
		Engine.buttons.Add(0);
		Step(60);
		Assert.InRange(30 - ak.ammo, 8, 9);
		Assert.Equal(0.15f, ak.sus_cumulative, 3);
		Assert.False(crate.GetComponent<Rigidbody>().isKinematic);
		Engine.buttons.Clear();
		Step(10);
		Assert.Equal(0, ak.sus_cumulative);
		ak.auto_anim = true;
		Press(0, 60);
		// With auto_anim on, one press adds a single round to the count.
		Assert.InRange(30 - ak.ammo, 9, 10);

		Object.Destroy(crate);
		GameObject tank = Put("Tank", ahead, "Tank"), glass = Put("Glass", ahead + Vector3.up * 3, "Glass");
		Press(0);
		// A destroyed object converts to false.
		Assert.False(tank);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Camera.main.transform.rotation = Quaternion.LookRotation(glass.transform.position - ak.sphere.position);
		ak.auto_anim = false;
		// The glass three units up is hit within 120 steps and destroyed.
		Press(0, 120);
		Assert.False(glass);
	}

	[Fact]
	public void G3_Reload()
	{
		Level();
		PistolScript gun = Arm("Pistol", 1);
		gun.ammo = 1;
		Press(0);
		Step();
		Assert.Equal("RELOADING", Hud("ReloadHUD"));
		Step(60);
		// An automatic reload after the last round moves 6 rounds from the reserve: 80 → 74.
		Assert.Equal((6, 74), (gun.ammo, gun.totalammo));
		Assert.Equal("", Hud("ReloadHUD"));
		gun.ammo = 3;
		Hold(KeyCode.R);
		Step(60);
		// R reloads a partly full magazine, taking only the 3 missing rounds: 74 → 71.
		Assert.Equal((6, 71), (gun.ammo, gun.totalammo));
	}

	[Fact]
	public void G3_ReloadFromASmallOrEmptyReserve()
	{
		Level();
		PistolScript gun = Arm("Pistol", 1);
		(gun.ammo, gun.totalammo) = (0, 4);
		// With only 4 rounds in reserve, the reload takes all of them; with an empty reserve, NO
		// AMMO shows and nothing changes.
		Step(90);
		Assert.Equal((4, 0), (gun.ammo, gun.totalammo));
		gun.ammo = 0;
		Step(90);
		Assert.Equal("NO AMMO", Hud("ReloadHUD"));
		Assert.Equal((0, 0), (gun.ammo, gun.totalammo));
	}

	[Fact]
	public void G4_PosesAndPointMode()
	{
		Level();
		SharkScript shark = Find<SharkScript>("Shark");
		(shark.enabled, shark.GetComponent<Rigidbody>().isKinematic) = (false, true);
		// The shark is frozen so it stays put as the point-mode target.
		PistolScript gun = Arm("Pistol", 1);
		// Each pose is reached within sixty steps, to within 0.01 units.
		void Pose(Transform point) { Step(60); Assert.True(Vector3.Distance(gun.transform.position, point.position) < 0.01f); }
		Engine.keys.Add(KeyCode.LeftShift);
		Pose(gun.PointRun);
		Engine.keys.Clear();
		Engine.buttons.Add(1);
		Pose(gun.PointSights);
		Engine.buttons.Clear();
		Pose(gun.PointHip);
		Camera.main.transform.LookAt(shark.transform.position);
		Time_Scr meter = Tagged<Time_Scr>("Time");
		float before = meter.regen_place;
		Engine.buttons.Add(2);
		Step(2);
		// Point mode drains nothing here: two steps add 2 · (100 − 50) · 1.2 / 60 = 2.0 to the
		// meter.
		Assert.Equal(before + 2 * (100 - 50) * 1.2f / 60, meter.regen_place, 2);
		Assert.Equal(shark.gameObject, gun.closest_go);
		Assert.Contains(Engine.drawn, d => d.texture && d.texture.name.StartsWith("PointOverlay"));
		Pose(gun.PointPoint);
	}

	[Fact]
	public void G4_PointModeLockedUntilTheMeterIsBackAt250()
	{
		Level();
		PistolScript gun = Arm("Pistol", 1);
		Time_Scr meter = Tagged<Time_Scr>("Time");
		// At half speed, twenty steps of point mode drain the meter from 5 to zero or below.
		Time.timeScale = 0.5f;
		meter.regen_place = 5;
		Engine.buttons.Add(2);
		Step(20);
		Assert.True(meter.regen_place <= 0);
		Time.timeScale = 1.2f;
		Step(60);
		Assert.InRange(meter.regen_place, 100, 249);
		// Back at 1.2 speed the meter recovers into 100–249, yet no overlay is drawn until it
		// reaches 250.
		Assert.DoesNotContain(Engine.drawn, d => d.texture);
		meter.regen_place = 250;
		Step();
		Assert.Contains(Engine.drawn, d => d.texture);
	}

	[Fact]
	public void G5_WeaponInventory()
	{
		Level();
		WeaponInventory inventory = Tagged<WeaponInventory>("Gun_Save");
		PistolScript pistol = Arm("Pistol", 1), ak = Arm("AK", 2);
		Assert.Equal(new[] { 1, 2 }, inventory.inventory);
		Assert.Equal(2, inventory.GunSel);
		Assert.True(ak.enabled && !pistol.enabled);
		// The deselected pistol is disabled and parked at y -100.
		Assert.Equal(-100, pistol.transform.position.y);
		Assert.Equal("AK47:30/90", Hud("AmmoHUD"));
		Engine.keys.Add(KeyCode.Tab);
		Step();
		Assert.Equal(1, inventory.GunSel);
		Assert.True(pistol.enabled && !ak.enabled);
		// Tab selects the pistol and places it at its run point.
		Assert.Equal(pistol.PointRun.position, pistol.transform.position);
		Engine.keys.Clear();
		Step();
		Assert.Equal("PISTOL:6/80", Hud("AmmoHUD"));
		Activator_Script activator = ak.GetComponent<Activator_Script>();
		(activator.key_code, activator.chgtext, activator.tex) = (-987, true, "RIFLE");
		// With these activator values, the AK is enabled next to the pistol and its HUD text
		// replaces the ammo count.
		Step();
		Assert.True(pistol.enabled && ak.enabled);
		Assert.Equal("RIFLE", Hud("AmmoHUD"));
	}

	[Fact]
	public void G5_AddingAWeaponAlreadyHeldShowsItsAmmo()
	{
		Level();
		WeaponInventory inventory = Tagged<WeaponInventory>("Gun_Save");
		inventory.AddWep(1, 20, "PISTOL");
		inventory.AddWep(1, 20, "PISTOL");
		// Adding an id that is already held keeps a single entry and shows only the ammo gained.
		Assert.Equal(new[] { 1 }, inventory.inventory);
		Assert.Equal("PISTOL AMMO +20", Hud("AlertTex"));
	}

	[Fact]
	public void G6_Pickups()
	{
		Level();
		player.transform.position = new Vector3(-2, 1, 2);
		Hold(KeyCode.E);
		Assert.Equal("GRABBED PISTOL", Hud("AlertTex"));
		// At this spot, E grabs the pistol pickup and removes it.
		Assert.Equal(100, Tagged<PistolScript>("Pistol").totalammo);
		Assert.Equal(new[] { 1 }, Tagged<WeaponInventory>("Gun_Save").inventory);
		Assert.Null(GameObject.Find("PistolPickup"));
		player.transform.position = new Vector3(4, 1, 2);
		Hold(KeyCode.E);
		Assert.Equal("AK47 AMMO +60", Hud("AlertTex"));
		// The AK ammo pickup adds 60 to the reserve (90 → 150) and is removed, while the AK weapon
		// pickup stays.
		Assert.Equal(150, Tagged<PistolScript>("AK").totalammo);
		Assert.Null(GameObject.Find("AKAmmo"));
		Assert.NotNull(GameObject.Find("AKPickup"));
	}

	[Fact]
	public void G7_Sharks()
	{
		Level();
		SharkScript shark = Find<SharkScript>("Shark");
		// On load the shark already sees the player and is jumping toward -z.
		Assert.True(shark.cansee && shark.jumping);
		Assert.True(shark.GetComponent<Rigidbody>().velocity.z < 0);
		// Placed just ahead of the player, turned round and with no jump power, the shark bites on
		// the next step.
		shark.transform.position = new Vector3(0, 1, 1.6f);
		(shark.transform.rotation, shark.jumpPower) = (Quaternion.Euler(0, 180, 0), 0);
		Step();
		// A bite takes 25 health and widens the field of view to 100.
		Assert.Equal(75, Health.health, 1);
		Assert.Equal(100, Camera.main.fieldOfView);
		Assert.True(Heard("bite"));
		Step(45);
		Assert.True(Health.health > 75);
		Step(20);
		// Health regrows above 75 within 45 steps; a second bite within 20 more takes it below 60.
		Assert.True(Health.health < 60);
		GameObject glass = Put("Glass", new Vector3(0, 1, 0.4f), "Glass");
		Step();
		// Glass between shark and player is shattered into GlassShards.
		Assert.False(glass);
		Assert.NotNull(GameObject.Find("GlassShards(Clone)"));
		Replace();
		Step(70);
		// Bites still reach the player that Replace makes.
		Assert.True(Health.health < 100);
	}

	// A player that is replaced, as a reload or a duplicate's removal does, at the same place.
	void Replace()
	{
		// The step after Destroy lets the old player go before a new one is made at the same
		// place.
		Vector3 at = player.transform.position;
		Object.Destroy(player);
		Step();
		player = Scenes.MakePlayer(at);
	}

	[Fact]
	public void G7_DamageKnockbackDeathAndChunks()
	{
		Level();
		SharkScript shark = Find<SharkScript>("Shark");
		(shark.cansee, shark.transform.position) = (false, new Vector3(30, 5, 30));
		// The shark is moved away and made blind so only TakeDamage acts on it.
		Rigidbody body = shark.GetComponent<Rigidbody>();
		body.velocity = Vector3.zero;
		shark.TakeDamage(40);
		Assert.Equal(60, shark.health);
		// Damage pushes it along -z at 20 · fixedDeltaTime, which is -0.48 at 0.024.
		Assert.Equal(-20 * Time.fixedDeltaTime, body.velocity.z, 3);
		Assert.NotNull(GameObject.Find("Spurt(Clone)"));
		shark.TakeDamage(60);
		Step();
		// Reaching zero health destroys it after a step and leaves three unparented Chunk pieces
		// flung outward.
		Assert.False(shark);
		Assert.NotNull(GameObject.Find("Splat(Clone)"));
		GameObject[] chunks = GameObject.FindGameObjectsWithTag("Chunk");
		Assert.Equal(3, chunks.Length);
		Assert.All(chunks, c => Assert.Null(c.transform.parent));
		Assert.Contains(chunks, c => c.GetComponent<Rigidbody>().velocity.x > 0);
		Assert.Contains(chunks, c => c.GetComponent<Rigidbody>().velocity.z > 0);
	}

	[Fact]
	public void G8_Sharknado()
	{
		Level("Scene10");
		NadoScr nado = Find<NadoScr>("Sharknado");
		Assert.Equal("'NADO HEALTH: 30", Hud("SHealth"));
		Vector3 start = nado.transform.position;
		Step();
		// The nado moves 3 units per second: 3 · deltaTime per step.
		Assert.Equal(3 * Time.deltaTime, Vector3.Distance(start, nado.transform.position), 3);
		(nado.t_index, nado.transform.position) = (1, nado.targets[1].position);
		// On reaching targets[1], t_index goes back to 0.
		Step();
		Assert.Equal(0, nado.t_index);
		Time.timeScale = 0;
		// At time scale 0 no shark is spawned in 600 steps.
		Step(600);
		Assert.Null(GameObject.Find("Shark(Clone)"));
		Time.timeScale = 1.2f;
		for (int i = 0; i < 600 && !GameObject.Find("Shark(Clone)"); i++) Step();
		GameObject shark = GameObject.Find("Shark(Clone)");
		Assert.True(shark.GetComponent<SharkScript>().enabled);
		// A spawned shark is enabled and launched within 30 degrees of the player's direction.
		Assert.True(Vector3.Angle(shark.GetComponent<Rigidbody>().velocity, player.transform.position - shark.transform.position) < 30);
		nado.GetComponent<SharknadoScr>().health = 0;
		Step();
		Assert.Equal("SHARKNADO DESTROYED!", Hud("AlertTex"));
		Assert.Null(GameObject.Find("Sharknado"));
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
		// At zero health the nado is removed, and a Boom and a down text parented to Canvas are
		// left.
		Assert.Equal("Canvas", GameObject.Find("SharknadoDownText(Clone)").transform.parent.name);
	}

	[Fact]
	public void G9_Explosions()
	{
		Level("Scene10");
		Vector3 at = player.transform.position;
		GameObject shark = Object.Instantiate(Find<NadoScr>("Sharknado").shark, at + Vector3.forward * 3, Quaternion.identity).gameObject;
		Object.Instantiate(Tagged<PistolScript>("Pistol").explosion, at, Quaternion.identity);
		Step();
		// An explosion at the player destroys a shark 3 units away, takes 20 from the player and
		// 10 from the sharknado (30 → 20).
		Assert.False(shark);
		Assert.Equal(80, Health.health, 0);
		Assert.Equal(20, Find<SharknadoScr>("Sharknado").health);
		Assert.Equal("SHARKNADO DAMAGED!", Hud("AlertTex"));
		player.transform.position += Vector3.right * 7;
		Object.Instantiate(Tagged<PistolScript>("Pistol").explosion, at, Quaternion.identity);
		Step();
		// Seven units away, the player takes no damage, and health has regrown above 80.
		Assert.True(Health.health > 80);
	}

	[Fact]
	public void G10_GasTank()
	{
		Level();
		player.transform.position = new Vector3(3, 0.5f, -3.2f);
		Tank_Scr held = Find<Tank_Scr>("HeldTank");
		Hold(KeyCode.F);
		Assert.Null(GameObject.Find("GasTank"));
		// F at this spot picks up the tank: the GasTank object goes and the held tank is shown.
		Assert.True(held.has_tank && held.GetComponent<Renderer>().enabled);
		held.pointmake.localPosition = Vector3.forward * 1.5f;
		Hold(KeyCode.F);
		Assert.False(held.has_tank || held.GetComponent<Renderer>().enabled);
		// The second F throws it from pointmake with velocity 200 along z.
		Assert.Equal(new Vector3(0, 0, 200), Find<Rigidbody>("ThrownTank(Clone)").velocity);
	}

	[Fact]
	public void G11_MinigunTurret()
	{
		Level("Scene10");
		MInigun_Scr minigun = Find<MInigun_Scr>("Minigun");
		Step(30);
		// For its first thirty steps the turret does no harm.
		Assert.Equal(100, Health.health);
		(minigun.damage, minigun.transform.rotation) = (7, Quaternion.LookRotation(player.transform.position - minigun.transform.position));
		// Once aimed at the player with damage 7, a burst leaves 93 health and a field of view of
		// 80.
		for (int i = 0; i < 30 && Health.health == 100; i++) Step();
		Assert.Equal((93f, 80f), (Health.health, Camera.main.fieldOfView), new Close());
		Assert.NotNull(GameObject.Find("Sparks(Clone)"));
		// The muzzle flash is parented to the turret.
		Assert.Equal(minigun.transform, GameObject.Find("MuzzleFlash(Clone)").transform.parent);
		GameObject crate = Put("Crate", minigun.sphere.position + minigun.sphere.forward * 2, "Movable");
		(crate.layer, crate.AddComponent<Rigidbody>().isKinematic) = (Scenes.Targets, true);
		// Crates and glass on the Targets layer in front of the sphere are hit like the player:
		// the crate stops being kinematic and the glass breaks.
		Step(10);
		Assert.False(crate.GetComponent<Rigidbody>().isKinematic);
		Object.Destroy(crate);
		GameObject glass = Put("Glass", minigun.sphere.position + minigun.sphere.forward * 2, "Glass");
		glass.layer = Scenes.Targets;
		Step(10);
		Assert.False(glass);

		// A player that is replaced is found again, with its health.
		Replace();
		for (int i = 0; i < 30 && Health.health == 100; i++) Step();
		// After Replace the turret finds the new player and takes it to 93 as well.
		Assert.Equal(93, Health.health, 0);
	}

	[Fact]
	public void G12_ObjectFlinger()
	{
		Level("Scene10");
		Transform flinger = GameObject.Find("Flinger").transform;
		for (int i = 0; i < 200 && !GameObject.Find("Crate(Clone)"); i++) Step();
		Rigidbody crate = Find<Rigidbody>("Crate(Clone)");
		// The crate's velocity is 30 toward the player plus jitter: 15 up and within ±5 sideways.
		Vector3 jitter = crate.velocity - (player.transform.position - flinger.position).normalized * 30;
		Assert.Equal(15, jitter.y, 3);
		Assert.InRange(jitter.x, -5, 5);
		Assert.InRange(crate.angularVelocity.z, -40, 39);
	}

	[Fact]
	public void G13_PlayerHealth()
	{
		Level();
		Health.health = 50;
		Step(60);
		// From 50, health regrows to 56 in sixty steps.
		Assert.Equal(56, Health.health, 1);
		player.transform.position = new Vector3(5, 1, 0);
		Step();
		Assert.Equal(100, Health.health);
		// The health pack at (5, 1, 0) fills health to 100 and is used up.
		Assert.Null(GameObject.Find("HealthPack"));
		Health.health = -1;
		Step();
		Assert.False(player);
		// Below zero the player is destroyed and Scene9 reloads.
		Assert.Equal("Scene9", Application.loadedLevelName);
	}

	[Fact]
	public void G13_OverlayBandsAndAPickupAtFullHealth()
	{
		Level();
		foreach (var (health, overlay) in new[] { (20f, "h3"), (50f, "h2"), (80f, "h1"), (95f, null) })
		{
			Health.health = health;
			Step();
			// Bands: below 50 (20) draws h3, 50 draws h2, 80 draws h1, 95 draws none;
			// SingleOrDefault also fails if two h overlays are drawn.
			Assert.Equal(overlay, Engine.drawn.Where(d => d.texture && d.texture.name.StartsWith("h")).Select(d => d.texture.name).SingleOrDefault());
		}
		Health.health = 100.03f;
		player.transform.position = new Vector3(5, 1, 0);
		Step();
		// Above 100, the pack is not used.
		Assert.NotNull(GameObject.Find("HealthPack"));
	}

	[Fact]
	public void G14_CrouchAndRide()
	{
		// Level's two steps are skipped so the player is on the platform before the scene first
		// updates.
		Engine.Load("Scene9");
		player = GameObject.FindWithTag("Player");
		player.transform.position = new Vector3(10, 1.3f, -10);
		Step(2);
		// Riding the platform at -0.02 z per step for two steps moves the player from -10 to
		// -10.02.
		Assert.Equal(new Vector3(10, 1.3f, -10.02f), player.transform.position);
		CapsuleCollider capsule = player.GetComponent<CapsuleCollider>();
		FirstPersonCharacter speeds = player.GetComponent<FirstPersonCharacter>();
		Hold(KeyCode.C);
		// Crouching halves the capsule height to 1 and the speeds to 4 and 2.
		Assert.Equal((1, 4, 2), (capsule.height, speeds.runSpeed, speeds.walkSpeed));
		float y = player.transform.position.y;
		Hold(KeyCode.C);
		Assert.Equal((2, 8, 4), (capsule.height, speeds.runSpeed, speeds.walkSpeed));
		// Standing back up restores 2, 8 and 4 and raises the player by 0.5, half the height
		// change.
		Assert.Equal(y + 0.5f, player.transform.position.y, 3);
	}

	[Fact]
	public void G14_StandingUpNeedsHeadroom()
	{
		Level();
		Hold(KeyCode.C);
		GameObject ceiling = Put("Ceiling", player.transform.position + Vector3.up * 1.8f);
		Hold(KeyCode.C);
		// A ceiling 1.8 above keeps the player crouched until it is removed.
		Assert.Equal(1, player.GetComponent<CapsuleCollider>().height);
		Object.Destroy(ceiling);
		Step();
		Hold(KeyCode.C);
		Assert.Equal(2, player.GetComponent<CapsuleCollider>().height);
	}

	[Fact]
	public void G15_MovingPlatform()
	{
		Level();
		MoveScr platform = Find<MoveScr>("Platform");
		Assert.Equal(new Vector3(0, 0, -0.02f), platform.movevect);
		platform.transform.position = new Vector3(10, 0.2f, -18.5f);
		Step(2);
		// Placed at z -18.5, the platform turns to targets[1] and reverses; at -11 it turns back
		// to targets[0].
		Assert.Equal(platform.targets[1], platform.target);
		Assert.Equal(new Vector3(0, 0, 0.02f), platform.movevect);
		platform.transform.position = new Vector3(10, 0.2f, -11);
		Step();
		Assert.Equal(platform.targets[0], platform.target);
	}

	[Fact]
	public void G16_Door()
	{
		Level();
		Transform door = GameObject.Find("Door").transform;
		Step(30);
		Assert.Equal(new Vector3(-10, 1, 10), door.position);
		player.transform.position = new Vector3(-10, 1, 8);
		Step(90);
		// With the player 2 units away, the closed door at (-10, 1, 10) slides to (-8, 1, 10)
		// within 90 steps.
		Assert.True(Vector3.Distance(new Vector3(-8, 1, 10), door.position) < 0.01f);
	}

	[Fact]
	public void G17_KillZone()
	{
		Level();
		GameObject crate = Put("Crate", new Vector3(50, -10, 50));
		crate.AddComponent<Rigidbody>();
		Step();
		// A Rigidbody below the kill zone is destroyed; a player is destroyed too, and the level
		// reloads with a new one.
		Assert.False(crate);
		player.transform.position = new Vector3(0, -10, 0);
		Step();
		Assert.False(player);
		Assert.Equal("Scene9", Application.loadedLevelName);
		Assert.NotNull(GameObject.FindWithTag("Player"));
	}

	[Fact]
	public void G17_WithoutDestrigRigidbodiesStay()
	{
		Level();
		Find<destructascr>("KillZone").destrig = false;
		GameObject crate = Put("Crate", new Vector3(50, -10, 50));
		crate.AddComponent<Rigidbody>();
		Step();
		Assert.True(crate);
	}

	[Fact]
	public void G18_CheckpointSaveAndLoad()
	{
		Level();
		Arm("Pistol", 1).ammo = 3;
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		UnityEngine.UI.Text alert = Tagged<UnityEngine.UI.Text>("AlertTex");
		player.transform.position = new Vector3(0, 1, 40);
		Step();
		Assert.Equal("CHECKPOINT!", alert.text);
		// Reaching z 40 saves curlevel 1, posz 40 and the inventory "1", then opens Scene10.
		Assert.Equal((1, 40f, "1"), (PlayerPrefs.GetInt("curlevel"), PlayerPrefs.GetFloat("posz"), PlayerPrefs.GetString("inventory")));
		Assert.Equal("Scene10", Application.loadedLevelName);
		Step();
		player = GameObject.FindWithTag("Player");
		Assert.Equal(90, player.transform.eulerAngles.y, 3);
		// After the load, facing, pistol ammo 3/80 and selection 1 are restored.
		Assert.Equal((3, 80), (Tagged<PistolScript>("Pistol").ammo, Tagged<PistolScript>("Pistol").totalammo));
		Assert.Equal(1, Tagged<WeaponInventory>("Gun_Save").GunSel);
		GameObject second = Scenes.MakePlayer(Vector3.zero);
		Step();
		// A second player made after the load is removed, and the first is kept.
		Assert.False(second);
		Assert.True(player);
	}

	[Fact]
	public void G18_ASaveHoldsEveryWeaponAndTheSelection()
	{
		Level();
		Arm("Pistol", 1);
		Arm("AK", 2);
		Hold(KeyCode.Tab);
		player.transform.position = new Vector3(3, 1, 3);
		Tagged<SaveScr>("SaveCont").SaveGame();
		Engine.Load("Scene10");
		Step();
		WeaponInventory inventory = Tagged<WeaponInventory>("Gun_Save");
		Assert.Equal(new[] { 1, 2 }, inventory.inventory);
		// Both weapons, a length of 2, index 0 and selection 1 come back in the other scene.
		Assert.Equal((2, 0, 1), (inventory.len, inventory.index, inventory.GunSel));
		// The saved place belongs to the level it was saved in.
		Assert.Equal(new Vector3(0, 1, 0), GameObject.FindWithTag("Player").transform.position);
		// Scene9 restores the saved position (3, 1, 3).
		Engine.Load("Scene9");
		Step();
		Assert.Equal(new Vector3(3, 1, 3), GameObject.FindWithTag("Player").transform.position);
	}

	[Fact]
	public void G19_Time()
	{
		Level();
		Time_Scr meter = Tagged<Time_Scr>("Time");
		// Scene9 runs at time scale 1.2 with a fixed step of 0.024.
		Assert.Equal((1.2f, 0.024f), (Time.timeScale, Time.fixedDeltaTime), new Close());
		meter.regen_place = 0;
		Step(60);
		// The meter regrows from 0 to 120 in sixty steps, and the field of view settles at 56.
		Assert.Equal(120, meter.regen_place, 0);
		Assert.Equal(56, Camera.main.fieldOfView, 1);
		Time.timeScale = 0.5f;
		Step();
		Assert.Equal(120, meter.regen_place, 0);
		// At half speed the meter holds, and the SlowTime overlay is drawn.
		Assert.Contains(Engine.drawn, d => d.texture && d.texture.name == "SlowTime");
		GameObject message = Scenes.Make("Message");
		message.AddComponent<MsgDestroy>();
		Press(1);
		Assert.False(message);
		// Button 1 removes the MsgDestroy object and sets the time scale back to 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void G20_HudHelpers()
	{
		Level();
		UnityEngine.UI.Text alert = Tagged<UnityEngine.UI.Text>("AlertTex");
		alert.text = "HELLO";
		Step(80);
		Assert.Equal("HELLO", alert.text);
		Step(30);
		// An alert stays for 80 steps and is cleared by 110.
		Assert.Equal("", alert.text);
		UnityEngine.UI.RawImage crosshair = Find<UnityEngine.UI.RawImage>("Crosshair");
		Engine.buttons.Add(1);
		Step();
		// The crosshair is hidden while button 1 is held and shown again on release.
		Assert.False(crosshair.enabled);
		Engine.buttons.Clear();
		Step();
		Assert.True(crosshair.enabled);
	}
}
