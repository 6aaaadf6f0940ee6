using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts levels as the start program does, with an empty save folder, and keeps what the game prints.
/// </summary>
public abstract class GameTest
{
	readonly StringWriter m_output = new StringWriter();

	protected GameTest()
	{
		Engine.Quit();
		Console.SetOut(m_output);
		Levels.Register();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "runner-tests");
		if(Directory.Exists(Application.persistentDataPath))
		{
			Directory.Delete(Application.persistentDataPath, true);
		}
	}

	protected string Output { get { return m_output.ToString(); } }

	/// <summary>
	/// Quits, then starts again at the level with what was saved.
	/// </summary>
	protected static void Restart(string level)
	{
		Engine.Quit();
		Engine.Boot(level);
	}

	/// <summary>
	/// Starts at the menu and taps away the interstitial that it shows.
	/// </summary>
	protected static void StartMenu()
	{
		Engine.Boot("MenuScene");
		Engine.Tap(0, 0);
	}

	/// <summary>
	/// Starts GamePlay and taps away its help screen, which starts the run.
	/// </summary>
	protected static void StartRun()
	{
		Engine.Boot("GamePlay");
		Engine.Tap(480, 320);
	}

	protected static GameObject Find(string name)
	{
		return Engine.Find(name);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Engine.Find(name).GetComponent<T>();
	}

	protected static Vector3 ScreenPoint(string name)
	{
		return Camera.main.WorldToScreenPoint(Find(name).transform.position);
	}

	protected static void Tap(string name)
	{
		Vector3 point = ScreenPoint(name);
		Engine.Tap(point.x, point.y);
	}

	protected static string Texture(string name)
	{
		return Find(name).renderer.sharedMaterial.mainTexture.name;
	}

	protected static int FramesUntil(Func<bool> done)
	{
		int frames = 0;
		while(!done() && frames < 1000)
		{
			Engine.Wait(1);
			frames++;
		}
		return frames;
	}
}
