/*
 * After TestEnv.Start, three frames boot the game, save systemdata, create resident listener
 * objects and show the title screen with its notice and menu. A separate test parses locale
 * message text.
 */
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartBootsShowsTodaysNoticeAndSavesTheSystemData()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Engine.Run(3);
			Assert.True(File.Exists(TestEnv.CacheFile("systemdata")));
			Assert.NotNull(GameObject.Find("__FileDaemon"));
			Assert.NotNull(GameObject.Find("__backbuttonListener"));

			// Every notice date is past: the refund-after-end notice, which has no button.
			GameObject announce = GameObject.Find("scn_title/title_window_announce(Clone)");
			Assert.Equal("払い戻し受付終了のお知らせ", announce.transform.Find("Pages/Title").GetComponent<UILabel>().text);
			Assert.Null(GameObject.Find("scn_title/title_window_announce(Clone)/OKButton"));

			GameObject start = GameObject.Find("scn_title/title_menu(Clone)/btn_start");
			Assert.Equal("ログイン", start.GetComponentInChildren<UILabel>().text);
			// The start button refuses the tap while the notice window is open.
			Assert.False(UICamera.Tap(start));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LocaleMessageKeepsAnOpeningBraceInItsValue()
	{
		System.Collections.Generic.Dictionary<string, string> message = GeneralLocaleMessage.createMessage("TITLE_START = {a{b}\nTITLE_LOGIN = {c}");
		// Worked: {a{b} yields a{b, so only the outer braces are dropped.
		Assert.Equal("a{b", message["TITLE_START"]);
		Assert.Equal("c", message["TITLE_LOGIN"]);
	}
}
