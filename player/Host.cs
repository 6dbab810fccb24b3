using System;
using System.IO;
using GameServer;
using UnityEngine;

/// <summary>
/// The host's part of the start, as Unity's player would do it: the game server stand-in on a free
/// loopback port, the game pointed at it, and the first scene scn_title with its controllers
/// (SceneTitle and TitleUILogin).
/// </summary>
public static class Host
{
	public static StandInServer Start()
	{
		StandInServer server = new StandInServer(Path.Combine(AppContext.BaseDirectory, "GameServerData"));
		server.Start();
		FileManager.setURL(server.BaseUrl, server.BaseUrl, server.BaseUrl);

		Engine.BuiltInLevels.Add("scn_title");
		Application.LoadLevel("scn_title");
		GameObject title = GameObject.Find("scn_title");
		title.AddComponent<TitleUILogin>();
		title.AddComponent<SceneTitle>();
		Engine.Run(2);
		return server;
	}
}
