// Stand-in for Unity 4's Object.Instantiate (UnityEngine): copies a GameObject tree with all its
// components and their fields; references into the copied tree point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!Object.Alive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component comp = original as Component;
			GameObject src = !ReferenceEquals(comp, null) ? comp.m_gameObject : original as GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (ReferenceEquals(src, null))
			{
				// An asset (ScriptableObject, material, ...): a field copy of its own.
				Object asset = original.CloneAsset();
				CopyFields(original, asset, map);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			List<Component[]> pairs = new List<Component[]>();
			GameObject copy = CopyStructure(src, null, map, pairs);
			foreach (Component[] p in pairs)
			{
				CopyFields(p[0], p[1], map);
			}
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform;
			t.m_localPosition = place ? position : src.transform.position;
			t.m_localRotation = place ? rotation : src.transform.rotation;
			foreach (Component[] p in pairs)
			{
				p[1].EngineAfterClone();
			}
			copy.EnterScene();
			return ReferenceEquals(comp, null) ? copy : (Object)map[comp];
		}

		static GameObject CopyStructure(GameObject src, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.m_activeSelf = src.m_activeSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			Transform st = src.transform, dt = dst.transform;
			dt.m_localPosition = st.m_localPosition;
			dt.m_localRotation = st.m_localRotation;
			dt.m_localScale = st.m_localScale;
			map[src] = dst;
			map[st] = dt;
			if (!ReferenceEquals(parent, null))
			{
				dt.m_parent = parent;
				parent.m_children.Add(dt);
			}
			foreach (Component c in src.m_components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component d = dst.AddRaw(c.GetType());
				if (c is Behaviour)
				{
					((Behaviour)d).m_enabled = ((Behaviour)c).m_enabled;
				}
				map[c] = d;
				pairs.Add(new Component[] { c, d });
			}
			foreach (Transform child in st.m_children)
			{
				CopyStructure(child.gameObject, dt, map, pairs);
			}
			return dst;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		// Copies the instance fields of src into dst, from its own type down to the engine base classes.
		// Fields the copy rules leave alone (delegates, dictionaries, readonly, [NonSerialized]) keep the
		// value dst got from its constructor.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object v;
					// Private fields are copied whether or not they carry [SerializeField], where
					// Unity's Instantiate copies only the fields it serializes.
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !CopyValue(f.GetValue(src), map, out v))
					{
						continue;
					}
					f.SetValue(dst, v);
				}
			}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType)
			{
				return true;
			}
			object known;
			if (map.TryGetValue(v, out known))
			{
				result = known;
				return true;
			}
			if (v is Object)
			{
				return true;	// outside the copied tree: shared
			}
			if (v is Delegate)
			{
				return false;
			}
			Type vt = v.GetType();
			if (vt.IsArray && vt.GetArrayRank() == 1)
			{
				Array a = (Array)v;
				Array b = Array.CreateInstance(vt.GetElementType(), a.Length);
				map[v] = b;
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					CopyValue(a.GetValue(i), map, out e);
					b.SetValue(e, i);
				}
				result = b;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList b = (IList)Activator.CreateInstance(vt);
				map[v] = b;
				foreach (object item in (IList)v)
				{
					object e;
					CopyValue(item, map, out e);
					b.Add(e);
				}
				result = b;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && (vt.Namespace == null || !vt.Namespace.StartsWith("System")))
			{
				// A [Serializable] class of the game's: copied member by member, as Unity serializes it.
				object b = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
				// Registering the copy in map keeps one shared copy for an object reached through
				// several fields, where Unity's serialization gives each such field its own copy.
				map[v] = b;
				CopyFields(v, b, map);
				result = b;
				return true;
			}
			return false;
		}
	}
}
