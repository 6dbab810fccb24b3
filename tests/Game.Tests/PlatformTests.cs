/*
 * Drives the platform's login, logout, payment, dialog, moderation, signed-request, notification
 * and widget flows by sending the title's handler messages or tapping built objects. The plugin
 * objects keep what they were asked to show, pay or schedule, so each test checks those lists
 * along with the server's requests. Each test waits with RunUntil for a request or a state, then
 * Settle before asserting the saved grade, the URL sent or the screen. A small helper decodes the
 * latest JSON a dialog plugin was shown; the others find the title root and build paths under the
 * login-check window.
 */
using System.Collections;
using GameServer;
using Jalsato;
using net.jalsato.asdk.unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The platform's jobs begin behind the title's end-of-service notice: each test starts at the
/// handler that the title's button would call.
/// </summary>
public class PlatformTests
{
	private static GameObject Title()
	{
		return GameObject.Find("scn_title");
	}

	private static Hashtable LastShown(System.Collections.Generic.List<string> shown)
	{
		// Decodes the most recent entry only; an empty list gives index -1, which List rejects
		// with ArgumentOutOfRangeException.
		return (Hashtable)MiniJSON.JsonDecode(shown[shown.Count - 1]);
	}

	private static string Window(string path)
	{
		return "title_window_logincheck(Clone)/" + path;
	}

	[Fact]
	public void LoginCheckWindowLogsInSavesTheGradeAndEntersTheGame()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Title().SendMessage("onTriggerLoginCheck");
			Engine.Run(1);
			Assert.Equal("ログイン", TestEnv.Text(Window("Title")));
			Assert.Equal("このアカウントで続ける", TestEnv.Text(Window("ContinueButton/Label")));

			// Cancel closes the window and nobody logs in.
			UICamera.Tap(GameObject.Find(Window("CanselButton")));
			// Thirty frames give the cancelled window time to close.
			Engine.Run(30);
			Assert.Null(GameObject.Find("title_window_logincheck(Clone)"));
			Assert.False(Authorizer.IsAuthorized());

