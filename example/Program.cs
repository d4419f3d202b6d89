// The start: plays the host's part in place of the Unity engine. It registers the scenes, steps
// the frames, gives the input and prints what the GUI and the HUD show as a short session goes by.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static class Program
{
	public static void Main()
	{
		Engine.Reset(); // an empty engine, Random seeded: each run repeats
		Scenes.Register();

		Console.WriteLine("== Gun demo ==");
		Engine.Load("GunDemo");
		Step();
		Click("Chicago Typewriter");
		Step();
		// This reads the text of the GUIText on the first active object with that name; the lines
		// are children of GUI.
		string Gui(string name) => Find<GUIText>(name).text;
		Console.WriteLine($"Gun: {Gui("Name")} ({Gui("Title")}), rounds {Gui("Rounds")}");
		Click(">>> ACTION MODE");
		// Centres the mouse at (400, 300) on the engine's 800 by 600 screen before the action-mode
		// frames run.
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Step(30);
		// Space stays down for 20 frames, then one more frame sees it released.
		Hold(KeyCode.Space, 20);
		Step(10);
		Console.WriteLine($"After a burst: rounds {Gui("Rounds")}, {Gui("Accuracy")}");
		Console.WriteLine(Gui("ReactionTime").TrimEnd());
		Click("MAINTENANCE <<<");
		Step(30);
		// The mounted gun is a copy of a prefab, and copies carry the source name plus "(Clone)".
		TommyGun_action gun = Find<TommyGun_action>("Chicago Typewriter(Clone)");
		// ClickOn presses over the part's screen point and then waits 90 frames while it moves.
		ClickOn(gun.Magazine);
		Console.WriteLine($"Magazine clicked off: mounted {gun.magazineIsMounted}");
		ClickOn(gun.Magazine);
		Console.WriteLine($"Magazine clicked on: mounted {gun.magazineIsMounted}, rounds {Gui("Rounds")}");

		Console.WriteLine("== Shark game ==");
		Engine.Load("MenuScene");
		Step();
		GameObject.Find("Menu").GetComponent<MenuScr>().NewGame();
		Step(2);
		Console.WriteLine($"Level: {Application.loadedLevelName}");
		Transform player = GameObject.FindWithTag("Player").transform;
		player.position = new Vector3(-2, 1, 2);
		Hold(KeyCode.E, 1);
		Step();
		Console.WriteLine($"HUD: {Hud("AlertTex")} | {Hud("AmmoHUD")}");
		Transform cam = Camera.main.transform, shark = GameObject.Find("Shark").transform, muzzle = GameObject.FindWithTag("Pistol").GetComponent<PistolScript>().sphere;
		// At most 20 shots are fired; a destroyed shark converts to false, which ends the loop
		// early.
		for (int shot = 0; shot < 20 && shark; shot++)
		{
			for (int aim = 0; aim < 3; aim++) cam.rotation = Quaternion.LookRotation(shark.position - muzzle.position);
			// The button stays down for exactly one frame, so GetMouseButtonDown sees a single
			// press, and ten frames pass before the HUD is read.
			Engine.buttons.Add(0);
			Step();
			Engine.buttons.Remove(0);
			Step(10);
			Console.WriteLine($"Shot {shot + 1}: HUD {Hud("AmmoHUD")}, shark {(shark ? "health " + shark.GetComponent<SharkScript>().health : "dead")}");
		}
		Text alert = GameObject.FindWithTag("AlertTex").GetComponent<Text>();
		// Moves the player 0.5 units along z each frame until a level load replaces Scene9; the
		// checkpoint trigger sits at z 40.
		while (Application.loadedLevelName == "Scene9")
		{
			player.position += new Vector3(0, 0, 0.5f);
			Step();
		}
		Console.WriteLine($"Checkpoint: {alert.text}; now in {Application.loadedLevelName}");
		Step(2);
		foreach (string tag in new[] { "Pistol", "AK" })
		{
			PistolScript restored = GameObject.FindWithTag(tag).GetComponent<PistolScript>();
			Console.WriteLine($"Restored {restored.gunname}: {restored.ammo}/{restored.totalammo}");
		}
		WeaponInventory inventory = GameObject.FindWithTag("Gun_Save").GetComponent<WeaponInventory>();
		Console.WriteLine($"Restored inventory: [{string.Join(", ", inventory.inventory)}], selected {inventory.GunSel}; HUD {Hud("AmmoHUD")}");
	}
}
