/*
 * Drives the gun demo scene through xUnit facts and checks what its scripts show and do. Demo
 * loads the scene, optionally clicks a gun button, and caches the spawned TommyGun_action in gun.
 * Action and Fire build on it to enter action mode, aim with the mouse and hold Space. Session's
 * constructor runs before every fact and zeroes DemoControls.allShots and allHits, so the shot
 * counters the facts compare always start from zero. Close lets Assert.Equal compare pairs of
 * floats within a tolerance.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class DemoTests : Session
{
	/// <summary>
	/// Set by Demo, and again by D2 after it switches models; facts read its part transforms to
	/// click on them.
	/// </summary>
	TommyGun_action gun;

	/// <summary>
	/// setup runs after the load but before the first Step, so edits it makes, such as D9 painting
	/// a prefab's texture, are in place before the scene first updates.
	/// </summary>
	void Demo(string button = null, System.Action setup = null)
	{
		Engine.Load("GunDemo");
		setup?.Invoke();
		Step();
		if (button != null) Click(button);
		Step();
		// The clone is found by the clicked button's text plus "(Clone)", falling back to "Anti
		// Bandit Gun", so a button's text must match its model's name.
		gun = Find<TommyGun_action>((button ?? "Anti Bandit Gun") + "(Clone)");
	}

	/// <summary>
	/// mouseY is a fraction of screen height (0 bottom, 0.5 centre, 1 top); the mouse x stays at
	/// mid-screen.
	/// </summary>
	void Action(float mouseY = 0.5f)
	{
		Click(">>> ACTION MODE");
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height * mouseY, 0);
		Step(30);
	}

	void Fire(int frames)
	{
		Hold(KeyCode.Space, frames);
		Step(10);
	}

	[Fact]
	public void D1_UnderwaterScroll()
	{
		Demo();
		Step(30);
		Material m = Find<Renderer>("Underwater").material;
		// Each offset is its scroll rate times Time.time, read at the moment of the check and
		// compared to four decimals; for example _DistortionMap2 moves along x at -0.1 per second.
		Assert.Equal(Time.time * 0.1f, m.GetTextureOffset("_Texture1").x, 4);
		Assert.Equal(Time.time * 0.2f, m.GetTextureOffset("_Texture2").y, 4);
		Assert.Equal(Time.time * 0.05f, m.GetTextureOffset("_DistortionMap1").y, 4);
		Assert.Equal(Time.time * -0.1f, m.GetTextureOffset("_DistortionMap2").x, 4);
	}

	[Fact]
	public void D2_GunAndSceneChoice()
	{
		Demo();
		Assert.Equal("Anti Bandit Gun", Text("Name"));
		Click("Trench Broom");
		Step();
		// Choosing another gun destroys the previous clone rather than hiding it.
		Assert.Null(GameObject.Find("Anti Bandit Gun(Clone)"));
		gun = Find<TommyGun_action>("Trench Broom(Clone)");
		Assert.Equal(135, gun.transform.eulerAngles.y, 3);
		Assert.Equal(Vector3.zero, gun.transform.position);
		// Rounds reads "20" for this gun, and Accuracy stays N/A until a shot is counted.
		Assert.Equal((gun.GunName, gun.GunTitle, "20"), (Text("Name"), Text("Title"), Text("Rounds")));
		Assert.Equal("Accuracy: N/A", Text("Accuracy"));
		Assert.Equal(GameObject.FindWithTag("MainCamSlot").transform, Camera.main.transform.parent);
		Assert.Equal("Grass", Find<Renderer>("Ground").material.name);
		Assert.Equal(0.7f, Camera.main.backgroundColor.g);
		Assert.Null(GameObject.Find("Gangsters"));
		Assert.NotNull(GameObject.Find("Officer"));
	}

	[Fact]
	public void D3_ShootingScore()
	{
		Demo();
		Action();
		Fire(20);
		// With the mouse centred, twenty frames of fire give at least three shots, and every one
		// is counted as a hit.
		Assert.True(DemoControls.allShots >= 3);
		Assert.Equal(DemoControls.allShots, DemoControls.allHits);
		Assert.Equal("Accuracy: 100.0 %", Text("Accuracy"));
		Assert.Equal("ReactionTime: \n>>> under 1 s\n", Text("ReactionTime"));
		(DemoControls.allShots, DemoControls.allHits) = (4, 3);
		// Overwriting the statics to 4 shots and 3 hits gives 3 / 4 = 75.0 % on the next step, so
		// the label is rebuilt from the counters each update.
		Step();
		Assert.Equal("Accuracy: 75.0 %", Text("Accuracy"));
		// By 300 steps later the reaction entries have gone, leaving only the heading.
		Step(300);
		Assert.Equal("ReactionTime: \n", Text("ReactionTime"));
		Click("MAINTENANCE <<<");
		Assert.Null(GameObject.Find("Accuracy"));
		Assert.Null(GameObject.Find("ReactionTime"));
	}

	[Fact]
	public void D3_ReactionTimesNewestFirstAndResetTargets()
	{
		Demo();
		Action();
		// Waiting 120 steps before the first shot makes that reaction the slow "2 s" entry.
		Step(120);
		Fire(5);
		// Officers are switched on and the mouse moved right to aim at them, giving a second,
		// quick reaction.
		Find<DemoControls>("GUI").Officers.SetActive(true);
		Input.mousePosition = new Vector3(Screen.width * 0.6f, Screen.height / 2, 0);
		Step(10);
		Fire(5);
		// The newer quick reaction is listed above the older 2 s one.
		Assert.Equal("ReactionTime: \n>>> under 1 s\n2 s\n", Text("ReactionTime"));
		Click("MAINTENANCE <<<");
		Action();
		Fire(5);
		// Re-entering action mode starts the list afresh with one entry.
		Assert.Equal("ReactionTime: \n>>> under 1 s\n", Text("ReactionTime"));
	}

	[Fact]
	public void D4_ExploreAndActionModes()
	{
		Demo();
		// Both parts are unmounted here, yet action mode puts the magazine back at x 0.15 and
		// swaps the stock for the hand grip.
		ClickOn(gun.Magazine);
		ClickOn(gun.FixedStock);
		Assert.True(Drawn(" USE RECOIL"));
		// Setting the toggle value by its label turns gun.Recoil off on the next step.
		Engine.toggles[" USE RECOIL"] = false;
		Step();
		Assert.False(gun.Recoil);
		Action();
		Assert.Equal(0.15f, gun.Magazine.localPosition.x, 2);
		Assert.False(gun.FixedStock.gameObject.activeSelf);
		Assert.True(gun.HandGrip.gameObject.activeSelf);
		Assert.False(gun.maintenanceMode);
		Assert.False(Drawn(" USE RECOIL"));
		Assert.Equal("Accuracy: N/A", Text("Accuracy"));
		// Sight view is on when maintenance is clicked, and the camera still returns to
		// MainCamSlot.
		Hold(KeyCode.S);
		Click("MAINTENANCE <<<");
		Assert.True(gun.FixedStock.gameObject.activeSelf && gun.maintenanceMode);
		Assert.Null(GameObject.Find("Accuracy"));
		Assert.Equal(GameObject.FindWithTag("MainCamSlot").transform, Camera.main.transform.parent);
	}

	[Fact]
	public void D5_GunHandling()
	{
		Demo();
		Engine.axes["Horizontal"] = 1;
		Step(3);
		// Three steps with Horizontal at 1 turn the yaw from 135 to 150.
		Assert.Equal(150, gun.transform.eulerAngles.y, 3);
		Engine.axes.Clear();
		Action(0);
		Input.mousePosition = Vector3.zero;
		Step(30);
		Assert.Equal(new Vector3(0, 0.05f, 0.2f), gun.transform.localPosition);
		// The bottom-left mouse gives pitch 25 and yaw 120; the top-right gives 335 (that is -25)
		// and 240, so the aim spans 60 degrees either side of 180.
		Assert.Equal((25f, 120f), (gun.transform.eulerAngles.x, gun.transform.eulerAngles.y), new Close());
		Input.mousePosition = new Vector3(Screen.width, Screen.height, 0);
		Step();
		Assert.Equal((335f, 240f), (gun.transform.eulerAngles.x, gun.transform.eulerAngles.y), new Close());
		Click("MAINTENANCE <<<");
		Step(30);
		Assert.Equal(Vector3.zero, gun.transform.localPosition);
	}

	[Fact]
	public void D6_SightView()
	{
		Demo();
		// S does nothing in explore mode; in action mode it moves the camera to SightCamSlot, and
		// the button moves it back.
		Hold(KeyCode.S);
		Assert.Equal("MainCamSlot", Camera.main.transform.parent.name);
		Action();
		Hold(KeyCode.S);
		Assert.Equal("SightCamSlot", Camera.main.transform.parent.name);
		Click("SIGHT MODE [S]");
		Assert.Equal("MainCamSlot", Camera.main.transform.parent.name);
	}

	[Fact]
	public void D7_PartMaintenance()
	{
		Demo();
		// The 7 left rounds are discarded: remounting reloads the magazine to 50.
		gun.rpmCount = 7;
		ClickOn(gun.Magazine);
		Assert.False(gun.magazineIsMounted);
		Assert.Equal((gun.Magazine.GetComponent<AudioSource>(), "unmount"), (Engine.sounds.Last().source, Engine.sounds.Last().clip.name));
		ClickOn(gun.Magazine);
		Assert.True(gun.magazineIsMounted);
		Assert.Equal(50, gun.rpmCount);
		Assert.Equal("mount", Engine.sounds.Last().clip.name);
		ClickOn(gun.FixedStock);
		// Unmounting slides the stock to z 0.135, and a second click remounts it.
		Assert.Equal(0.135f, gun.FixedStock.localPosition.z, 3);
		ClickOn(gun.FixedStock);
		Assert.True(gun.fixedstockIsMounted);
		ClickOn(gun.HandGrip);
		Assert.True(gun.HandGrip.localPosition.y < -0.035f && !gun.handgripIsMounted);
		ClickOn(gun.HandGrip);
		Assert.True(gun.handgripIsMounted);
		ClickOn(gun.RearSight);
		// The rear sight folds to 270 degrees and back to 359, compared to whole degrees.
		Assert.Equal(270, gun.RearSight.localEulerAngles.x, 0);
		ClickOn(gun.RearSight);
		Assert.Equal(359, gun.RearSight.localEulerAngles.x, 0);
		ClickOn(gun.Actuator);
		Assert.True(gun.actuatorIsLoaded);
		ClickOn(gun.Actuator);
		// The first click loads the actuator; the second moves it to z 0.055.
		Assert.Equal(0.055f, gun.Actuator.localPosition.z, 3);
	}

	[Fact]
	public void D7_StockAndGripStayInActionMode()
	{
		Demo();
		Action();
		ClickOn(gun.FixedStock);
		ClickOn(gun.HandGrip);
		Assert.True(gun.fixedstockIsMounted && gun.handgripIsMounted);
	}

	[Fact]
	public void D8_Firing()
	{
		Demo();
		Action();
		// Space stays in the key set for 13 steps, so the gun fires and moves its main transform
		// back along z.
		Engine.keys.Add(KeyCode.Space);
		Step(13);
		Assert.True(gun.mainTransform.localPosition.z < 0);
		Engine.keys.Clear();
		Step(40);
		// Shots are the sounds played without a clip, so their count equals 50 minus the rounds
		// left; the first three alternate between the gun's own source and AltFireSound.
		string[] shots = Engine.sounds.Where(s => s.clip == null).Select(s => s.source.name).ToArray();
		Assert.Equal(50 - gun.rpmCount, shots.Length);
		Assert.Equal(new[] { "Anti Bandit Gun(Clone)", "AltFireSound", "Anti Bandit Gun(Clone)" }, shots.Take(3));
		Assert.NotNull(GameObject.Find("Shell(Clone)"));
		Assert.False(gun.ShootFullAuto || gun.actuatorIsLoaded);
		Assert.False(gun.gunSmoke.enableEmission);
	}

	[Fact]
	public void D8_DryClickWithNoMagazine()
	{
		Demo();
		ClickOn(gun.Magazine);
		ClickOn(gun.Actuator);
		// With no magazine and a loaded actuator, two bursts give a single dry click and spend no
		// round.
		Fire(5);
		Fire(5);
		Assert.Single(Engine.sounds, s => s.clip.name == "dry click");
		Assert.Equal(50, gun.rpmCount);
	}

	[Fact]
	public void D8_LastRoundTakesTheMagazineOff()
	{
		Demo();
		Action();
		gun.rpmCount = 2;
		Engine.keys.Add(KeyCode.Space);
		Step(60);
		// Starting from 2 rounds, both are fired, the empty magazine comes off and full-auto
		// stops.
		Assert.Equal(0, gun.rpmCount);
		Assert.False(gun.magazineIsMounted || gun.ShootFullAuto);
		Assert.Equal(2, DemoControls.allShots);
	}

	[Fact]
	public void D9_BulletImpacts()
	{
		// The bullet-hole texture on the first model prefab is painted before the scene spawns its
		// clone.
		Demo(setup: () => Find<DemoControls>("GUI").GunModels[0].GetComponent<TommyGun_action>().bulletHoleTex
			.SetPixels(0, 0, 32, 32, Enumerable.Repeat(new Color(0.5f, 0.5f, 0.5f), 32 * 32).ToArray(), 0));
		Action(1);
		// The raycast from the bullet exit along its local -z finds the ground distance used for
		// the ricochet volume.
		Physics.Raycast(gun.bulletExit.position, gun.bulletExit.TransformDirection(0, 0, -1), out RaycastHit ground, 100, gun.bullet_layerMask);
		Fire(4);
		Assert.NotNull(GameObject.Find("BulletHole(Clone)"));
		Assert.Equal(0.3f, Find<ParticleSystem>("Dust(Clone)").startColor.b, 3);
		AudioSource ricochet = Find<AudioSource>("Ricochet");
		// Volume is 1.05 minus a tenth of the distance; at 3 units that is 0.75.
		Assert.Equal(1.05f - ground.distance / 10, ricochet.volume, 4);
		Assert.True(Heard("ricochet 1") || Heard("ricochet 2"));
		// Ground impacts count as shots but never as hits.
		Assert.Equal((50 - gun.rpmCount, 0), (DemoControls.allShots, DemoControls.allHits));

		GameObject target = GameObject.Find("Gangster");
		Texture2D tex = (Texture2D)target.GetComponent<Renderer>().material.mainTexture;
		// The Gangster texture is made all white so hits show as darker pixels.
		tex.SetPixels(0, 0, 64, 64, Enumerable.Repeat(Color.white, 64 * 64).ToArray(), 0);
		Rigidbody body = target.AddComponent<Rigidbody>();
		Click("MAINTENANCE <<<");
		Action();
		Fire(4);
		Assert.NotNull(GameObject.Find("Blood(Clone)"));
		// Each hit on the centre pixel halves its red: after 3 hits it reads 0.5³ = 0.125, while
		// the corner pixel stays white.
		Assert.Equal(System.Math.Pow(0.5, DemoControls.allHits), tex.GetPixels(32, 32, 1, 1, 0)[0].r, 4);
		Assert.Equal(1f, tex.GetPixels(2, 2, 1, 1, 0)[0].r);
		Assert.Equal(DemoControls.allShots, DemoControls.allHits);
		Assert.True(body.velocity.z > 0);

		// A hit near the target's edge paints the hole inside the texture and still counts.
		target.transform.position += Vector3.right * 0.45f;
		// Rounds left plus shots counted stays constant, so the shots added by this burst equal
		// the rounds it spent; all of them must still count as hits.
		float rounds = gun.rpmCount + DemoControls.allShots;
		Fire(4);
		Assert.Equal((rounds - gun.rpmCount, DemoControls.allShots), (DemoControls.allShots, DemoControls.allHits));
		Assert.True(tex.GetPixels(0, 32, 1, 1, 0)[0].r < 1);
	}
}

/// <summary>Compares pairs of angles or lengths to three decimals.</summary>
class Close : System.Collections.Generic.IEqualityComparer<(float, float)>
{
	/// <summary>
	/// Both items must lie within 0.001 of each other.
	/// </summary>
	public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 1e-3 && System.Math.Abs(a.Item2 - b.Item2) < 1e-3;
	/// <summary>
	/// A constant hash leaves every comparison to Equals.
	/// </summary>
	public int GetHashCode((float, float) a) => 0;
}
