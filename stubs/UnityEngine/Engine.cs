// Stand-in for the Unity engine's player loop, not the engine itself: it holds the level being played,
// builds levels by name, runs frames with the input that it is given, and lists what can be seen.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Builds each level by name; Add puts its objects into it.
		/// </summary>
		public static Dictionary<string, System.Action> Levels = new Dictionary<string, System.Action>();
		public static string LevelName;

		internal static List<GameObject> s_roots = new List<GameObject>();
		internal static string s_nextLevel;
		static List<Routine> s_routines = new List<Routine>();
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		class Routine
		{
			public MonoBehaviour m_owner;
			public IEnumerator m_routine;
			public float m_wait;
		}

		/// <summary>
		/// Loads the first level and shows its first frame.
		/// </summary>
		public static void Boot(string level)
		{
			s_nextLevel = level;
			LoadNextLevel();
			Frame();
		}

		/// <summary>
		/// Puts an object with its children into the level: their scripts wake, music set to play on
		/// awake starts.
		/// </summary>
		public static void Add(GameObject root)
		{
			s_roots.Add(root);
			foreach(MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				Call(script, "Awake");
			}
			foreach(AudioSource source in root.GetComponentsInChildren<AudioSource>())
			{
				if(source.playOnAwake && source.clip != null)
				{
					source.Play();
				}
			}
		}

		public static void Down(float x, float y)
		{
			Input.s_down = true;
			Input.s_position = new Vector3(x, y, 0);
			Frame();
		}

		public static void Up(float x, float y)
		{
			Input.s_up = true;
			Input.s_position = new Vector3(x, y, 0);
			Frame();
		}

		public static void Tap(float x, float y)
		{
			Down(x, y);
			Up(x, y);
		}

		public static void Key(KeyCode key)
		{
			Input.s_key = key;
			Frame();
		}

		public static void Wait(int frames)
		{
			for(int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		/// <summary>
		/// One frame: Start then Update for each active script that was in the level when the frame
		/// began, the coroutines, the trigger boxes that the player begins to touch, then a level change.
		/// </summary>
		public static void Frame()
		{
			Routine[] routines = s_routines.ToArray();
			foreach(MonoBehaviour script in Active<MonoBehaviour>())
			{
				if(!script.gameObject.activeInHierarchy || !script.gameObject.inLevel)
				{
					continue;
				}
				if(!script.m_started)
				{
					script.m_started = true;
					Call(script, "Start");
				}
				Call(script, "Update");
			}
			foreach(Routine routine in routines)
			{
				routine.m_wait -= Time.deltaTime;
				if(routine.m_wait < 0.0001f)
				{
					Step(routine);
				}
			}
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			List<Collider> colliders = Active<Collider>();
			foreach(CharacterController player in colliders.OfType<CharacterController>())
			{
				foreach(Collider box in colliders.Where(c => c.isTrigger && Overlap(player.transform.position, player.size, c.transform.position, c.size)))
				{
					touching.Add((player, box));
					if(!s_touching.Contains((player, box)))
					{
						Send(box.gameObject, "OnTriggerEnter", player);
						Send(player.gameObject, "OnTriggerEnter", box);
					}
				}
			}
			s_touching = touching;
			Input.s_down = Input.s_up = false;
			Input.s_key = KeyCode.None;
			if(s_nextLevel != null)
			{
				LoadNextLevel();
			}
		}

		public static void Quit()
		{
			foreach(MonoBehaviour script in Active<MonoBehaviour>())
			{
				Call(script, "OnApplicationQuit");
			}
			Application.Quit();
		}

		/// <summary>
		/// Every visible object: its name, screen position, and its text or its texture's name and offset.
		/// </summary>
		public static List<string> Show()
		{
			List<string> lines = new List<string>();
			foreach(GameObject o in Objects().Where(o => o.renderer != null && o.renderer.isVisible))
			{
				Vector3 point = CameraSeeing(o.transform).WorldToScreenPoint(o.transform.position);
				TextMesh text = o.GetComponent<TextMesh>();
				Material material = o.renderer.sharedMaterial;
				lines.Add(System.FormattableString.Invariant($"{o.name} at {point.x:0} {point.y:0}: ") + (text != null
					? "\"" + text.text + "\""
					: System.FormattableString.Invariant($"{material.mainTexture?.name} offset {material.mainTextureOffset.x:0.###} {material.mainTextureOffset.y:0.###}")));
			}
			return lines;
		}

		/// <summary>
		/// The first active object of the level with that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		internal static List<GameObject> Objects()
		{
			return s_roots.SelectMany(root => root.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).ToList();
		}

		/// <summary>
		/// The components of type T on the level's active objects.
		/// </summary>
		internal static List<T> Active<T>() where T : Component
		{
			return Objects().Where(o => o.activeInHierarchy).SelectMany(o => o.m_components.OfType<T>()).ToList();
		}

		internal static Camera CameraSeeing(Transform t)
		{
			return Active<Camera>().FirstOrDefault(c => Overlap(c.transform.position, c.viewSize, t.position, t.localScale));
		}

		internal static bool Overlap(Vector3 a, Vector3 aSize, Vector3 b, Vector3 bSize)
		{
			return System.Math.Abs(a.x - b.x) * 2 < aSize.x + bSize.x && System.Math.Abs(a.y - b.y) * 2 < aSize.y + bSize.y;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine started = new Routine();
			started.m_owner = owner;
			started.m_routine = routine;
			Step(started);
		}

		/// <summary>
		/// Runs a coroutine to its next yield; one whose object has left the level stops.
		/// </summary>
		static void Step(Routine routine)
		{
			s_routines.Remove(routine);
			try
			{
				if(!routine.m_owner.gameObject.inLevel || !routine.m_routine.MoveNext())
				{
					return;
				}
			}
			catch(System.Exception e)
			{
				Debug.Log(e);
				return;
			}
			WaitForSeconds wait = routine.m_routine.Current as WaitForSeconds;
			routine.m_wait = wait == null ? 0 : wait.m_seconds;
			s_routines.Add(routine);
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on every script of the object.
		/// </summary>
		internal static void Send(GameObject target, string method, params object[] arguments)
		{
			foreach(MonoBehaviour script in target.m_components.OfType<MonoBehaviour>().ToArray())
			{
				Call(script, method, arguments);
			}
		}

		/// <summary>
		/// Calls a script's method by name, private ones too; an exception in it is printed and the
		/// frame goes on.
		/// </summary>
		internal static void Call(MonoBehaviour script, string method, params object[] arguments)
		{
			MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				found?.Invoke(script, arguments);
			}
			catch(TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}

		/// <summary>
		/// The old level's scripts are disabled, then the new level is built.
		/// </summary>
		static void LoadNextLevel()
		{
			foreach(MonoBehaviour script in Active<MonoBehaviour>())
			{
				Call(script, "OnDisable");
			}
			s_roots.Clear();
			s_routines.Clear();
			s_touching.Clear();
			LevelName = s_nextLevel;
			s_nextLevel = null;
			Debug.Log("Loaded level " + LevelName);
			Levels[LevelName]();
		}
	}
}
