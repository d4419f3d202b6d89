using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's input, as a player gives it: frames, GUI buttons, keys and mouse clicks.</summary>
public static class Host
{
	public static void Step(int frames = 1) => Engine.Step(frames);

	public static void Click(string button)
	{
		Engine.clicks.Add(button);
		Step();
	}

	public static void Hold(KeyCode key, int frames = 1)
	{
		Engine.keys.Add(key);
		Step(frames);
		Engine.keys.Remove(key);
		Step();
	}

	public static void Press(int button, int frames = 1)
	{
		Engine.buttons.Add(button);
		Step(frames);
		Engine.buttons.Remove(button);
		Step();
	}

	/// <summary>Clicks where the object shows on the screen, then waits while it moves.</summary>
	public static void ClickOn(Transform part)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(part.position);
		Press(0);
		Step(90);
	}

	public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static T Tagged<T>(string tag) => GameObject.FindWithTag(tag).GetComponent<T>();
	public static string Hud(string tag) => Tagged<Text>(tag).text;
}
