using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection { }

// Each test starts the game as a new process would: a reset engine, a fresh data folder, then the host's start.
[Collection("game")]
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// The Guid gives each test its own folder, which Dispose deletes with all its contents.
	/// </summary>
	protected readonly string data = Path.Combine(Path.GetTempPath(), "neon-horizon-" + Guid.NewGuid());
	protected readonly List<string> log = new List<string>();

	protected GameTest()
	{
		Engine.Reset();
		Application.persistentDataPath = data;
		// Dispose removes this handler, so later tests do not write into this list.
		Debug.OnLog += log.Add;
	}

	public void Dispose()
	{
		Debug.OnLog -= log.Add;
		if (Directory.Exists(data))
			Directory.Delete(data, true);
	}

	// A second start on the same data, as when the app is opened again.
	protected void Restart()
	{
		Engine.Reset();
		Application.persistentDataPath = data;
		Program.Start();
	}

	protected static string Run(string command)
	{
		return Program.Command(command);
	}

	protected static GameObject Find(string name)
	{
		return Scenes.Find(name);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	protected static CharacterMovement Runner
	{
		get { return GamePlayController.character_list.FirstOrDefault(); }
	}

	protected static void Until(Func<bool> condition, int frames = 2000)
	{
		// The condition is checked before each frame, so this may run no frame at all. It fails
		// after the given number of frames.
		for (int i = 0; i < frames && !condition(); i++)
			Engine.Frame();
		Assert.True(condition(), "the game did not get there");
	}

	// Play, and wait until the character runs.
	protected static void Play()
	{
		Run("click CanvasesManager Play");
		Until(() => ScoreManager.start_score);
	}

	// Runs on to z, jumping the spikes on the way.
	protected static void RunTo(float z)
	{
		// The runner stops at z 22.2 at most, jumps there, and only then runs on. For a z of 22.2
		// or less it never jumps.
		Until(() => Runner != null && Runner.transform.position.z >= Math.Min(z, 22.2f));
		if (z > 22.2f)
		{
			Run("key Space");
			Until(() => Runner != null && Runner.transform.position.z >= z);
		}
	}

	// Re-enables an object that its own OnEnable may hide at random, until it stays.
	protected static void Keep(GameObject go)
	{
		while (!go.activeSelf)
			go.SetActive(true);
	}
}
