// Stand-in for the Unity engine, not the engine itself: the objects of a level, flat and 2D, with just
// the members that the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return o != null && !o.m_destroyed;
		}

		/// <summary>
		/// Copies a GameObject, its children and their components (with their field values) into the level.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Add(copy);
			return copy;
		}

		/// <summary>
		/// Takes a GameObject, with its children, out of the level.
		/// </summary>
		public static void Destroy(Object o)
		{
			GameObject gameObject = (GameObject)o;
			gameObject.transform.parent = null;
			Engine.s_roots.Remove(gameObject);
			o.m_destroyed = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool m_active = true;
		internal List<Component> m_components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public bool activeInHierarchy
		{
			get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool inLevel
		{
			get
			{
				Transform root = transform;
				while(root.parent != null)
				{
					root = root.parent;
				}
				return Engine.s_roots.Contains(root.gameObject);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_components.Add(component);
			return component;
		}

		public void SetActive(bool value)
		{
			m_active = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return m_components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// This object's components of type T and its children's, the inactive ones only when asked.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			if(!includeInactive && !activeInHierarchy)
			{
				return new T[0];
			}
			return m_components.OfType<T>()
				.Concat(transform.m_children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive)))
				.ToArray();
		}

		public void SendMessage(string methodName)
		{
			Engine.Send(this, methodName);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Objects().Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.m_active = m_active;
			copy.transform.position = transform.position;
			copy.transform.localScale = transform.localScale;
			foreach(Component component in m_components.Where(c => !(c is Transform)))
			{
				Component copied = component.Clone();
				copied.gameObject = copy;
				copy.m_components.Add(copied);
			}
			foreach(Transform child in transform.m_children)
			{
				child.gameObject.Copy().transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public string tag { get { return gameObject.tag; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_started;

		/// <summary>
		/// Runs the routine to its first yield at once; the engine resumes it each frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}
	}

	/// <summary>
	/// Position in the world (a child follows its parent), scale and rotation; nothing turns or scales
	/// its children.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Transform m_parent;

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
			set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				if(m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if(value != null)
				{
					value.m_children.Add(this);
				}
				position = world;
			}
		}

		public void Translate(Vector3 translation)
		{
			position = position + translation;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return direction;
		}
	}
}
