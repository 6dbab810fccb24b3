// Stand-in for Unity 4's Object (UnityEngine): base of every engine object; name, hide flags,
// destroyed-compares-to-null, Instantiate (deep copy with references remapped), Destroy,
// DontDestroyOnLoad, FindObjectOfType(s). Also ScriptableObject, TextAsset and TrackedReference.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int m_id = Interlocked.Increment(ref s_nextId);
		string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		public HideFlags hideFlags { get; set; }

		internal virtual string GetName()
		{
			return m_name;
		}

		internal virtual void SetName(string value)
		{
			m_name = value ?? "";
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return m_id;
		}

		internal static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aa = Alive(a), ba = Alive(b);
			if (!aa || !ba)
			{
				return aa == ba;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (Alive(obj))
			{
				Engine.QueueDestroy(obj, t);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component)
			{
				go = ((Component)target).m_gameObject;
			}
			if (Alive(go))
			{
				go.m_dontDestroy = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Live GameObjects, or components of live GameObjects, of the given type; the array has the
		// asked element type so "as BoxCollider[]" works.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.AllObjects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return TypedArray(type, found);
		}

		// An array whose element type is the asked type (when that is an Object type).
		internal static Object[] TypedArray(Type type, List<Object> items)
		{
			Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, items.Count) : new Object[items.Count];
			items.CopyTo(result);
			return result;
		}

		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_id = Interlocked.Increment(ref s_nextId);
			copy.m_destroyed = false;
			return copy;
		}
	}

	// Unity's handle to engine-owned data (AnimationState): equals null once the owner is gone.
	public class TrackedReference
	{
		internal virtual bool IsAlive
		{
			get { return true; }
		}

		static bool Alive(TrackedReference r)
		{
			return !ReferenceEquals(r, null) && r.IsAlive;
		}

		public static implicit operator bool(TrackedReference r)
		{
			return Alive(r);
		}

		public static bool operator ==(TrackedReference a, TrackedReference b)
		{
			bool aa = Alive(a), ba = Alive(b);
			return (!aa || !ba) ? aa == ba : ReferenceEquals(a, b);
		}

		public static bool operator !=(TrackedReference a, TrackedReference b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return (o == null || o is TrackedReference) && this == (TrackedReference)o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			return CreateInstance(TypeFinder.Find(className));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				return null;
			}
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Messages.Call(so, "Awake");
			Messages.Call(so, "OnEnable");
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];

		public string text
		{
			get
			{
				// A UTF-8 byte order mark is not part of the text.
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
