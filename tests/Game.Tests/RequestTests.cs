/*
 * Exercises the request cycle against a StandInServer started by TestEnv.Start. Most tests build
 * label and button objects with TestEnv.Screen, ask for a screen with TestEnv.Request and tap
 * buttons through UICamera.Tap. They then read the query line the server logged and the label
 * texts the replies wrote. Engine.Run and TestEnv.Settle advance frames so link handling and
 * downloads finish before each assert. The server is stopped in finally, because TestEnv.Start
 * leaves that to the caller.
 */
using GameServer;
using UnityEngine;
using Xunit;

public class RequestTests
{
	[Fact]
	public void TapOnALinkRequestsTheNextScreenWithItsParameters()
	{
		// TestEnv.Start resets game statics and empties the cache folder before starting the
		// server, so no earlier test leaks state into this one.
		StandInServer server = TestEnv.Start();
		try
		{
			// The objects must exist before the request, since the replies write into objects
			// found by these names; lbl_next_title is made now so the next screen's reply can fill
			// it.
			TestEnv.Screen("lbl_link_title", "btn_jump", "lbl_next_title");
			TestEnv.Request("scn_link");
			Assert.Equal("リンク", TestEnv.Text("lbl_link_title"));

			// A true result shows the button took the input; later asserts use a false result to
			// show input is blocked.
			Assert.True(UICamera.Tap(GameObject.Find("btn_jump")));
			TestEnv.Settle();

			string request = TestEnv.LastRequest(server);
			// The query starts with the action set to true, then the user id (0 after
			// TestEnv.Start), d and an empty sv; page=2 comes from the link's parameters.
			Assert.StartsWith("GET /scn_next=true&user_id=0&d=a&sv=&page=2", request);
			// t carries the token of the scn_link reply, btn_uk names the tapped object and
			// from_ua comes last.
			Assert.Contains("&t=tk_link", request);
			Assert.Contains("&btn_uk=btn_jump", request);
			Assert.EndsWith("&from_ua=ua_link", request);
			Assert.Equal("つぎ", TestEnv.Text("lbl_next_title"));
			// A JUMP replaces the screen, so the old root UI_link is gone, unlike the LOAD case in
			// the next test.
			Assert.Null(GameObject.Find("UI_link"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LinksThatStayOnTheScreenShiftChangeOrOpenTheBrowser()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			// lbl_popup_title is filled only by the screen that LOAD opens.
			TestEnv.Screen("lbl_link_title", "lbl_link_step", "btn_shift", "btn_shift_prev", "btn_shift_offset", "btn_none", "btn_browser", "btn_browser_direct", "btn_load", "lbl_popup_title");
			TestEnv.Request("scn_link");
			Assert.Equal("1", TestEnv.Text("lbl_link_step"));

			UICamera.Tap(GameObject.Find("btn_shift"));
			// Two frames are enough for a link that stays on the screen, since no reply has to be
			// awaited.
			Engine.Run(2);
			Assert.Equal("2", TestEnv.Text("lbl_link_step"));
			UICamera.Tap(GameObject.Find("btn_shift_prev"));
			Engine.Run(2);
			Assert.Equal("1", TestEnv.Text("lbl_link_step"));
			UICamera.Tap(GameObject.Find("btn_shift_offset"));
			Engine.Run(2);
			// Worked: the step starts at 1, btn_shift moves it to 2 and btn_shift_prev back to 1,
			// then btn_shift_offset jumps from 1 to 3, two steps at once.
			Assert.Equal("3", TestEnv.Text("lbl_link_step"));

			UICamera.Tap(GameObject.Find("btn_none"));
			Engine.Run(2);
			Assert.Equal("NONE", TestEnv.Text("lbl_link_title"));

			UICamera.Tap(GameObject.Find("btn_browser"));
			Engine.Run(2);
			// The browser link opens a URL built like a request under the request base URL,
			// carrying the button name; the direct variant opens its stored address unchanged.
			Assert.StartsWith(FileManager._gRequestURL + "scn_help=true&user_id=0&d=a&sv=", Engine.LastOpenedURL);
			Assert.Contains("&btn_uk=btn_browser", Engine.LastOpenedURL);
			UICamera.Tap(GameObject.Find("btn_browser_direct"));
			Engine.Run(2);
			Assert.Equal("http://127.0.0.1/help.html", Engine.LastOpenedURL);

			// LOAD lays the next screen over this one.
			UICamera.Tap(GameObject.Find("btn_load"));
			TestEnv.Settle();
			Assert.Equal("ポップアップ", TestEnv.Text("lbl_popup_title"));
			// Both roots exist because LOAD adds UI_popup without removing UI_link.
			Assert.NotNull(GameObject.Find("UI_link"));
			Assert.NotNull(GameObject.Find("UI_popup"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ConfirmedLinkFollowsOnlyAfterOk()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Screen("lbl_link_title", "btn_confirm", "lbl_next_title");
			TestEnv.Request("scn_link");
			// This is kept for a reference comparison: if no new request is logged, FindLast
			// returns the same string object.
			string before = TestEnv.LastRequest(server);

			UICamera.Tap(GameObject.Find("btn_confirm"));
			Engine.Run(2);
			GameObject window = GameObject.Find("window_general(Clone)");
			Assert.Equal("移動しますか?", window.transform.Find("Message").GetComponent<UILabel>().text);
			// While the confirm window is open, taps on the screen beneath it are refused.
			Assert.False(UICamera.Tap(GameObject.Find("btn_confirm")));

			// NG closes the window without following the link, so the last logged request stays
			// the same object.
			UICamera.Tap(window.transform.Find("NGButton").gameObject);
			TestEnv.Settle();
			Assert.Same(before, TestEnv.LastRequest(server));

			UICamera.Tap(GameObject.Find("btn_confirm"));
			Engine.Run(2);
			UICamera.Tap(GameObject.Find("window_general(Clone)/OKButton"));
			TestEnv.Settle();
			// Only OK sends the link's request.
			Assert.StartsWith("GET /scn_next=true", TestEnv.LastRequest(server));
			Assert.Equal("つぎ", TestEnv.Text("lbl_next_title"));
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>
	/// Stands in for the animation helpers that obj actions IN, OUT and ACTIVE talk to.
	/// </summary>
	private class AnimationRecorder : MonoBehaviour
	{
		/// <summary>
		/// TYPE.Length serves as the not-yet-set value, so the asserts can tell whether
		/// setAnimationTYPE was reached.
		/// </summary>
		public utlVirtualAreaAnimation.TYPE _type = utlVirtualAreaAnimation.TYPE.Length;

		/// <summary>
		/// The method is private, so the game code can reach it only by name through a Unity
		/// message or reflection; renaming it silently breaks the test.
		/// </summary>
		private void setAnimationTYPE(utlVirtualAreaAnimation.TYPE type)
		{
			_type = type;
		}
	}

	[Fact]
	public void ReplyBuildsTheScreenAndTheNextReplyRefreshesIt()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Screen("lbl_title", "lbl_hide", "lbl_hide2", "lbl_in", "lbl_out", "lbl_active", "btn_ok", "btn_off");
			// The recorders are added before the request so the reply's IN and OUT actions find
			// them on these objects.
			AnimationRecorder animIn = GameObject.Find("lbl_in").AddComponent<AnimationRecorder>();
			AnimationRecorder animOut = GameObject.Find("lbl_out").AddComponent<AnimationRecorder>();
			// UIButtonMessage lets the test see the first reply disable btn_off and the refresh
			// enable it again.
			UIButtonMessage off = GameObject.Find("btn_off").AddComponent<UIButtonMessage>();
			TestEnv.Request("scn_build");

			Assert.Equal("ようこそ", TestEnv.Text("lbl_title"));
			Assert.Equal(Color.red, GameObject.Find("lbl_title").GetComponent<UILabel>().color);
			Assert.Null(GameObject.Find("lbl_hide"));
			// The hidden object cannot be found but is still recorded by name in SceneRootInfo,
			// which lets the refresh show it again.
			Assert.True(SceneRootInfo.checkHidedByName("lbl_hide"));
			Assert.Equal(utlVirtualAreaAnimation.TYPE.IN, animIn._type);
			Assert.Equal(utlVirtualAreaAnimation.TYPE.OUT, animOut._type);
			Assert.Equal("決定", TestEnv.Text("btn_ok/Label"));
			Assert.NotNull(GameObject.Find("btn_ok").GetComponent<utlUILink>());
			Assert.False(off.enabled);
			Assert.Equal("こんにちは", JSONdictionary.getValue("greeting"));
			Assert.Equal("tk_build", JSONresponseHeader._gToken);
			Assert.NotNull(Object.FindObjectOfType(typeof(SystemJSONEvent)));
			GameObject scene = GameObject.Find("UI_build");

			// A second reply for the same screen updates the objects in place; the UI_build root
			// is still the same object afterwards.
			TestEnv.Request("scn_build_refresh");
			Assert.Equal("更新", TestEnv.Text("lbl_title"));
			Assert.Equal("SHOW", TestEnv.Text("lbl_hide"));
			Assert.False(SceneRootInfo.checkHidedByName("lbl_hide"));
			Assert.Equal("有効", TestEnv.Text("btn_off/Label"));
			Assert.True(off.enabled);
			// The SystemJSONEvent left by the first reply is removed by the refresh.
			Assert.Null(Object.FindObjectOfType(typeof(SystemJSONEvent)));
			Assert.Same(scene, GameObject.Find("UI_build"));
			Assert.Equal("tk_refresh", JSONresponseHeader._gToken);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ReplyBooleansAreTakenInAnyCase()
	{
		// No server is needed because parse reads its fields straight from a Hashtable.
		JSONmission_event e = new JSONmission_event();
		e.parse(new System.Collections.Hashtable { { "auto_shift", true }, { "wipe_shift", false } });
		Assert.True(e.auto_shift);
		Assert.False(e.wipe_shift);
	}

	[Fact]
	public void BackLinkAndBackKeyReturnToThePreviousScreen()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Screen("lbl_link_title", "btn_jump", "lbl_next_title", "back_button");
			// Button is made on its own and moved under back_button so that the path
			// back_button/Button resolves.
			TestEnv.Screen("Button");
			GameObject.Find("Button").transform.parent = GameObject.Find("back_button").transform;
			TestEnv.Request("scn_link");
			UICamera.Tap(GameObject.Find("btn_jump"));
			TestEnv.Settle();

			UICamera.Tap(GameObject.Find("back_button/Button"));
			TestEnv.Settle();
			string back = TestEnv.LastRequest(server);
			Assert.StartsWith("GET /scn_link=true", back);
			Assert.EndsWith("&btn_uk=Button&back_btn=1", back);
			// IndexOf equals LastIndexOf only when btn_uk occurs once, so the earlier request's
			// btn_uk is not carried into the back request.
			Assert.Equal(back.IndexOf("btn_uk="), back.LastIndexOf("btn_uk="));
			Assert.Null(GameObject.Find("UI_next"));

			// The Android back key presses the screen's back button.
			UICamera.Tap(GameObject.Find("btn_jump"));
			TestEnv.Settle();
			Engine.PressKey(KeyCode.Escape);
			// One frame lets the key be seen before Settle waits for the resulting request.
			Engine.Run(1);
			TestEnv.Settle();
			Assert.StartsWith("GET /scn_link=true", TestEnv.LastRequest(server));
			Assert.NotNull(GameObject.Find("UI_link"));

			// With exit enabled the same key asks the engine to quit; finally resets this static
			// flag so later tests start without it.
			SystemBackButton._isEnableExit = true;
			Engine.PressKey(KeyCode.Escape);
			Engine.Run(1);
			Assert.True(Engine.QuitRequested);
		}
		finally
		{
			SystemBackButton._isEnableExit = false;
			server.Stop();
		}
	}

	[Fact]
	public void RedirectFollowsAfterTheScreenAndShiftsStepOnTime()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Screen("lbl_next_title", "lbl_step");
			TestEnv.Request("scn_redirect");
			// The redirect is sent only after the first screen is built, so a second Settle waits
			// for it.
			TestEnv.Settle();
			string redirect = TestEnv.LastRequest(server);
			Assert.StartsWith("GET /scn_next=true", redirect);
			// A redirect is logged with btn_uk=redirect in place of a button name.
			Assert.Contains("&btn_uk=redirect", redirect);
			Assert.EndsWith("&from_ua=ua_redirect", redirect);
			Assert.Equal("つぎ", TestEnv.Text("lbl_next_title"));

			TestEnv.Request("scn_shift");
			Assert.Equal("1", TestEnv.Text("lbl_step"));
			// Worked: the step is 1 at once, 2 after 1.1 s and 3 after a further 0.6 s, 1.7 s in
			// all.
			Engine.RunSeconds(1.1f);
			Assert.Equal("2", TestEnv.Text("lbl_step"));
			Engine.RunSeconds(0.6f);
			Assert.Equal("3", TestEnv.Text("lbl_step"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void FailedRequestOpensTheErrorWindowAndASecondErrorGoesToTheTitle()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Screen("lbl_next_title", "btn_x");
			TestEnv.Request("scn_next");
			JSONlink link = new JSONlink();
			link.type = (int)JSONlink.TYPE.JUMP;
			link.action = "scn_missing";
			link.doLink("btn_x");
			TestEnv.Settle();
			Assert.Equal("データの取得に失敗しました。\n(H2_#004A)", TestEnv.Text("window_err(Clone)/Contents/Label"));
			// Input stays blocked while the error window is open.
			Assert.False(UICamera.Tap(GameObject.Find("btn_x")));

			// OK asks for the previous screen again, which is built with input free.
			GameObject.Find("lbl_next_title").GetComponent<UILabel>().text = "";
			UICamera.Tap(GameObject.Find("window_err(Clone)/OKButton"));
			TestEnv.Settle();
			Assert.StartsWith("GET /scn_next=true", TestEnv.LastRequest(server));
			// OK retries the previous screen as a back request, tagged with OKButton and
			// back_btn=1.
			Assert.EndsWith("&btn_uk=OKButton&back_btn=1", TestEnv.LastRequest(server));
			Assert.Null(GameObject.Find("window_err(Clone)"));
			Assert.Equal("つぎ", TestEnv.Text("lbl_next_title"));
			Assert.True(SceneCommonRequest._enableInput);

			link.doLink("btn_x");
			TestEnv.Settle();
			// With the server stopped, the retry sent by the next OK fails too, giving two
			// failures in a row.
			server.Stop();
			UICamera.Tap(GameObject.Find("window_err(Clone)/OKButton"));
			TestEnv.Settle();
			// A further error while that window is open keeps the one window.
			SystemError._gErrorCode = SystemError.CODE.MISSING_FILE;
			Assert.Single(Object.FindObjectsOfType(typeof(SystemErrorMessageShow)));
			// The second failure in a row opens a second window, whose OK reloads the title.
			Assert.True(UICamera.Tap(GameObject.Find("window_err(Clone)/OKButton")));
			TestEnv.Settle();
			// The title reload replaces the whole scene, so objects of the old screen such as
			// btn_x are gone.
			Assert.Equal("scn_title", Application.loadedLevelName);
			Assert.Null(GameObject.Find("btn_x"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void RequestsCarryTheLastServerVersionUntilTheCacheIsEmptied()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Request("scn_next");
			// The first reply stores a server version, 12 here, which the next request sends as
			// sv.
			TestEnv.Follow("scn_next");
			Assert.Contains("&sv=12&", TestEnv.LastRequest(server));

			// Booting with another locale empties the file cache.
			SystemGlobalData.instance.system._data._lastLocale = "EN";
			SystemGlobalData.save();
			// Clearing _gIsInited through reflection lets init run again in the same process.
			typeof(SystemBoot).GetField("_gIsInited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
			SystemBoot.init();
			TestEnv.Follow("scn_next");
			Assert.Contains("&sv=&", TestEnv.LastRequest(server));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void RequestWithoutAnswerTimesOutAfterFortySeconds()
	{
		StandInServer server = TestEnv.Start();
		// Port 0 lets the system pick a free port; the listener accepts connections but never
		// answers them.
		System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			FileManager.setURL("http://localhost:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port + "/", null, null);
			new GameObject("__request").AddComponent<SystemSendRequest>().request(FileManager._gRequestURL + "scn_next=true");
			// Worked: at 39.5 s the request is still connecting with no window, and by 40.5 s the
			// timeout message is shown.
			Engine.RunSeconds(39.5f);
			Assert.True(SceneCommonRequest._isPreConnecting);
			Assert.Null(GameObject.Find("window_err(Clone)"));

			Engine.RunSeconds(1f);
			Assert.StartsWith("通信がタイムアウトしました。", TestEnv.Text("window_err(Clone)/Contents/Label"));
			Assert.False(SceneCommonRequest._isLoading);
		}
		finally
		{
			// The listener is stopped in finally so its port is released even when an assert
			// fails.
			silent.Stop();
			server.Stop();
		}
	}
}
