/*
 * Exercises bundle downloading against a StandInServer whose request counts show what was fetched.
 * A bundle is requested with its version in the vi= query, written to a cache file, served from
 * that cache when the same version is seen again, fetched again when the version changes, and
 * retried once and then reported when the server lacks it. The other tests cover resident bundles
 * across scene changes, the back-to-title path with its screen capture and tip, a fade loader
 * given a level it cannot stream, and a bundle built from bytes. Each server test stops the server
 * in finally, so a failed assert cannot leave it running.
 */
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

public class DownloadTests
{
	/// <summary>
	/// Cache key of the card bundle, looked up in FileManager, in the cache index and as a cache
	/// file.
	/// </summary>
	private static readonly string Card = "img_card_0001.unity3d";

	[Fact]
	public void BundlesAreCachedReadBackAndFetchedAgainOnANewVersion()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Follow("scn_cards");
			// The vi=3_ in this request matches the version 3 that checkCached is asked about
			// below.
			Assert.Equal(1, TestEnv.Requests(server, "GET /Android_n/img/img_card_0001.unity3d?vi=3_"));
			Assert.Equal(256, FileManager._instance.getResource(Card).texture.width);
			Assert.True(File.Exists(TestEnv.CacheFile(Card)));
			Assert.True(SystemGlobalData.instance.cache.checkCached(Card, 3));

			// The same version again comes from local storage.
			FileManager._instance.freeByName(Card);
			// One frame runs after freeByName so the bundle is no longer held in memory; the
			// request count staying at 1 then shows the second load came from the cache file.
			Engine.Step();
			TestEnv.Follow("scn_cards");
			Assert.Equal(1, TestEnv.Requests(server, "img_card_0001"));
			Assert.NotNull(FileManager._instance.getResource(Card));

			// A new version is fetched; a missing bundle is tried twice, then reported.
			TestEnv.Follow("scn_cards_new");
			Assert.Equal(1, TestEnv.Requests(server, "img_card_0001.unity3d?vi=4_"));
			// Two requests for the bundle the server lacks are one try and one retry, after which
			// FileManager.error, the global error code and the error window all report it.
			Assert.Equal(2, TestEnv.Requests(server, "img_card_9999.unity3d?vi=1_"));
			Assert.Equal(FileManager.ERROR.LOAD_FAILED, FileManager._instance.error);
			Assert.Equal(SystemError.CODE.MISSING_FILE, SystemError._gErrorCode);
			Assert.NotNull(GameObject.Find("window_err(Clone)"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ResidentBundlesStayAcrossScenesAndReloadOnANewVersion()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			// Following scn_mypage sets up the resident sound, load tips and UI atlas, so the
			// atlas then reports that no setup is needed.
			TestEnv.Follow("scn_mypage");
			Assert.Equal("snd_bgm_000", SoundResident.getBGMName(0));
			Assert.True(GeneralLoadMessage.checkWithSetAction("scn_mypage"));
			Assert.False(utlUIResidentAtras.checkNeedSetup(1));
			Assert.Equal(1, TestEnv.Requests(server, "txt_loadtips"));

			// Leaving for another level and coming back must not fetch txt_loadtips or sndl_sound
			// again, so both counts stay at 1.
			Application.LoadLevel("scn_other");
			TestEnv.Follow("scn_mypage");
			Assert.Equal(1, TestEnv.Requests(server, "txt_loadtips"));
			Assert.Equal(1, TestEnv.Requests(server, "sndl_sound"));
			Assert.Equal("snd_bgm_000", SoundResident.getBGMName(0));

			TestEnv.Follow("scn_mypage_tips2");
			// The new reply names version 2 of the tips, which is fetched once, while sndl_sound
			// is still requested only once.
			Assert.Equal(1, TestEnv.Requests(server, "txt_loadtips.unity3d?vi=2_"));
			Assert.Equal(1, TestEnv.Requests(server, "sndl_sound"));

			// Removed binders are set up again from the same version.
			SoundResident.remove();
			TestEnv.Follow("scn_mypage");
			Assert.Equal("snd_bgm_000", SoundResident.getBGMName(0));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void BackToTheTitleFreezesTheScreenAndShowsATip()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Screen("lbl_link_title", "btn_back");
			TestEnv.Follow("scn_mypage");
			TestEnv.Request("scn_link");

			// The back stack is empty, so BACK goes to the title with a full scene change, once the
			// screen is captured.
			UICamera.Tap(GameObject.Find("btn_back"));
			// The capture is alive straight after the tap, its buffer is filled a frame later, and
			// the old screen's label lasts one more frame, so the frame steps here are exact.
			Assert.True(GeneralDrawCapture._isAlive);
			Engine.Step();
			Assert.NotNull(GeneralCreateCapture._gBuffer);
			Assert.NotNull(GameObject.Find("lbl_link_title"));
			Engine.Step();
			Assert.Null(GameObject.Find("lbl_link_title"));
			Assert.Equal("scn_title", Application.loadedLevelName);
			Assert.True(SceneLoadTips._isShow);
			Assert.Equal(GeneralLoadMessage._gTips, TestEnv.Text("window_tips(Clone)/Tips"));

			// Input is expected back only after both the capture and the tips window are gone.
			TestEnv.RunUntil(() => !GeneralDrawCapture._isAlive && !SceneLoadTips._isShow);
			Assert.Null(GameObject.Find("window_tips(Clone)"));
			Assert.True(SceneCommonRequest._enableInput);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void FadeLoaderGoesOnWhenALevelCannotBeStreamed()
	{
		TestEnv.Clean();
		// A level name the loader cannot stream should leave its GeneralLevelLoad disabled after
		// one frame instead of waiting on it.
		GeneralLevelLoad load = GeneralLevelLoad.createFadeLoader(new string[] { "scn_nowhere" }, false).GetComponent<GeneralLevelLoad>();
		Engine.Step();
		Assert.False(load.enabled);
	}

	[Fact]
	public void BundleGivenAsBytesLoads()
	{
		TestEnv.Clean();
		// No server is started, so the bundle can only come from these bytes, read from the test
		// data beside the test assembly.
		byte[] bytes = File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "GameServerData", "Android_1_2", "u", "UI_mypage.unity3d"));
		GeneralResourceFile file = new GeneralResourceFile("u/UI_mypage.unity3d", bytes, false);
		TestEnv.RunUntil(() => file.isDone);
		Assert.NotNull(file.assetBundle);
	}
}
