/*
 * Runs a gun demo scene. OnGUI buttons pick a gun model and a matching scene. The same OnGUI pass
 * shows the active gun's stats, shot accuracy, and a rolling list of reaction messages. SetGun
 * replaces the spawned gun and zeroes the shared hit and shot counters. SetMode switches between a
 * maintenance state with the stats hidden and a scoring state that shows them.
 * DisplayReactionSpeed is a coroutine that keeps each message in the list for about five seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityScript.Lang;

[System.Serializable]
public class DemoControls : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] GunModels;
	
	public UnityEngine.Material[] SceneGrounds;
	public UnityEngine.Color[] SceneSkyColors;
	public UnityEngine.GameObject Gangsters;
	public UnityEngine.GameObject Officers;
	public UnityEngine.GameObject groundObject;
	
	private UnityEngine.GameObject activeGun;
	
	public UnityEngine.GUIText nameGuitext;
	public UnityEngine.GUIText titleGuitext;
	public UnityEngine.GUIText rpmGuitext;
	public UnityEngine.GUIText accuracyText;
	public UnityEngine.GUIText reactionSpeedText;
	
	/// <summary>
	/// Static, so every instance shares these counters and any class can reach them through the
	/// type name.
	/// </summary>
	[System.NonSerialized]
	public static float allShots = 0;
	[System.NonSerialized]
	public static float allHits = 0;
	
	public string[] reactionStrings;
	/// <summary>
	/// Newest entry sits at index 0, and the oldest is at the end.
	/// </summary>
	UnityScript.Lang.Array reactionsArray = new UnityScript.Lang.Array();
	
	/// <summary>
	/// True hides the accuracy and reaction texts and skips rebuilding the reaction text in OnGUI.
	/// </summary>
	private bool maintenanceMode = true;
	
	public virtual void  Start ()
	{
		SetGun(0);
	}
	
	public virtual System.Collections.IEnumerator DisplayReactionSpeed(int param)
	{
		// param indexes reactionStrings and must be in range.
		reactionsArray.Unshift(reactionStrings[param] + "\n");
		yield return new UnityEngine.WaitForSeconds(5);
		// Pop removes the oldest entry after the wait. The length check covers SetMode having
		// cleared the list in the meantime.
		if (reactionsArray.length > 0)
		{
			reactionsArray.Pop();
		}
	}
	
	public virtual void  SetMode(bool param)
	{
		maintenanceMode = param;
		// Leaving maintenance mode starts a fresh scoring session with zeroed counters and an
		// empty reaction list.
		if (!param)
		{
			allShots = 0;
			allHits = 0;
			accuracyText.text = "Accuracy: N/A";
			reactionsArray.Clear();
			accuracyText.gameObject.active = true;
			reactionSpeedText.gameObject.active = true;
		}
		else
		{
			accuracyText.gameObject.active = false;
			reactionSpeedText.gameObject.active = false;
			UnityEngine.GameObject[] targets = UnityEngine.GameObject.FindGameObjectsWithTag("ShootingTarget");
			int i = 0;
			while (i < targets.Length)
			{
				// DontRequireReceiver lets targets with no ResetTarget handler skip the message
				// without an error.
				targets[i].BroadcastMessage("ResetTarget", 0, UnityEngine.SendMessageOptions.DontRequireReceiver);
				i += 1;
			}
		}
	}
	
	public virtual void  OnGUI ()
	{
		UnityEngine.GUI.Label(new UnityEngine.Rect(70, 385, 150, 30), "SELECT GUN MODEL:");
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(70, 410, 150, 50), "Anti Bandit Gun"))
		{
			SetGun(0);
			SetScene(0);
		}
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(70, 470, 150, 50), "Chicago Typewriter"))
		{
			SetGun(1);
			SetScene(1);
		}
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(70, 530, 150, 50), "Trench Broom"))
		{
			SetGun(2);
			SetScene(2);
		}
		// Testing the object as a bool also treats a destroyed gun as absent.
		if (activeGun)
		{
			TommyGun_action current = (TommyGun_action) activeGun.GetComponent(typeof(TommyGun_action));
			rpmGuitext.text = current.rpmCount.ToString();
			nameGuitext.text = current.GunName;
			titleGuitext.text = current.GunTitle;
		}
		// Updates only when both counters are positive. For example, 3 hits of 4 shots shows
		// "Accuracy: 75.0 %".
		if (allHits > 0 && allShots > 0)
		{
			accuracyText.text = "Accuracy: " + (allHits / allShots * 100).ToString("F1") + " %";
		}
		// Clamping after display means an excess hit count can appear for one frame before it is
		// corrected.
		if (allHits > allShots)
		{
			allHits = allShots;
		}
		if (!maintenanceMode)
		{
			// Starting from null is harmless because C# string concatenation treats null as empty.
			string reactionText = null;
			int i = 0;
			while (i < reactionsArray.length)
			{
				if (i == 0)
				{
					// Only the newest message gets the ">>>" marker.
					reactionText = reactionText + ">>> " + reactionsArray[i].ToString();
				}
				else
				{
					reactionText = reactionText + reactionsArray[i].ToString();
				}
				i += 1;
			}
			reactionSpeedText.text = "ReactionTime: \n" + reactionText;
		}
	}
	
	public virtual void  SetGun(int param)
	{
		UnityEngine.GameObject camSlot = UnityEngine.GameObject.FindWithTag("MainCamSlot");
		// Reparenting to the slot and zeroing the local transform puts the camera exactly on the
		// slot.
		UnityEngine.Camera.main.transform.parent = camSlot.transform;
		UnityEngine.Camera.main.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
		UnityEngine.Camera.main.transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 0);
		if (activeGun)
		{
			// The previous gun is destroyed so that only one gun model exists at a time.
			UnityEngine.Object.Destroy(activeGun.gameObject);
		}
		// New gun spawns at the origin, turned 135 degrees about the vertical axis.
		activeGun = UnityEngine.Object.Instantiate(GunModels[param], new UnityEngine.Vector3(0, 0, 0), UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 135, 0)));
		allHits = 0;
		allShots = 0;
		accuracyText.text = "Accuracy: N/A";
	}
	
	public virtual void  SetScene(int param)
	{
		groundObject.GetComponent<UnityEngine.Renderer>().material = SceneGrounds[param];
		UnityEngine.Camera.main.backgroundColor = SceneSkyColors[param];
		// Scenes 0 and 1 show the gangster targets, and any other index shows the officers.
		if (param == 0 || param == 1)
		{
			Gangsters.SetActiveRecursively(true);
			Officers.SetActiveRecursively(false);
		}
		else
		{
			Gangsters.SetActiveRecursively(false);
			Officers.SetActiveRecursively(true);
		}
	}
	
	public virtual void  Update (){}
	public virtual void  Main (){}
}
