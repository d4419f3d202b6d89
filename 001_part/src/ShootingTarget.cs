using UnityEngine;

/// <summary>
/// A shooting target: counts each hit for DemoControls' accuracy and, on its first hit since it
/// was set up or reset, shows the whole seconds that took as a reaction time.
/// </summary>
[System.Serializable]
public class ShootingTarget : MonoBehaviour {
	private float readyTime;
	private bool wasHit=false;
	
	public virtual void Start() {
		ResetTarget();
	}
	public virtual void ResetTarget() {
		readyTime=Time.time;
		wasHit=false;
	}
	public virtual void ApplyDamage(string hitID) {
		DemoControls.allHits+=1;
		if(wasHit==false) {
			wasHit=true;
			GameObject gui=GameObject.Find("/GUI");
			//Seconds since set up, capped at the last reaction string
			int seconds=System.Math.Min((int)(Time.time-readyTime), gui.GetComponent<DemoControls>().reactionStrings.Length-1);
			gui.BroadcastMessage("DisplayReactionSpeed",seconds, SendMessageOptions.DontRequireReceiver);
		}
	}
}
