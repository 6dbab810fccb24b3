/*
 * Drives the game from the console. Host.Start gives the server whose URL is printed, then each
 * line from standard input is one command, until input ends or Engine.QuitRequested is set. A tap
 * also runs one frame, and dump prints the active hierarchy. The server is stopped once the loop
 * ends.
 */
using System;
using System.Text;
using GameServer;
using UnityEngine;

/// <summary>
/// Starts the game and takes commands from standard input: tap OBJECT, frames N, dump, quit.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		StandInServer server = Host.Start();
		Console.WriteLine("started: scn_title, server " + server.BaseUrl);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// A limit of two keeps everything after the command as one argument, so an object name
			// with spaces stays whole.
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			switch (words[0])
			{
			case "tap":
				GameObject go = words.Length > 1 ? GameObject.Find(words[1]) : null;
				Console.WriteLine(go != null && UICamera.Tap(go) ? "tapped " + words[1] : "nothing to tap at " + (words.Length > 1 ? words[1] : ""));
				Engine.Run(1);
				break;
			case "frames":
				int n;
				// A missing or non-numeric count runs one frame; "frames x" runs 1.
				Engine.Run(words.Length > 1 && int.TryParse(words[1], out n) ? n : 1);
				break;
			case "dump":
				Console.Write(Dump());
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("commands: tap OBJECT, frames N, dump, quit");
				break;
			}
		}
		server.Stop();
		return 0;
	}

	/// <summary>
	/// Active objects as a tree, with label texts, sprite names and playing sounds.
	/// </summary>
	public static string Dump()
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject go in Engine.AllObjects)
		{
			// Walks start only at roots and recurse into children, so each active object is
			// printed once, indented two spaces per level.
			if (go.transform.parent == null)
			{
				Dump(go.transform, 0, text);
			}
		}
		return text.ToString();
	}

	private static void Dump(Transform t, int depth, StringBuilder text)
	{
		// An inactive object hides its whole subtree from the dump.
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		text.Append(new string(' ', depth * 2)).Append(t.name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
		{
			text.Append(" label=\"").Append(label.text).Append('"');
		}
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null)
		{
			text.Append(" sprite=").Append(sprite.spriteName);
		}
		AudioSource audio = t.GetComponent<AudioSource>();
		if (audio != null && audio.isPlaying && audio.clip != null)
		{
			text.Append(" playing=").Append(audio.clip.name);
		}
		Collider collider = t.GetComponent<Collider>();
		if (collider != null && collider.enabled)
		{
			text.Append(" [tap]");
		}
		text.AppendLine();
		for (int i = 0; i < t.childCount; i++)
		{
			Dump(t.GetChild(i), depth + 1, text);
		}
	}
}
