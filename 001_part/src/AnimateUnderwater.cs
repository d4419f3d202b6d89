/*
 * Scrolls two textures and two distortion maps on this object's material by recomputing each UV
 * offset from elapsed time every frame. Start rescales the four inspector speeds once, and Update
 * turns them into offsets.
 */
using System;

using UnityScript.Lang;

[System.Serializable]
public class AnimateUnderwater : UnityEngine.MonoBehaviour
{
	public UnityEngine.Vector2 texture1Speed;
	public UnityEngine.Vector2 texture2Speed;
	public UnityEngine.Vector2 distort1Speed;
	public UnityEngine.Vector2 distort2Speed;
	UnityEngine.Vector2 texture1UV;
	UnityEngine.Vector2 texture2UV;
	UnityEngine.Vector2 distortionMap1UV;
	UnityEngine.Vector2 distortionMap2UV;
	public virtual void  Start ()
	{
		// Inspector speeds are ten times the real rate. An entry of 1 becomes 0.1 UV units per
		// second.
		texture1Speed /= 10;
		texture2Speed /= 10;
		distort1Speed /= 10;
		distort2Speed /= 10;
	}
	
	public virtual void  Update ()
	{
		// Offsets come from total elapsed time, not per-frame increments, so frame-rate changes
		// don't make them drift.
		texture1UV.x = UnityEngine.Time.time * texture1Speed.x;
		texture1UV.y = UnityEngine.Time.time * texture1Speed.y;
		texture2UV.x = UnityEngine.Time.time * texture2Speed.x;
		texture2UV.y = UnityEngine.Time.time * texture2Speed.y;
		distortionMap1UV.x = UnityEngine.Time.time * distort1Speed.x;
		distortionMap1UV.y = UnityEngine.Time.time * distort1Speed.y;
		distortionMap2UV.x = UnityEngine.Time.time * distort2Speed.x;
		distortionMap2UV.y = UnityEngine.Time.time * distort2Speed.y;
		// The shader must expose these property names for the offsets to have any effect.
		GetComponent<UnityEngine.Renderer>().material.SetTextureOffset("_Texture1", texture1UV);
		GetComponent<UnityEngine.Renderer>().material.SetTextureOffset("_Texture2", texture2UV);
		GetComponent<UnityEngine.Renderer>().material.SetTextureOffset("_DistortionMap1", distortionMap1UV);
		GetComponent<UnityEngine.Renderer>().material.SetTextureOffset("_DistortionMap2", distortionMap2UV);
	}
	
	public virtual void  Main (){}
}
