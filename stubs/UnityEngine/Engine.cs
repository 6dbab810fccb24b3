// Stand-in for the Unity 4 player loop (UnityEngine): the stand-in-only Engine entry points
// (Step/Run/Reset/...), object lifecycle (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnGUI, OnDisable, OnDestroy), end-of-frame Destroy, Invoke, and scene loading.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		sealed class Pending
		{
			public Object obj;
			public MonoBehaviour owner;
			public string method;
			public double due;
		}

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Pending> s_destroys = new List<Pending>();
		static readonly List<Pending> s_invokes = new List<Pending>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> s_ops = new List<AsyncOperation>();
		static string s_resourcesRoot;

		public static string ResourcesRoot
		{
			get { return s_resourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_resourcesRoot = value; Resources.ClearCache(); }
		}

		public static string LastOpenedURL { get; internal set; }

		public static bool QuitRequested { get; internal set; }

		// Called with the root of each level as it loads: a level's content is the host's to make.
		public static event Action<GameObject> LevelLoaded;

		// The levels built into the player (Unity's build settings); the host names them.
		public static readonly HashSet<string> BuiltInLevels = new HashSet<string>();

		// Levels that a loaded asset bundle holds.
		internal static readonly HashSet<string> s_bundleLevels = new HashSet<string>();

		// Every GameObject in the scene (active or not), in creation order.
		public static IEnumerable<GameObject> AllObjects
		{
			get { return s_objects.ToArray(); }
		}

		public static void PressKey(KeyCode k)
		{
			Input.Press(k);
		}

		// A press (touch) of the left mouse button for the next frame: GetMouseButtonDown(0) and
		// GetMouseButtonUp(0) answer true during it, and so does GUILayout.Button(guiButton) when the
		// press is on that button's text.
		public static void PressMouse(string guiButton = null)
		{
			Input.PressMouse(guiButton);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		public static void RunSeconds(float seconds)
		{
			Run((int)Math.Ceiling(seconds / Time.FrameDelta - 1e-4));
		}

		// One frame.
		public static void Step()
		{
			Time.s_frameCount++;
			Time.s_time += Time.FrameDelta;
			Input.BeginFrame();
			RunStarts();
			Time.s_inFixed = true;
			while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-6)
			{
				Time.s_fixedTime += Time.fixedDeltaTime;
				CallAll("FixedUpdate");
			}
			Time.s_inFixed = false;
			CallAll("Update");
			RunInvokes();
			Coroutine.RunAll();
			foreach (GameObject go in s_objects.ToArray())
			{
				foreach (Component c in go.m_components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (go.m_wasLive && c.m_awoken && !c.m_destroyed && (b == null || b.m_enableCalled))
					{
						c.EngineUpdate(Time.deltaTime);
					}
				}
			}
			CallAll("LateUpdate");
			CallAll("OnGUI");
			ProcessDestroys();
			AsyncOperation.RunAll();
		}

		// Destroys every object (DontDestroyOnLoad ones too) and resets time, level and input.
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (ReferenceEquals(go.transform.m_parent, null))
				{
					DestroyNow(go);
				}
			}
			s_objects.Clear();
			s_destroys.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			s_ops.Clear();
			Time.Reset();
			Input.Reset();
			Application.s_loadedLevelName = "";
			LastOpenedURL = null;
			QuitRequested = false;
			s_bundleLevels.Clear();
			Resources.ClearCache();
		}

		// --- lifecycle ---

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		// Brings components in line with the live state of each object of the subtree (parents first).
		internal static void RefreshLive(GameObject root)
		{
			foreach (GameObject go in root.Subtree())
			{
				bool live = go.IsLive;
				if (live == go.m_wasLive)
				{
					continue;
				}
				go.m_wasLive = live;
				foreach (Component c in go.m_components.ToArray())
				{
					if (live)
					{
						ComponentLive(c);
					}
					else
					{
						ComponentDead(c);
					}
				}
			}
		}

		internal static void ComponentLive(Component c)
		{
			if (c.m_destroyed || !c.m_gameObject.m_wasLive)
			{
				return;
			}
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				c.EngineAwake();
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.m_enabled && !b.m_enableCalled && !c.m_destroyed && c.m_gameObject.m_wasLive)
			{
				b.m_enableCalled = true;
				b.EngineEnable();
			}
		}

		static void ComponentDead(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.m_enableCalled)
			{
				b.m_enableCalled = false;
				b.EngineDisable();
			}
			if (c is MonoBehaviour)
			{
				StopCoroutines((MonoBehaviour)c, null);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_destroyed || !b.m_awoken || !b.m_gameObject.m_wasLive)
			{
				return;
			}
			if (b.m_enabled && !b.m_enableCalled)
			{
				b.m_enableCalled = true;
				b.EngineEnable();
			}
			else if (!b.m_enabled && b.m_enableCalled)
			{
				b.m_enableCalled = false;
				b.EngineDisable();
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (GameObject go in s_objects.ToArray())
				{
					foreach (Component c in go.m_components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && !mb.m_started && mb.m_enableCalled && !mb.m_destroyed)
						{
							mb.m_started = true;
							any = true;
							Messages.Call(mb, "Start");
						}
					}
				}
				if (!any)
				{
					break;
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_wasLive)
				{
					continue;
				}
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_started && mb.m_enableCalled && !mb.m_destroyed)
					{
						Messages.Call(mb, message);
					}
				}
			}
		}

		// --- destruction ---

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_destroys.Add(new Pending { obj = obj, due = Time.s_time + delay });
		}

		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<Pending> due = s_destroys.FindAll(p => p.due <= Time.s_time + 1e-6);
				if (due.Count == 0)
				{
					break;
				}
				s_destroys.RemoveAll(due.Contains);
				foreach (Pending p in due)
				{
					DestroyNow(p.obj);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				DestroyTree(go);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				if (c.m_gameObject.m_wasLive)
				{
					ComponentDead(c);
				}
				KillComponent(c);
			}
			else
			{
				if (obj is ScriptableObject)
				{
					Messages.Call(obj, "OnDisable");
					Messages.Call(obj, "OnDestroy");
				}
				obj.m_destroyed = true;
			}
		}

		static void DestroyTree(GameObject root)
		{
			if (root.m_dying)
			{
				return;
			}
			List<GameObject> tree = root.Subtree();
			foreach (GameObject go in tree)
			{
				go.m_dying = true;
			}
			foreach (GameObject go in tree)
			{
				if (go.m_wasLive)
				{
					go.m_wasLive = false;
					foreach (Component c in go.m_components.ToArray())
					{
						ComponentDead(c);
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					KillComponent(c);
				}
			}
			Transform t = root.transform;
			if (!ReferenceEquals(t.m_parent, null))
			{
				t.m_parent.m_children.RemoveAll(x => ReferenceEquals(x, t));
				t.m_parent = null;
			}
			foreach (GameObject go in tree)
			{
				s_objects.RemoveAll(x => ReferenceEquals(x, go));
				go.m_destroyed = true;
			}
		}

		static void KillComponent(Component c)
		{
			if (c.m_destroyed)
			{
				return;
			}
			if (c.m_awoken)
			{
				c.EngineDestroy();
			}
			c.m_destroyed = true;
			if (!(c is Transform))
			{
				c.m_gameObject.m_components.RemoveAll(x => ReferenceEquals(x, c));
			}
			if (c is MonoBehaviour)
			{
				StopCoroutines((MonoBehaviour)c, null);
				CancelInvoke((MonoBehaviour)c, null);
			}
		}

		// --- scenes ---

		internal static void LoadScene(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in s_objects.ToArray())
				{
					if (ReferenceEquals(go.transform.m_parent, null) && !go.m_destroyed && !go.Subtree().Exists(g => g.m_dontDestroy))
					{
						DestroyNow(go);
					}
				}
				Application.s_loadedLevelName = name;
			}
			GameObject root = new GameObject(name);
			if (LevelLoaded != null)
			{
				LevelLoaded(root);
			}
		}

		// --- coroutines and Invoke ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string method)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.m_gameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, method);
			s_coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine co in s_coroutines)
			{
				if (ReferenceEquals(co.m_owner, owner) && (method == null || co.m_method == method))
				{
					co.m_done = true;
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			s_invokes.Add(new Pending { owner = owner, method = method, due = Time.s_time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(p => ReferenceEquals(p.owner, owner) && (method == null || p.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_invokes.Exists(p => ReferenceEquals(p.owner, owner) && (method == null || p.method == method));
		}

		static void RunInvokes()
		{
			List<Pending> due = s_invokes.FindAll(p => p.due <= Time.s_time + 1e-6);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Pending p in due)
			{
				if (s_invokes.Remove(p) && Object.Alive(p.owner))
				{
					Messages.CallByName(p.owner, p.method, null);
				}
			}
		}
	}
}
