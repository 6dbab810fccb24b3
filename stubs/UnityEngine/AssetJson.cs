// Stand-in for Unity 4's serialized assets (UnityEngine): reads the stand-in's JSON form of prefabs
// (GameObject trees with components and their fields) and of bundle/Resources assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	internal static class AssetJson
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static string Str(JsonElement e, string key)
		{
			JsonElement v;
			return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}

		static float Num(JsonElement e, string key, float fallback)
		{
			JsonElement v;
			return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : fallback;
		}

		internal static Object ReadAsset(string json, string type)
		{
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(json, options))
			{
				return ReadAsset(doc.RootElement, type);
			}
		}

		// One ASSET: Texture2D, AudioClip, TextAsset, GameObject (a prefab node), Scene, or another
		// Object type (a ScriptableObject of the game's) with "fields".
		internal static Object ReadAsset(JsonElement e, string type)
		{
			type = type ?? Str(e, "type");
			string name = Str(e, "name") ?? "";
			switch (type)
			{
				case "GameObject":
					return ReadPrefab(e);
				case "Texture2D":
					return new Texture2D((int)Num(e, "width", 1), (int)Num(e, "height", 1)) { name = name };
				case "AudioClip":
					return new AudioClip { name = name, m_length = Num(e, "length", 0) };
				case "TextAsset":
					return new TextAsset { name = name, m_bytes = Encoding.UTF8.GetBytes(Str(e, "text") ?? "") };
				case "Scene":
					Engine.s_bundleLevels.Add(name);	// scenes are named, not stored: LoadLevel makes an empty one
					return null;
			}
			Type t = type == null ? null : TypeFinder.Find(type);
			if (t == null || !typeof(Object).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t))
			{
				Debug.LogError("Asset type '" + type + "' is unknown.");
				return null;
			}
			Object asset = (Object)Activator.CreateInstance(t, true);
			asset.name = name;
			JsonElement fields;
			if (e.TryGetProperty("fields", out fields))
			{
				SetFields(asset, fields, null);
			}
			if (asset is ScriptableObject)
			{
				Messages.Call(asset, "Awake");
				Messages.Call(asset, "OnEnable");
			}
			return asset;
		}

		// A prefab: a template GameObject tree that is not in the scene.
		static GameObject ReadPrefab(JsonElement node)
		{
			List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
			GameObject root = BuildNode(node, null, fields);
			foreach (KeyValuePair<Component, JsonElement> f in fields)
			{
				SetFields(f.Key, f.Value, root);
			}
			return root;
		}

		static GameObject BuildNode(JsonElement node, Transform parent, List<KeyValuePair<Component, JsonElement>> fields)
		{
			GameObject go = new GameObject(Str(node, "name") ?? "GameObject", false);
			Transform t = go.transform;
			JsonElement v;
			if (node.TryGetProperty("active", out v))
			{
				go.m_activeSelf = (bool)Convert(v, typeof(bool), null);
			}
			go.layer = (int)Num(node, "layer", 0);
			go.tag = Str(node, "tag") ?? go.tag;
			if (node.TryGetProperty("position", out v))
			{
				t.m_localPosition = (Vector3)Convert(v, typeof(Vector3), null);
			}
			if (node.TryGetProperty("rotation", out v))
			{
				t.m_localRotation = (Quaternion)Convert(v, typeof(Quaternion), null);
			}
			if (node.TryGetProperty("scale", out v))
			{
				t.m_localScale = (Vector3)Convert(v, typeof(Vector3), null);
			}
			if (!ReferenceEquals(parent, null))
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			if (node.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					string typeName = Str(c, "type");
					Type ct = typeName == null ? null : TypeFinder.Find(typeName);
					if (ct == null || !typeof(Component).IsAssignableFrom(ct))
					{
						Debug.LogError("Prefab '" + go.name + "': component type '" + typeName + "' is unknown.");
						continue;
					}
					Component comp = ct == typeof(Transform) ? t : go.AddRaw(ct);
					JsonElement x;
					if (c.TryGetProperty("enabled", out x))
					{
						SetMember(comp, "enabled", x, null);
					}
					if (c.TryGetProperty("fields", out x))
					{
						fields.Add(new KeyValuePair<Component, JsonElement>(comp, x));
					}
				}
			}
			if (node.TryGetProperty("children", out v))
			{
				foreach (JsonElement child in v.EnumerateArray())
				{
					BuildNode(child, t, fields);
				}
			}
			return go;
		}

		static void SetFields(object target, JsonElement fields, GameObject root)
		{
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				SetMember(target, p.Name, p.Value, root);
			}
		}

		// A field (any access, base classes too), else a settable property.
		static void SetMember(object target, string name, JsonElement value, GameObject root)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members);
				if (f != null)
				{
					f.SetValue(target, Convert(value, f.FieldType, root));
					return;
				}
			}
			PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (p != null && p.GetSetMethod(true) != null)
			{
				p.SetValue(target, Convert(value, p.PropertyType, root));
				return;
			}
			Debug.LogError("Asset: " + target.GetType().Name + " has no field '" + name + "'.");
		}

		static float[] Floats(JsonElement v)
		{
			List<float> list = new List<float>();
			foreach (JsonElement x in v.EnumerateArray())
			{
				list.Add((float)(double)Convert(x, typeof(double), null));
			}
			while (list.Count < 4)
			{
				list.Add(list.Count == 3 ? 1 : 0);
			}
			return list.ToArray();
		}

		static object Convert(JsonElement v, Type t, GameObject root)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.Null:
				case JsonValueKind.Undefined:
					return t.IsValueType ? Activator.CreateInstance(t) : null;
				case JsonValueKind.Object:
					return ConvertObject(v, t, root);
				case JsonValueKind.Array:
					return ConvertArray(v, t, root);
			}
			string s = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(string))
			{
				return s;
			}
			if (t.IsEnum)
			{
				return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : Enum.Parse(t, s, true);
			}
			if (t == typeof(bool))
			{
				return v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : bool.Parse(s);
			}
			if (t.IsPrimitive || t == typeof(decimal))
			{
				return System.Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
			}
			if (t == typeof(object))
			{
				return v.ValueKind == JsonValueKind.Number ? (object)v.GetDouble() : v.ValueKind == JsonValueKind.String ? s : (object)bool.Parse(s);
			}
			throw new FormatException("Can't read " + v.GetRawText() + " as " + t.Name);
		}

		static object ConvertArray(JsonElement v, Type t, GameObject root)
		{
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect))
			{
				float[] f = Floats(v);
				int n = v.GetArrayLength();
				if (t == typeof(Vector2))
				{
					return new Vector2(f[0], f[1]);
				}
				if (t == typeof(Vector3))
				{
					return new Vector3(f[0], f[1], f[2]);
				}
				if (t == typeof(Quaternion))
				{
					return n == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
				}
				return t == typeof(Color) ? (object)new Color(f[0], f[1], f[2], f[3]) : new Rect(f[0], f[1], f[2], f[3]);
			}
			Type et = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (et == null)
			{
				throw new FormatException("Can't read an array as " + t.Name);
			}
			IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
			foreach (JsonElement x in v.EnumerateArray())
			{
				items.Add(Convert(x, et, root));
			}
			if (!t.IsArray)
			{
				return items;
			}
			Array a = Array.CreateInstance(et, items.Count);
			items.CopyTo(a, 0);
			return a;
		}

		static object ConvertObject(JsonElement v, Type t, GameObject root)
		{
			JsonElement r;
			if (v.TryGetProperty("ref", out r))
			{
				string path = r.GetString() ?? "";
				Transform tr = ReferenceEquals(root, null) ? null : path == "" || path == "." ? root.transform : root.transform.Find(path);
				if (ReferenceEquals(tr, null))
				{
					Debug.LogError("Prefab '" + (ReferenceEquals(root, null) ? "" : root.name) + "': no object at '" + path + "'.");
					return null;
				}
				string comp = Str(v, "component");
				if (comp != null)
				{
					Type ct = TypeFinder.Find(comp);
					return ct == null ? null : tr.gameObject.GetComponent(ct);
				}
				return typeof(Component).IsAssignableFrom(t) ? tr.gameObject.GetComponent(t) : (object)tr.gameObject;
			}
			if (v.TryGetProperty("resource", out r))
			{
				Object asset = Resources.Load(r.GetString(), typeof(Object).IsAssignableFrom(t) ? t : typeof(Object));
				return t.IsInstanceOfType(asset) ? asset : null;
			}
			// A nested serializable class or struct, field by field.
			object o = Activator.CreateInstance(t, true);
			SetFields(o, v, root);
			return o;
		}
	}
}