			Title().SendMessage("onTriggerLoginCheck");
			Engine.Run(1);
			UICamera.Tap(GameObject.Find(Window("LoginButton")));
			// The first request only appears once login is done, and Settle lets its reply land
			// before the grade is read.
			TestEnv.RunUntil(() => TestEnv.LastRequest(server) != null);
			TestEnv.Settle();
			Assert.Equal(User.UserGrade.COMMON, SystemJalsatoSDKLoginCheck._gGrade);
			// COMMON is saved as login grade 2, and the link then followed carries user_id and
			// d=a.
			Assert.Equal(2, SystemGlobalData.instance.system._data._logingrade);
			Assert.StartsWith("GET /scn_mypage=true&user_id=1000001&d=a", TestEnv.LastRequest(server));
			Assert.Equal("スタート", TestEnv.Text("scn_title/title_menu(Clone)/btn_start/Label"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void DirectLoginsAskForTheirGradesAndALoggedInPlayerIsNotAskedAgain()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Title().SendMessage("onTriggerLoginDirect");
			TestEnv.RunUntil(() => TestEnv.LastRequest(server) != null);
			TestEnv.Settle();
			Assert.Equal(User.UserGrade.SANDBOX, SystemJalsatoSDKLoginCheck._gGrade);
			// A direct login gets SANDBOX, which is saved as login grade 1.
			Assert.Equal(1, SystemGlobalData.instance.system._data._logingrade);

			// Logged in already: TitleLogin follows the link without asking for COMMON.
			int requests = TestEnv.Requests(server, "scn_mypage=true");
			Title().SendMessage("onTriggerLogin");
			TestEnv.RunUntil(() => TestEnv.Requests(server, "scn_mypage=true") > requests);
			TestEnv.Settle();
			Assert.Equal(User.UserGrade.SANDBOX, SystemJalsatoSDKLoginCheck._gGrade);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LogoutResetsTheGradeAndOffersLoginAgainAndAFailedLogoutShowsAnError()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			// Nobody is logged in: the platform refuses the logout.
			Title().SendMessage("onTriggerLogout");
			Engine.Run(1);
			Assert.Equal("ログアウト", TestEnv.Text(Window("LoginButton/Label")));
			UICamera.Tap(GameObject.Find(Window("LoginButton")));
			TestEnv.RunUntil(() => GameObject.Find("window_err(Clone)") != null);
			Assert.Equal(SystemError.CODE.UNKNOWN, SystemError._gErrorCode);

			TestEnv.Start();
			Title().SendMessage("onTriggerLoginDirect");
			TestEnv.Settle();
			// The grade must reach SANDBOX first so that the logout below has a logged-in player.
			TestEnv.RunUntil(() => SystemJalsatoSDKLoginCheck._gGrade == User.UserGrade.SANDBOX);
			Title().SendMessage("onTriggerLogout");
			Engine.Run(1);
			UICamera.Tap(GameObject.Find(Window("LoginButton")));
			Engine.Run(1);
			// One frame after the logout tap the saved grade is already 0.
			Assert.Equal(0, SystemGlobalData.instance.system._data._logingrade);
			// The logout went through, and the login that follows it is under way.
			TestEnv.RunUntil(() => GameObject.Find("__login") != null);
			Assert.Null(GameObject.Find("window_err(Clone)"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void StartFromTheTitleFreezesTheScreenAndFollowsTheLink()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Title().SendMessage("onTriggerLoginDirect");
			TestEnv.RunUntil(() => TestEnv.LastRequest(server) != null);
			TestEnv.Settle();
			// After login the start button sends OnLinkTrigger, the message this test then sends
			// directly.
			Assert.Equal("OnLinkTrigger", GameObject.Find("scn_title/title_menu(Clone)/btn_start").GetComponent<UIButtonMessage>().functionName);

			int requests = TestEnv.Requests(server, "scn_mypage=true");
			Title().SendMessage("OnLinkTrigger");
			// The capture starts at once, before any frame has run.
			Assert.True(GeneralDrawCapture._isAlive);
			TestEnv.RunUntil(() => TestEnv.Requests(server, "scn_mypage=true") > requests);
			TestEnv.Settle();
			// Input is enabled again once the followed link has settled.
			Assert.True(SceneCommonRequest._enableInput);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void GradeUpgradeClearsTheBackStackAndReloadsTheTitle()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Title().SendMessage("onTriggerLoginDirect");
			TestEnv.RunUntil(() => TestEnv.LastRequest(server) != null);
			TestEnv.Settle();
			TestEnv.Screen("lbl_link_title", "btn_jump", "lbl_next_title");
			TestEnv.Request("scn_link");
			UICamera.Tap(GameObject.Find("btn_jump"));
			// Following scn_link and then jumping leaves entries on the back stack for the upgrade
			// to clear.
			TestEnv.Settle();

			JSONlink upgrade = new JSONlink();
			upgrade.type = (int)JSONlink.TYPE.USERGRADE_UP;
			upgrade.action = "upgrade";
			// A USERGRADE_UP link starts the upgrade; the wait below ends once the old title
			// object has been destroyed.
			upgrade.doLink("btn_upgrade");
			GameObject title = Title();
			TestEnv.RunUntil(() => title == null);
			Engine.Run(3);
			// update is called directly so the new grade, GRADE_3, is read before it is asserted.
			SystemJalsatoSDKLoginCheck.update();
			Assert.Equal(User.UserGrade.GRADE_3, SystemJalsatoSDKLoginCheck._gGrade);
			Assert.Equal("scn_title", Application.loadedLevelName);
			Assert.Equal("スタート", TestEnv.Text("scn_title/title_menu(Clone)/btn_start/Label"));
			// The entry popped after the reload is the title's, so the pages reached before the
			// upgrade are no longer on the back stack.
			Assert.Equal("scn_title", JSONback_register.popActionRegist().action);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void PaymentAnswersUnpaidUnlessPaidAndIgnoresRepeatsAndZeroCounts()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Screen("btn_buy");
			GameObject buy = GameObject.Find("btn_buy");
			// The tap reaches OnLinkPayment; the item, count and price in the callback URL come
			// from the scn_shop reply and from the label.
			buy.AddComponent<UIButtonMessage>().functionName = "OnLinkPayment";
			buy.AddComponent<utlUIButtonProc>();
			SystemJalsatoSDKItemPayment payment = buy.AddComponent<SystemJalsatoSDKItemPayment>();
			payment._num_label = buy.GetComponentInChildren<UILabel>();
			payment._num_label.text = "2";
			payment._link_target = buy;
			TestEnv.Request("scn_shop");

			UICamera.Tap(buy);
			// Two taps in a row make one payment, whose callback URL carries count=2 from the
			// label; as nothing was paid, scn_shop_result is never asked for and input comes back.
			UICamera.Tap(buy);
			Engine.Run(6);
			Assert.Single(WalletPlugin.getInstance().payments);
			Assert.Equal(FileManager._gSDKRequestURL + "scn_shop_buy=true&user_id=0&d=a&shop_item_id=7&count=2&price=100", WalletPlugin.getInstance().payments[0].callbackUrl);
			Assert.Equal(0, TestEnv.Requests(server, "scn_shop_result"));
			Assert.True(SceneCommonRequest._enableInput);

			// A count of 0 starts no payment, so the list still holds one.
			payment._num_label.text = "0";
			UICamera.Tap(buy);
			Engine.Run(6);
			Assert.Single(WalletPlugin.getInstance().payments);

			payment._num_label.text = "1";
			// payNext makes the next payment go through, so this tap leads to one scn_shop_result
			// and the only scn_shop_buy request of the test.
			WalletPlugin.payNext();
			UICamera.Tap(buy);
			TestEnv.RunUntil(() => TestEnv.Requests(server, "scn_shop_result") == 1);
			TestEnv.Settle();
			Assert.Equal(1, TestEnv.Requests(server, "scn_shop_buy=true"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void RequestShareAndInviteDialogsSendWhatTheScreenSet()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			// The three dialog components share one utlUILink on btn_send, so each dialog that
			// follows its link adds one scn_next request.
			TestEnv.Screen("friend1", "chk_friend1", "btn_send", "lbl_next_title", "dlg_request", "dlg_share", "dlg_invite");
			utlUICheckbox check = GameObject.Find("chk_friend1").AddComponent<utlUICheckbox>();
			check.isChecked = false;
			utlUILink send = GameObject.Find("btn_send").AddComponent<utlUILink>();
			GameObject.Find("btn_send").AddComponent<utlUIButtonProc>();
			SystemJalsatoSDKRequestDialog request = GameObject.Find("dlg_request").AddComponent<SystemJalsatoSDKRequestDialog>();
			request._link = send;
			request._targets = new utlUICheckbox[] { check };
			SystemJalsatoSDKShareDialog share = GameObject.Find("dlg_share").AddComponent<SystemJalsatoSDKShareDialog>();
			share._link = send;
			share._checkBox = GameObject.Find("dlg_share").AddComponent<UICheckbox>();
			share._checkBox.isChecked = true;
			SystemJalsatoSDKInviteDialog invite = GameObject.Find("dlg_invite").AddComponent<SystemJalsatoSDKInviteDialog>();
			invite._link = send;
			TestEnv.Request("scn_friends");
			// Ticking the friend's box puts the friend's id on the friend's link.
			UICamera.Tap(check.gameObject);

			// The request goes to 2001, the friend's id, with the body from the reply, and
			// following the link makes the first scn_next request.
			request.showRequestDialog();
			TestEnv.RunUntil(() => TestEnv.Requests(server, "scn_next=true") == 1);
			TestEnv.Settle();
			Hashtable sent = LastShown(RequestDialogPlugin.getInstance().shown);
			Assert.Equal("2001", ((ArrayList)sent["to_user_id"])[0]);
			Assert.Equal("手伝って", sent["body"]);

			// With its box ticked the share dialog follows the link too, for the second scn_next
			// request.
			share.showShareDialog();
			TestEnv.RunUntil(() => TestEnv.Requests(server, "scn_next=true") == 2);
			TestEnv.Settle();
			Assert.Equal("シェアします", LastShown(ShareDialogPlugin.getInstance().shown)["message"]);

			// The invite lists all players and follows no link; the count checked below is still
			// 2.
			invite.showInviteDialog();
			Engine.Run(6);
			sent = LastShown(RequestDialogPlugin.getInstance().shown);
			Assert.Equal("all", sent["list_type"]);
			Assert.Equal("一緒に遊ぼう", sent["body"]);
			Assert.True(SceneCommonRequest._enableInput);

			// With none ticked the request names nobody and nothing follows.
			UICamera.Tap(check.gameObject);
			request.showRequestDialog();
			Engine.Run(6);
			TestEnv.Settle();
			// With nobody ticked, to_user_id holds one empty string, and the link is not followed.
			Assert.Equal("", ((ArrayList)LastShown(RequestDialogPlugin.getInstance().shown)["to_user_id"])[0]);
			Assert.Equal(2, TestEnv.Requests(server, "scn_next=true"));

			// A ticked box whose link target is missing is skipped; the friend's box still counts.
			utlUICheckbox gone = new GameObject("chk_gone").AddComponent<utlUICheckbox>();
			gone.link_target = new string[] { "friend_gone" };
			gone.isChecked = true;
			// The ticked box with the missing target comes first and is skipped; the tap ticks the
			// friend's box again so 2001 is still sent.
			request._targets = new utlUICheckbox[] { gone, check };
			UICamera.Tap(check.gameObject);
			request.showRequestDialog();
			TestEnv.RunUntil(() => TestEnv.Requests(server, "scn_next=true") == 3);
			TestEnv.Settle();
			Assert.Equal("2001", ((ArrayList)LastShown(RequestDialogPlugin.getInstance().shown)["to_user_id"])[0]);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TypedTextGoesThroughModerationAndOnlyItsIdIsSent()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Screen("btn_post", "lbl_comment", "lbl_name", "lbl_next_title");
			GameObject post = GameObject.Find("btn_post");
			post.AddComponent<utlUIButtonProc>();
			SystemJalsatoSDKModerateText moderate = post.AddComponent<SystemJalsatoSDKModerateText>();
			moderate._targetLink = post.AddComponent<utlUILink>();
			moderate._targetLabels = new UILabel[] { GameObject.Find("lbl_comment").GetComponent<UILabel>(), GameObject.Find("lbl_name").GetComponent<UILabel>() };
			// Inputs, labels and parameter names match by index: 0 is comment and 1 is name.
			moderate._targetInput = new utlUIInput[2];
			moderate._setParams = new string[] { "comment", "name" };
			for (int i = 0; i < 2; i++)
			{
				moderate._targetLabels[i].text = "入力";
				moderate._targetInput[i] = moderate._targetLabels[i].gameObject.AddComponent<utlUIInput>();
				moderate._targetInput[i].label = moderate._targetLabels[i];
			}
			TestEnv.Request("scn_comment");

			// The typed text joins the label's starting text, as the moderated text asserted below
			// shows.
			moderate._targetInput[0].SendMessage("OnInput", "よろしく");
			// A refused text ends the try: the loading goes and input is free again.
			ModeratedTextPlugin.failNext();
			post.SendMessage("TriggerModerateText");
			Engine.Run(5);
			Assert.Null(GameObject.Find("__nowLoad"));
			Assert.True(SceneCommonRequest._isEnableJump);

			// The second try goes through: each parameter now holds a moderation id, and the
			// request carries that id instead of the text.
			post.SendMessage("TriggerModerateText");
			TestEnv.RunUntil(() => TestEnv.Requests(server, "scn_next=true") == 1);
			TestEnv.Settle();
			string sent = TestEnv.LastRequest(server);
			string id = moderate._targetLink._link.getParam("comment");
			Assert.Equal("入力よろしく", ModeratedTextPlugin.getInstance().getText(id));
			Assert.Contains("&comment=" + id, sent);
			// From &comment= on, the request has no %e3 escape, which the escaped Japanese text
			// would begin with.
			Assert.DoesNotContain("%e3", sent.ToLowerInvariant().Substring(sent.IndexOf("&comment=")));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void SignedRequestReachesTheServerAndItsResultComesBack()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			// A scene the server knows gives a finished request with no error and a result
			// carrying the reply's token.
			SystemJalsatoSDKSignRequest request = new SystemJalsatoSDKSignRequest("scn_mypage=true&x=1");
			TestEnv.RunUntil(() => request._isDone);
			Assert.False(request._hasErrro);
			Assert.Contains("\"token\": \"tk1\"", request._result);
			Assert.Equal(1, TestEnv.Requests(server, "scn_mypage=true"));

			// A scene the server lacks sets _hasErrro.
			SystemJalsatoSDKSignRequest missing = new SystemJalsatoSDKSignRequest("scn_missing=true");
			TestEnv.RunUntil(() => missing._isDone);
			Assert.True(missing._hasErrro);

			// GET carries the parameters in the query: each value is escaped on its own.
			int answered = 0;
			System.Collections.Generic.Dictionary<string, string> query = new System.Collections.Generic.Dictionary<string, string>();
			query.Add("q", "a&b=c+d");
			// Each value is escaped on its own, so a&b=c+d is sent as a%26b%3Dc%2Bd and its &, =
			// and + cannot split or change the query.
			Platform.SignRequest(FileManager._gRequestURL + "scn_mypage", "GET", query, (code, headers, text) => answered = code, null);
			TestEnv.RunUntil(() => answered != 0);
			Assert.Equal(1, TestEnv.Requests(server, "GET /scn_mypage?q=a%26b%3Dc%2Bd"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void NotificationsFollowTheReplyAndTheSavedOption()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Assert.True(JalsatoPlatformSettingsPlugin.getInstance().getNotificationEnabled());
			LocalNotificationPlugin.getInstance().scheduled.Clear();
			TestEnv.Request("scn_notice");
			// With notifications on in the platform settings, the scn_notice reply schedules
			// notification id 3.
			Assert.True(LocalNotificationPlugin.getInstance().scheduled.ContainsKey(3));

			LocalNotificationPlugin.getInstance().scheduled.Clear();
			// With the saved option off, the same reply schedules nothing under id 3.
			SystemGlobalData.instance.option._data._notify = false;
			TestEnv.Request("scn_notice");
			Assert.False(LocalNotificationPlugin.getInstance().scheduled.ContainsKey(3));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void WidgetShowsWhenJumpsAreAllowedAndCloses()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			new GameObject("widget").AddComponent<SystemJalsatoSDKWidget>();
			// While input is locked the widget stays hidden; three frames after unlocking it
			// shows.
			SceneCommonRequest.lockEnableInput();
			Engine.Run(3);
			Assert.False(WidgetPlugin.getInstance().isShowing());
			SceneCommonRequest.unlockEnableInput();
			Engine.Run(3);
			Assert.True(WidgetPlugin.getInstance().isShowing());

			// OnClick on the header's close component hides the widget again within three frames.
			new GameObject("header_close").AddComponent<TitleCloseJalsatoHeader>().SendMessage("OnClick");
			Engine.Run(3);
			Assert.False(WidgetPlugin.getInstance().isShowing());
		}
		finally
		{
			server.Stop();
		}
	}
}
