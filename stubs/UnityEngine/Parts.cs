// Stand-in for the Unity engine's components and assets that the game's scripts use: flat boxes
// (position ± scale / 2 in x and y), named placeholder art, and sounds that are only printed.
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material
	{
		public Texture mainTexture;
		public Color color = new Color(1, 1, 1, 1);
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();

		/// <summary>
		/// The same material as sharedMaterial: each renderer that the levels build has its own.
		/// </summary>
		public Material material { get { return sharedMaterial; } }

		public bool isVisible
		{
			get { return enabled && gameObject.activeInHierarchy && gameObject.inLevel && Engine.CameraSeeing(transform) != null; }
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	/// <summary>
	/// An orthographic camera looking along z: it sees orthographicSize up and down, and as far
	/// sideways as the screen's aspect gives.
	/// </summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
				return camera == null ? null : camera.GetComponent<Camera>();
			}
		}

		internal Vector3 viewSize
		{
			get { return new Vector3(2 * orthographicSize * Screen.width / Screen.height, 2 * orthographicSize, 0); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 world = transform.position;
			world.x += (position.x / Screen.width - 0.5f) * viewSize.x;
			world.y += (position.y / Screen.height - 0.5f) * viewSize.y;
			return new Ray(world, Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			return new Vector3((offset.x / viewSize.x + 0.5f) * Screen.width, (offset.y / viewSize.y + 0.5f) * Screen.height, offset.z);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class Collider : Component
	{
		public bool isTrigger;

		internal virtual Vector3 size { get { return transform.localScale; } }
	}

	public class BoxCollider : Collider
	{
	}

	/// <summary>
	/// The player's collider, height high: it moves as told but never below the height where it
	/// started, which is its ground.
	/// </summary>
	public class CharacterController : Collider
	{
		public float height = 2;
		float? m_ground;

		internal override Vector3 size { get { return new Vector3(transform.localScale.x, height, 0); } }

		public bool isGrounded { get { return transform.position.y <= Ground(); } }

		public void Move(Vector3 motion)
		{
			Vector3 position = transform.position + motion;
			position.y = System.Math.Max(position.y, Ground());
			transform.position = position;
		}

		float Ground()
		{
			if(m_ground == null)
			{
				m_ground = transform.position.y;
			}
			return m_ground.Value;
		}
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest active collider, in z, whose box holds the ray's point.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			Collider nearest = Engine.Active<Collider>()
				.Where(c => Engine.Overlap(c.transform.position, c.size, ray.origin, Vector3.zero))
				.OrderBy(c => c.transform.position.z)
				.FirstOrDefault();
			hitInfo = new RaycastHit();
			hitInfo.transform = nearest == null ? null : nearest.transform;
			return nearest != null;
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Plays nothing: it prints the music started or stopped, and each sound played.
	/// </summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Debug.Log("Music started: " + clip.name);
		}

		public void Stop()
		{
			if(isPlaying)
			{
				Debug.Log("Music stopped: " + clip.name);
			}
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Debug.Log("Sound: " + clip.name);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>
		/// A text asset from the program's Resources folder, by its path without extension; null when
		/// missing.
		/// </summary>
		public static Object Load(string path, System.Type systemTypeInstance)
		{
			string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
			if(files.Length == 0)
			{
				return null;
			}
			TextAsset asset = new TextAsset();
			asset.name = path;
			asset.text = File.ReadAllText(files[0]);
			return asset;
		}
	}

	public class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}
}
