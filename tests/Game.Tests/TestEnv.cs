using System;
using System.IO;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One cache folder for the whole test run (the game reads its path once), emptied before each
/// test.
/// </summary>
public static class TestEnv
{
	public static readonly string CachePath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	static TestEnv()
	{
		Environment.SetEnvironmentVariable("GAME_CACHE_PATH", CachePath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(CachePath, "data"));
	}

	/// <summary>
	/// As at a new start of the app: no objects, no files, no saved data or resident bundles in
	/// memory, SystemBoot.init not run yet.
	/// </summary>
	public static void Clean()
	{
		Engine.Reset();
		typeof(SystemBoot).GetField("_gIsInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(SystemGlobalData).GetField("_systemData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new SystemGlobalData());
		foreach (Type resident in new Type[] { typeof(SoundResident), typeof(SystemLoadTips), typeof(utlUIResidentAtras) })
		{
			resident.GetField("_setupedVersion", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, int.MinValue);
		}
		JSONsnd._callBGMLoad = false;
		CompositeManager._result_back_no = false;
		GeneralCreateCapture._gBuffer = null;
		((System.Collections.IList)typeof(SoundBGM).GetField("__gFader", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		Directory.CreateDirectory(CachePath);
		foreach (string file in Directory.GetFiles(CachePath))
		{
			File.Delete(file);
		}
	}

	/// <summary>
	/// The program's start (Host.Start) after a clean state; the caller stops the server.
	/// </summary>
	public static StandInServer Start()
	{
		Clean();
		FileManager._instance = new FileManager();
		JSONback_register.clear();
		SystemError.resetErrorCount();
		SceneCommonRequest.clearEnableInput();
		SceneCommonRequest._gUserID = 0;
		net.jalsato.asdk.unity.AuthorizerPlugin.reset();
		net.jalsato.asdk.unity.WalletPlugin.reset();
		return Host.Start();
	}

	/// <summary>
	/// Runs frames until done; downloads run on other threads, so real time passes between frames.
	/// </summary>
	public static void RunUntil(Func<bool> done)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < 3000, "timed out");
			Engine.Step();
			Thread.Sleep(1);
		}
	}

	/// <summary>
	/// Runs frames until no request or screen build is in progress.
	/// </summary>
	public static void Settle()
	{
		RunUntil(() => !SceneCommonRequest._isLoading && FileManager._instance.getRestRequest() == 0);
		Engine.Run(2);
	}

	/// <summary>
	/// Sends the request of an action from an object, as SystemSendRequest does, and waits for
	/// its screen.
	/// </summary>
	public static void Request(string action)
	{
		new GameObject("__request").AddComponent<SystemSendRequest>().request(FileManager._gRequestURL + action + "=true");
		Settle();
	}

	/// <summary>
	/// Follows a JUMP link to an action, as a tapped button would, and waits for its screen.
	/// </summary>
	public static void Follow(string action)
	{
		JSONlink link = new JSONlink();
		link.type = (int)JSONlink.TYPE.JUMP;
		link.action = action;
		link.doLink("btn_test");
		Settle();
	}

	/// <summary>
	/// How many requests the server got whose line contains the text.
	/// </summary>
	public static int Requests(StandInServer server, string text)
	{
		lock (server.Log)
		{
			return server.Log.FindAll(line => line.Contains(text)).Count;
		}
	}

	/// <summary>
	/// Objects of a screen (screens are scenes, which are engine content): lbl_* are labels,
	/// others buttons with a collider and a child label.
	/// </summary>
	public static void Screen(params string[] names)
	{
		foreach (string name in names)
		{
			GameObject go = new GameObject(name);
			if (name.StartsWith("lbl_"))
			{
				go.AddComponent<UILabel>();
				continue;
			}
			go.AddComponent<BoxCollider>();
			new GameObject("Label").AddComponent<UILabel>().transform.parent = go.transform;
		}
	}

	public static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// The last request the server got for an action (asset bundles aside).
	/// </summary>
	public static string LastRequest(StandInServer server)
	{
		lock (server.Log)
		{
			return server.Log.FindLast(line => line.Contains("=true"));
		}
	}

	public static string CacheFile(string name)
	{
		return Path.Combine(CachePath, name);
	}
}
