// Stand-in for Unity 4's script messaging (UnityEngine): finds script methods by name (any access,
// inherited) for the lifecycle messages, SendMessage/BroadcastMessage and animation events; and
// finds component types by name for prefabs and AddComponent(string).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Script methods of that name, most derived first (engine base classes are not scripts).
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (!s_methods.TryGetValue((type, name), out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
					&& t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Declared))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition)
						{
							list.Add(m);
						}
					}
				}
				found = list.ToArray();
				s_methods[(type, name)] = found;
			}
			return found;
		}

		static object Run(object target, MethodInfo m, object[] args, bool startCoroutine)
		{
			try
			{
				object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (startCoroutine && r is IEnumerator && target is MonoBehaviour)
				{
					Engine.StartCoroutine((MonoBehaviour)target, (IEnumerator)r, m.Name);
				}
				return r;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		static bool Fits(Type p, object value)
		{
			return value == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(value);
		}

		// A message without argument (Awake, Update, ...); an IEnumerator result runs as a coroutine.
		internal static bool Call(object target, string name)
		{
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				if (m.GetParameters().Length == 0)
				{
					Run(target, m, null, true);
					return true;
				}
			}
			return false;
		}

		// The method for one optional argument: a one-parameter method that takes it first, else none.
		static MethodInfo Pick(Type type, string name, object value, bool hasArg)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (hasArg ? Fits(ps[0].ParameterType, value) : !ps[0].ParameterType.IsValueType))
				{
					return m;
				}
				if (ps.Length == 0 && none == null)
				{
					none = m;
				}
			}
			return none;
		}

		// Invoke / StartCoroutine(string): calls the method and returns what it returned.
		internal static object CallByName(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Pick(target.GetType(), name, value, value != null);
			if (m == null)
			{
				Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which does not exist.");
				return null;
			}
			return Run(target, m, m.GetParameters().Length == 1 ? new object[] { value } : null, false);
		}

		// SendMessage (direction 0), BroadcastMessage (1: the subtree), SendMessageUpwards (-1: the parents).
		internal static void Send(GameObject go, string name, object value, bool hasArg, SendMessageOptions options, int direction)
		{
			List<GameObject> targets = direction > 0 ? go.Subtree() : new List<GameObject> { go };
			for (Transform t = go.transform.m_parent; direction < 0 && !ReferenceEquals(t, null); t = t.m_parent)
			{
				targets.Add(t.m_gameObject);
			}
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (g.m_destroyed || !g.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in g.m_components.ToArray())
				{
					MethodInfo m = c is MonoBehaviour && !c.m_destroyed ? Pick(c.GetType(), name, value, hasArg) : null;
					if (m != null)
					{
						received = true;
						Run(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null, true);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		// An AnimationEvent: the parameter is picked by the receiver's parameter type.
		internal static void SendEvent(GameObject go, AnimationEvent e)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_destroyed)
				{
					continue;
				}
				foreach (MethodInfo m in Methods(c.GetType(), e.functionName))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1)
					{
						continue;
					}
					object[] args = null;
					if (ps.Length == 1)
					{
						Type p = ps[0].ParameterType;
						object arg = p == typeof(string) ? e.stringParameter : p == typeof(float) ? e.floatParameter : p == typeof(int) ? e.intParameter
							: p == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
						args = new object[] { arg };
					}
					received = true;
					Run(c, m, args, true);
					break;
				}
			}
			if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver!");
			}
		}
	}

	internal static class TypeFinder
	{
		// By simple name: UnityEngine first, then a global-namespace type of any loaded assembly, then a full name.
		internal static Type Find(string name)
		{
			Type t = typeof(Object).Assembly.GetType("UnityEngine." + name);
			if (t != null)
			{
				return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name);
				if (t != null)
				{
					return t;
				}
			}
			return null;
		}
	}
}
