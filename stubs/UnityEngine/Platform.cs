// Stand-in for the Unity engine's input, application, screen, time, random and log: a desktop
// platform with a mouse and no touches, a 960 x 640 screen and 60 frames a second.
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Escape,
		Menu
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		IPhonePlayer,
		BB10Player
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// What the engine's frame was given: a press or release of the mouse at a screen point, or a key.
	/// </summary>
	public static class Input
	{
		internal static bool s_down;
		internal static bool s_up;
		internal static KeyCode s_key;
		internal static Vector3 s_position;

		public static Vector3 mousePosition { get { return s_position; } }
		public static int touchCount { get { return 0; } }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_up;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key != KeyCode.None && key == s_key;
		}

		public static Touch GetTouch(int index)
		{
			return new Touch();
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>
		/// Where the game keeps its settings and scores.
		/// </summary>
		public static string persistentDataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "runner");

		/// <summary>
		/// Raised when the program quits, after the scripts' OnApplicationQuit.
		/// </summary>
		public static event System.Action quitting;

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>
		/// The level changes at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.s_nextLevel = name;
		}

		internal static void Quit()
		{
			if(quitting != null)
			{
				quitting();
			}
		}
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60; } }
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		/// <summary>
		/// The upper bound is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return s_random.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}
}
