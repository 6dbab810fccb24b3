using System;
using System.IO;
using GameServer;
using UnityEngine;

/// <summary>
/// The host's part of the start, as Unity's player would do it: the game server stand-in on a free
/// loopback port, the game pointed at it, and the first scene scn_title with its controllers
/// (SceneTitle and TitleUILogin), made again whenever scn_title loads.
/// </summary>
public static class Host
{
	static Host()
	{
		Engine.BuiltInLevels.Add("scn_title");
		Engine.LevelLoaded += delegate(GameObject root)
		{
			if (root.name == "scn_title")
			{
				root.AddComponent<TitleUILogin>();
				root.AddComponent<SceneTitle>();
			}
		};
	}

	public static StandInServer Start()
	{
		StandInServer server = new StandInServer(Path.Combine(AppContext.BaseDirectory, "GameServerData"));
		server.Start();
		FileManager.setURL(server.BaseUrl, server.BaseUrl, server.BaseUrl);

		Application.LoadLevel("scn_title");
		Engine.Run(2);
		return server;
	}
}
