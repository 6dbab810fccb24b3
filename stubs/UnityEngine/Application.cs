// Stand-in for Unity 4's Application, Resources and AssetBundle (UnityEngine): Android platform,
// cache/data folders from settings, scene loading by name (a loaded scene is an empty root object),
// Resources.Load from Engine.ResourcesRoot and asset bundles in the stand-in's JSON format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static string s_loadedLevelName = "";

		public static RuntimePlatform platform
		{
			// Always reports Android whatever the host, unlike Unity, which reports the platform
			// it actually runs on.
			get { return RuntimePlatform.Android; }
		}

		public static bool isPlaying
		{
			// Always true here, unlike Unity, which gives false in the editor outside play mode.
			get { return true; }
		}

		/// <summary>
		/// The folder comes from an environment variable, or else a subfolder of the working
		/// directory, and is created on each read; Unity instead gives a fixed path for the device.
		/// </summary>
		static string Folder(string variable, string fallback)
		{
			string path = Environment.GetEnvironmentVariable(variable);
			if (string.IsNullOrEmpty(path))
			{
				path = Path.Combine(Directory.GetCurrentDirectory(), fallback);
			}
			Directory.CreateDirectory(path);
			return path;
		}

		public static string temporaryCachePath
		{
			get { return Folder("GAME_CACHE_PATH", "cache"); }
		}

		public static string dataPath
		{
			get { return Folder("GAME_DATA_PATH", "data"); }
		}

		public static ThreadPriority backgroundLoadingPriority { get; set; }

		public static int targetFrameRate { get; set; }

		public static string loadedLevelName
		{
			get { return s_loadedLevelName; }
		}

		public static bool isLoadingLevel
		{
			get { return Engine.s_ops.Exists(op => op.m_isLevel); }
		}

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return Engine.BuiltInLevels.Contains(levelName) || Engine.s_bundleLevels.Contains(levelName);
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadScene(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.LoadScene(name, true);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return new AsyncOperation(() => Engine.LoadScene(levelName, false), true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return new AsyncOperation(() => Engine.LoadScene(levelName, true), true);
		}

		public static void OpenURL(string url)
		{
			// Only logs the address and records it, where Unity hands it to the system to open.
			Debug.Log("[OpenURL] " + url);
			Engine.LastOpenedURL = url;
		}

		public static void Quit()
		{
			// Only raises a flag, where Unity closes the player.
			Engine.QuitRequested = true;
		}
	}

	public sealed class Resources
	{
		static readonly string[] s_extensions = { ".prefab", ".asset", ".txt", ".bytes", ".png", ".jpg" };
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			s_cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// The first file "path + extension" under Engine.ResourcesRoot whose asset is of that type; a
		// component type asks for that component of a prefab's root.
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string ext in s_extensions)
			{
				Object asset = LoadFile(path + ext);
				GameObject go = asset as GameObject;
				if (!ReferenceEquals(go, null) && typeof(Component).IsAssignableFrom(systemTypeInstance))
				{
					asset = go.GetComponent(systemTypeInstance);
				}
				if (Object.Alive(asset) && systemTypeInstance.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			return null;
		}

		static Object LoadFile(string relative)
		{
			Object asset;
			if (s_cache.TryGetValue(relative, out asset) && Object.Alive(asset))
			{
				return asset;
			}
			string file = Path.Combine(Engine.ResourcesRoot, relative);
			if (!File.Exists(file))
			{
				return null;
			}
			string ext = Path.GetExtension(relative);
			string name = Path.GetFileNameWithoutExtension(relative);
			if (ext == ".txt" || ext == ".bytes")
			{
				asset = new TextAsset { m_bytes = File.ReadAllBytes(file) };
			}
			else if (ext == ".png" || ext == ".jpg")
			{
				// The image file's contents are never read, so each texture is 1x1, unlike Unity,
				// which loads the picture at its own size.
				asset = new Texture2D(1, 1);
			}
			else
			{
				asset = AssetJson.ReadAsset(File.ReadAllText(file), ext == ".prefab" ? "GameObject" : null);
			}
			if (!ReferenceEquals(asset, null))
			{
				if (string.IsNullOrEmpty(asset.name) || ext != ".prefab" && ext != ".asset")
				{
					asset.name = name;
				}
				s_cache[relative] = asset;
			}
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Frees nothing, unlike Unity, which unloads assets that nothing references.
			return new AsyncOperation(null, false);
		}
	}

	public sealed class AssetBundle : Object
	{
		Object m_mainAsset;
		List<Object> m_assets = new List<Object>();

		public Object mainAsset
		{
			get { return m_mainAsset; }
		}

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest(FromBytes(binary));
		}

		// The stand-in bundle: UTF-8 JSON { "mainAsset": ASSET, "assets": [ASSET, ...] }; null if not one.
		internal static AssetBundle FromBytes(byte[] data)
		{
			try
			{
				using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(data))
				{
					System.Text.Json.JsonElement root = doc.RootElement, e;
					if (root.ValueKind != System.Text.Json.JsonValueKind.Object)
					{
						return null;
					}
					AssetBundle bundle = new AssetBundle();
					if (root.TryGetProperty("mainAsset", out e))
					{
						bundle.m_mainAsset = AssetJson.ReadAsset(e, null);
						bundle.Add(bundle.m_mainAsset);
					}
					if (root.TryGetProperty("assets", out e))
					{
						foreach (System.Text.Json.JsonElement a in e.EnumerateArray())
						{
							bundle.Add(AssetJson.ReadAsset(a, null));
						}
					}
					return bundle;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		void Add(Object asset)
		{
			if (!ReferenceEquals(asset, null))
			{
				m_assets.Add(asset);
			}
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			foreach (Object a in m_assets)
			{
				if (a.name == name && type.IsInstanceOfType(a))
				{
					return a;
				}
			}
			return null;
		}

		public Object[] LoadAll(Type type)
		{
			return TypedArray(type, m_assets.FindAll(a => type.IsInstanceOfType(a)));
		}

		public Object[] LoadAll()
		{
			return LoadAll(typeof(Object));
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object a in m_assets)
				{
					Engine.DestroyNow(a);
				}
			}
			m_assets.Clear();
			m_mainAsset = null;
		}
	}

	public sealed class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle m_bundle;

		internal AssetBundleCreateRequest(AssetBundle bundle) : base(null, false)
		{
			m_bundle = bundle;
		}

		public AssetBundle assetBundle
		{
			get { return m_bundle; }
		}
	}
}
