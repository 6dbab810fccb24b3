using System;
using System.IO;
using System.Reflection;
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
	/// As at a new start of the app: no objects, no files, no saved data in memory, SystemBoot.init
	/// not run yet.
	/// </summary>
	public static void Clean()
	{
		Engine.Reset();
		typeof(SystemBoot).GetField("_gIsInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(SystemGlobalData).GetField("_systemData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new SystemGlobalData());
		Directory.CreateDirectory(CachePath);
		foreach (string file in Directory.GetFiles(CachePath))
		{
			File.Delete(file);
		}
	}

	public static string CacheFile(string name)
	{
		return Path.Combine(CachePath, name);
	}
}
