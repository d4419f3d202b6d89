// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): renderers, materials, textures,
// sound, lights, particles, animation and UI texts. Nothing is drawn or heard: each keeps the
// state the scripts set, and a sound that plays is recorded in Engine.sounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
		public Vector2 GetTextureOffset(string property) => offsets.GetValueOrDefault(property);
	}

	public class Renderer : Behaviour
	{
		Material shared;
		bool own;
		// The first read gives this renderer its own copy of the material.
		public Material material
		{
			get
			{
				if (!own) { shared = shared ? new Material(shared) : new Material(); own = true; }
				return shared;
			}
			set { shared = value; own = false; }
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		// Rows run from the bottom up, as in Unity; a block reaching outside the texture throws.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel) =>
			Enumerable.Range(0, Inside(x, y, blockWidth, blockHeight)).Select(i => pixels[(y + i / blockWidth) * width + x + i % blockWidth]).ToArray();
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
		{
			Inside(x, y, blockWidth, blockHeight);
			for (int i = 0; i < colors.Length; i++) pixels[(y + i / blockWidth) * width + x + i % blockWidth] = colors[i];
		}
		int Inside(int x, int y, int blockWidth, int blockHeight) => x >= 0 && y >= 0 && x + blockWidth <= width && y + blockHeight <= height
			? blockWidth * blockHeight : throw new ArgumentException("The pixel block reaches outside the texture.");
		public void Apply() { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		public void Play() => Engine.sounds.Add((this, clip, pitch, volume));
	}

	public class Light : Behaviour { }

	public class ParticleSystem : Component
	{
		public Color startColor;
		public bool enableEmission;
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float length, speed = 1;
		internal float end;
	}

	public class Animation : Behaviour
	{
		AnimationState[] states = new AnimationState[0];
		/// <summary>For the host: a clip of this name lasting length seconds at speed 1.</summary>
		public void AddClip(string name, float length) => states = states.Append(new AnimationState { name = name, length = length }).ToArray();
		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
		public bool isPlaying => states.Any(s => Time.time < s.end);
		public void Play(string name)
		{
			Stop();
			if (this[name] is AnimationState s) s.end = Time.time + s.length / s.speed;
		}
		public void CrossFade(string name) => Play(name);
		public void Stop()
		{
			foreach (AnimationState s in states) s.end = 0;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class RawImage : Behaviour { }
}
