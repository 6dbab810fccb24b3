using System;
using System.IO;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The debug tools start at the handler their button would call; the base achievements at a reply.
/// </summary>
public class DebugTests
{
	private static JSONlink TitleLink()
	{
		JSONlink link = new JSONlink();
		link.type = (int)JSONlink.TYPE.JUMP;
		// A JUMP link whose action is the second entry of _gProtocols followed by "scn_title".
		link.action = SceneCommonRequest._gProtocols[1] + "scn_title";
		return link;
	}

	[Fact]
	public void ConnectToShowsTheAddressAndTheNextLinkReachesThatServer()
	{
		StandInServer server = TestEnv.Start();
		// A second server on the GameServerData folder under the test's base directory; finally
		// stops it before the main one.
		StandInServer other = new StandInServer(Path.Combine(AppContext.BaseDirectory, "GameServerData"));
		other.Start();
		try
		{
			DebugConnectTo connect = new GameObject("debug").AddComponent<DebugConnectTo>();
			connect._connect_to = other.BaseUrl;
			connect._label = connect.gameObject.AddComponent<UILabel>();
			connect.SendMessage("OnLinkTrigger");
			Assert.Equal("connect to:\n" + other.BaseUrl, connect._label.text);

			// After the connect, the next link reaches only the other server, with counts of 1
			// there and 0 on the first.
			TestEnv.Follow("scn_next");
			Assert.Equal(1, TestEnv.Requests(other, "scn_next=true"));
			Assert.Equal(0, TestEnv.Requests(server, "scn_next=true"));
		}
		finally
		{
			other.Stop();
			server.Stop();
		}
	}

	[Fact]
	public void GoToTitleKeepsUserAndServerInMemoryAndReloadsTheTitle()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			DebugGoToTitle debug = new GameObject("debug").AddComponent<DebugGoToTitle>();
			debug._link = TitleLink();
			SystemInfomationData.SystemData data = SystemGlobalData.instance.system._data;
			GameObject title = GameObject.Find("scn_title");
			// User id 42 is set so the test can check whether the handler copies it into
			// _connectedUserID.
			SceneCommonRequest._gUserID = 42;

			// Input locked: nothing happens.
			SceneCommonRequest.lockEnableInput();
			debug.SendMessage("OnLinkTrigger");
			Engine.Run(10);
			Assert.NotEqual(42, data._connectedUserID);
			Assert.True(title != null);

			SceneCommonRequest.unlockEnableInput();
			debug.SendMessage("OnLinkTrigger");
			Assert.Equal(42, data._connectedUserID);
			Assert.Equal(FileManager._gRequestURL, data._connectedTo);
			// The connection fields stay in memory only; the systemdata cache file does not
			// contain "_connected".
			Assert.DoesNotContain("_connected", File.ReadAllText(TestEnv.CacheFile("systemdata")));
			// The check works once Unity's null comparison sees the old title object as destroyed.
			TestEnv.RunUntil(() => title == null);
			Assert.NotNull(GameObject.Find("scn_title"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LogOutSignsTheLocalUserInAgainAndReloadsTheTitle()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			DebugLogOut logout = new GameObject("debug").AddComponent<DebugLogOut>();
			logout._link = TitleLink();
			// The grade as read back from the save file.
			Func<int> saved = () =>
			{
				// Replaces the private static _systemData with a new instance through reflection
				// and then reloads, so the grade comes from the file rather than from memory.
				typeof(SystemGlobalData).GetField("_systemData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new SystemGlobalData());
				SystemGlobalData.load();
				return SystemGlobalData.instance.system._data._logingrade;
			};

			// Nobody is logged in: the title just redraws.
			GameObject.Find("scn_title/title_menu(Clone)/btn_start/Label").GetComponent<UILabel>().text = "";
			logout.SendMessage("OnLinkTrigger");
			Engine.Run(5);
			Assert.Equal("ログイン", TestEnv.Text("scn_title/title_menu(Clone)/btn_start/Label"));
			Assert.True(SceneCommonRequest._enableInput);
			Assert.Null(GameObject.Find("window_err(Clone)"));

			GameObject title = GameObject.Find("scn_title");
			// A direct login, then a wait until a request has reached the server.
			title.SendMessage("onTriggerLoginDirect");
			TestEnv.RunUntil(() => TestEnv.LastRequest(server) != null);
			TestEnv.Settle();
			SceneCommonRequest._gUserID = 42;
			logout.SendMessage("OnLinkTrigger");
			// The saved grade is 0 right after logout. Once the title reloads, the user id is
			// 1000001 and the saved grade is 1.
			Assert.Equal(0, saved());
			TestEnv.RunUntil(() => title == null);
			Assert.Equal(1000001, SceneCommonRequest._gUserID);
			Assert.Equal(1, saved());
			Assert.NotNull(GameObject.Find("scn_title"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AchievementsListThePlantsAndAimAtTheFirstNotComplete()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			Animation camera = new GameObject("camera").AddComponent<Animation>();
			// ClampForever and three aim clips, one per plant, so the test can see which clip ends
			// up enabled.
			camera.wrapMode = WrapMode.ClampForever;
			camera.AddClip(new AnimationClip(), "aim_0");
			camera.AddClip(new AnimationClip(), "aim_1");
			camera.AddClip(new AnimationClip(), "aim_2");
			SceneMotherBase motherBase = new GameObject("MotherBaseManager").AddComponent<SceneMotherBase>();
			motherBase._cameraAnimation = camera;
			motherBase._aimClipName = new string[] { "aim_0", "aim_1", "aim_2" };
			GameObject row = new GameObject("row");
			foreach (string name in new string[] { "plant_name", "progress", "complete" })
			{
				new GameObject(name).AddComponent<UILabel>().transform.parent = row.transform;
			}
			GameObject list = new GameObject("_MotherBaseUIManager");
			list.AddComponent<SceneMotherBaseAchive>()._itemPrefab = row;

			TestEnv.Request("scn_mother_base_achieve");
			JSONachieve_info[] kept = SceneMotherBaseData._achieveList;
			Assert.Equal("第二プラント", kept[1].plant_name);
			Assert.Equal(3, list.transform.childCount);
			Assert.Equal("第一プラント", TestEnv.Text("_MotherBaseUIManager/00_row/plant_name"));
			Assert.Equal("3/5", TestEnv.Text("_MotherBaseUIManager/01_row/progress"));
			Assert.NotNull(GameObject.Find("_MotherBaseUIManager/00_row/complete"));
			Assert.Null(GameObject.Find("_MotherBaseUIManager/01_row/complete"));
			// Row 01 reads 3/5 and has no complete label, so the camera aims at plant 1 with
			// "aim_1".
			Assert.False(camera["aim_0"].enabled);
			Assert.True(camera["aim_1"].enabled);

			TestEnv.Request("scn_mother_base_achieve_empty");
			// The empty reply keeps the same array instance as before.
			Assert.Same(kept, SceneMotherBaseData._achieveList);
		}
		finally
		{
			server.Stop();
		}
	}
}
