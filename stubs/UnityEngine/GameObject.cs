// Stand-in for Unity 4's GameObject (UnityEngine): components, active state (Unity 4 "active" and
// SetActiveRecursively), layer, tag, Find, SendMessage/BroadcastMessage and the component shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_inScene;		// false for prefab templates (Resources, AssetBundles)
		internal bool m_wasLive;		// live state the components last saw (Awake/OnEnable/OnDisable)
		internal bool m_dontDestroy;
		internal bool m_dying;			// being destroyed
		Transform m_transform;

		/// <summary>
		/// Any int is kept, while Unity's layer setter rejects values outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer;
		/// <summary>
		/// A plain field that accepts any string, unlike Unity's tag property, which throws when an
		/// undefined tag is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
			EnterScene();
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_transform = (Transform)AddRaw(typeof(Transform));
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		// Unity 4: reading gives the object's own flag; writing is SetActive.
		public bool active
		{
			get { return m_activeSelf; }
			set { SetActive(value); }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		// In the scene and active: this is when scripts run.
		internal bool IsLive
		{
			get { return m_inScene && !m_dying && !m_destroyed && activeInHierarchy; }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf != value)
			{
				m_activeSelf = value;
				Engine.RefreshLive(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in Subtree())
			{
				go.m_activeSelf = state;
			}
			Engine.RefreshLive(this);
		}

		/// <summary>
		/// Compares strings only, so an undefined tag gives false without the error Unity reports.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		internal void EnterScene()
		{
			foreach (GameObject go in Subtree())
			{
				go.m_inScene = true;
				Engine.Register(go);
			}
			Engine.RefreshLive(this);
		}

		// This object and its descendants, parents first.
		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(this);
			for (int i = 0; i < list.Count; i++)
			{
				foreach (Transform c in list[i].m_transform.m_children)
				{
					list.Add(c.m_gameObject);
				}
			}
			return list;
		}

		// --- components ---

		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && GetComponent(t) == null)
					{
						AddComponent(t);
					}
				}
			}
			Component c = AddRaw(componentType);
			if (m_wasLive)
			{
				Engine.ComponentLive(c);
			}
			return c;
		}

		public Component AddComponent(string className)
		{
			Type t = TypeFinder.Find(className);
			return t == null ? null : AddComponent(t);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (c.GetType().Name == type && !c.m_destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return Collect<Component>(type, false, false);
		}

		public T[] GetComponents<T>() where T : Component
		{
			return Collect<T>(typeof(T), false, false);
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = Collect<Component>(type, true, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Collect<Component>(type, true, includeInactive);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Collect<T>(typeof(T), true, false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Collect<T>(typeof(T), true, includeInactive);
		}

		T[] Collect<T>(Type type, bool children, bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in children ? Subtree() : new List<GameObject> { this })
			{
				if (children && !includeInactive && !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
					{
						found.Add((T)c);
					}
				}
			}
			return found.ToArray();
		}

		// --- Unity 4 shortcuts ---

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// --- messages ---

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 0);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, 0);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options, 0);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options, 0);
		}

		public void BroadcastMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 1);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Messages.Send(this, methodName, parameter, true, SendMessageOptions.RequireReceiver, 1);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options, 1);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Send(this, methodName, parameter, true, options, 1);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Messages.Send(this, methodName, value, value != null, options, -1);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options, -1);
		}

		// --- finding ---

		// An active object in the scene by name, or by "a/b" path ("/a/b" starts at a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool rooted = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.AllObjects)
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.m_transform;
				int i = parts.Length - 1;
				while (i > 0 && !ReferenceEquals(t.m_parent, null) && t.m_parent.name == parts[i - 1])
				{
					t = t.m_parent;
					i--;
				}
				if (i == 0 && (!rooted || ReferenceEquals(t.m_parent, null)))
				{
					return go;
				}
			}
			return null;
		}
	}
}
