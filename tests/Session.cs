using UnityEngine;
using Xunit;

// The stand-in keeps its state in statics: one test at a time, each from a reset engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Session
{
	protected Session()
	{
		Engine.Reset();
		Scenes.Register();
		DemoControls.allShots = DemoControls.allHits = 0;
	}

	protected static string Text(string name) => Host.Find<GUIText>(name).text;
	protected static bool Drawn(string text) => Engine.drawn.Exists(d => d.text == text);
	protected static bool Heard(string clip) => Engine.sounds.Exists(s => s.clip && s.clip.name == clip);
}
