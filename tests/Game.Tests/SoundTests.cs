/*
 * Drives BGM, voices and sound effects through server replies and components. Follow requests
 * screens whose replies name tracks, Playing waits until a named source plays, and Engine.Run
 * counts frames to time fades and ends. Sounds are found by object name (_bgm_N, _voice_N,
 * SE(name)). A destroyed object compares equal to null, which is how a stop is checked. The saved
 * options decide whether anything plays and at what volume.
 */
using GameServer;
using UnityEngine;
using Xunit;

public class SoundTests
{
	/// <summary>
	/// Tracks and voices are fetched after the screen is built: runs frames until it plays.
	/// </summary>
	static AudioSource Playing(string name)
	{
		// Each ?. gives null before the object or its source exists, and the comparison with true
		// treats that as not done; RunUntil fails after 3000 frames.
		TestEnv.RunUntil(() => GameObject.Find(name)?.audio?.isPlaying == true);
		return GameObject.Find(name).audio;
	}

	[Fact]
	public void ReplyBgmCrossFadesAndStops()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Follow("scn_sound_bgm");
			AudioSource bgm0 = Playing("_bgm_0");
			Assert.True(bgm0.loop);
			Assert.Equal("snd_bgm_000", bgm0.clip.name);
			Assert.Equal(1f, bgm0.volume);

			// A new track: the old one fades out over about 1.5 s.
			TestEnv.Follow("scn_sound_voice");
			// Worked: after 40 frames the old volume is below 0.1, and after 45 frames the object
			// is destroyed.
			Engine.Run(40);
			Assert.True(bgm0 != null && bgm0.volume < 0.1f);
			Engine.Run(5);
			Assert.True(bgm0 == null);
			AudioSource bgm1 = Playing("_bgm_1");
			Assert.False(bgm1.loop);

			// The same track again goes on; a track that does not loop ends with its object.
			TestEnv.Follow("scn_sound_voice");
			// Only one SoundBGM exists, so the same track was not started again.
			Assert.Single(Object.FindObjectsOfType(typeof(SoundBGM)));
			// 1800 frames are enough for the track that does not loop to end and destroy its
			// object.
			Engine.Run(1800);
			Assert.True(bgm1 == null);

			TestEnv.Follow("scn_sound_bgm");
			bgm0 = Playing("_bgm_0");
			// The stop reply fades the track out in the same 40 to 45 frames.
			TestEnv.Follow("scn_sound_stop");
			Engine.Run(40);
			Assert.True(bgm0 != null && bgm0.volume < 0.1f);
			Engine.Run(5);
			Assert.True(bgm0 == null);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void SceneBgmPlaysAfterLoadingUnlessAReplyAskedForBgm()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			// The scene's component comes while its screen is still loading.
			SceneCommonRequest.setNextRequest(FileManager._gRequestURL + "scn_mypage=true", "");
			// The jump starts loading while SystemPlayBGM is added at once, as a scene's component
			// arrives during loading; one Step later nothing plays yet.
			SceneCommonRequest.sceneJump(true);
			new GameObject("bgm").AddComponent<SystemPlayBGM>()._bgmNo = SystemSound.enmPrefabsBGM.bgm_mission;
			Engine.Step();
			Assert.Null(GameObject.Find("_bgm_1"));
			Assert.Equal("snd_bgm_001", Playing("_bgm_1").clip.name);

			TestEnv.Follow("scn_sound_bgm");
			SystemPlayBGM scene = new GameObject("bgm2").AddComponent<SystemPlayBGM>();
			scene._bgmNo = SystemSound.enmPrefabsBGM.bgm_zako;
			Engine.Step();
			// After a reply has asked for BGM, the scene's component disables itself and starts no
			// track.
			Assert.False(scene.enabled);
			Assert.Null(GameObject.Find("_bgm_2"));

			// The next screen's reply has no BGM: its scene's track plays.
			SceneCommonRequest.setNextRequest(FileManager._gRequestURL + "scn_mypage=true", "");
			SceneCommonRequest.sceneJump(true);
			new GameObject("bgm3").AddComponent<SystemPlayBGM>()._bgmNo = SystemSound.enmPrefabsBGM.bgm_zako;
			// Track objects keep counting, so this one is _bgm_2.
			Assert.Equal("snd_bgm_002", Playing("_bgm_2").clip.name);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ReplyVoicePlaysOnceAndStops()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			SystemGlobalData.instance.option._data._seVolume = 0.5f;
			TestEnv.Follow("scn_sound_bgm");
			TestEnv.Follow("scn_sound_voice");
			AudioSource voice = Playing("_voice_0");
			Assert.Equal("snd_voice_000", voice.clip.name);
			// The voice takes the SE volume of 0.5 set above.
			Assert.Equal(0.5f, voice.volume);
			Assert.False(voice.loop);
			Engine.Run(61);
			// The voice plays once and is destroyed within 61 frames.
			Assert.True(voice == null);

			TestEnv.Follow("scn_sound_voice");
			voice = Playing("_voice_0");
			TestEnv.Follow("scn_sound_stop");
			// The stop reply removes the voice at once, without running any frame.
			Assert.True(voice == null);
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>
	/// Helper: a component on a new object named se, whose sounds appear as objects named
	/// SE(&lt;sound name&gt;).
	/// </summary>
	static SystemPlaySE SE(SystemSound.enmPrefabsSE no)
	{
		SystemPlaySE se = new GameObject("se").AddComponent<SystemPlaySE>();
		se._seNo = no;
		return se;
	}

	[Fact]
	public void SoundEffectsPlayForTheirLengthOnePerFrameAndSixAtMost()
	{
		TestEnv.Clean();
		SE(SystemSound.enmPrefabsSE.se_enter).playSound();
		SystemPlaySE loop = SE(SystemSound.enmPrefabsSE.se_cancel);
		loop.isLoop = true;
		loop.killTime = 30;
		loop.playSound();
		GameObject enter = GameObject.Find("SE(se_enter)");
		GameObject cancel = GameObject.Find("SE(se_cancel)");
		Assert.True(enter.audio.isPlaying && cancel.audio.loop);
		Engine.Run(20);
		// Worked: after 20 frames the looping cancel sound is gone while enter still plays; after
		// 31 frames enter is gone too.
		Assert.True(cancel == null && enter != null);
		Engine.Run(11);
		Assert.True(enter == null);

		GameObject button = new GameObject("btn");
		button.AddComponent<BoxCollider>();
		SystemPlaySE_Multi multi = button.AddComponent<SystemPlaySE_Multi>();
		multi._seClick = SystemSound.enmPrefabsSE.se_click;
		multi._seLink = SystemSound.enmPrefabsSE.se_tab;
		multi._sePayment = SystemSound.enmPrefabsSE.se_ng;
		UICamera.Tap(button);
		// The tap already played the click in this frame, so the link sound waits until after the
		// next Step.
		button.SendMessage("ButtonLinkTrigger");
		Assert.NotNull(GameObject.Find("SE(se_click)"));
		Assert.Null(GameObject.Find("SE(se_tab)"));
		Engine.Step();
		button.SendMessage("ButtonLinkTrigger");
		Assert.NotNull(GameObject.Find("SE(se_tab)"));
		Engine.Step();
		button.SendMessage("OnLinkPayment");
		Assert.NotNull(GameObject.Find("SE(se_ng)"));

		// A slot left without a sound plays nothing, and the other slots still play once a frame.
		SystemPlaySE_Multi quiet = new GameObject("btn_quiet").AddComponent<SystemPlaySE_Multi>();
		quiet._seClick = SystemSound.enmPrefabsSE.se_recover;
		quiet._sePayment = SystemSound.enmPrefabsSE.se_codec;
		// quiet has no link sound, so ButtonLinkTrigger plays nothing and OnClick in the same
		// frame still plays se_recover.
		quiet.SendMessage("ButtonLinkTrigger");
		quiet.SendMessage("OnClick");
		Engine.Step();
		quiet.SendMessage("OnLinkPayment");
		Assert.NotNull(GameObject.Find("SE(se_recover)"));
		Assert.NotNull(GameObject.Find("SE(se_codec)"));

		SystemPlaySESupport support = button.AddComponent<SystemPlaySESupport>();
		support._playSE = SE(SystemSound.enmPrefabsSE.se_select);
		support._wait_msec = 250;
		button.SendMessage("setWaitSe");
		// Worked: with a 250 ms wait the sound is absent after 7 frames and present after the 8th.
		Engine.Run(7);
		Assert.Null(GameObject.Find("SE(se_select)"));
		Engine.Step();
		Assert.NotNull(GameObject.Find("SE(se_select)"));

		SystemPlaySE effect = SE(SystemSound.enmPrefabsSE.se_effect);
		AudioSource source = ((GameObject)Resources.Load(SystemSound.PrefabsSEPath[1])).audio;
		// The effect plays under the source's own name, SE(se_cancel).
		effect.playEffectSound(source);
		GameObject first = GameObject.Find("SE(se_cancel)");
		for (int i = 0; i < 9; i++)
		{
			effect.playEffectSound(source);
		}
		// Ten plays against a limit of six remove the oldest first, leaving six.
		Assert.True(first == null);
		Assert.Equal(6, Object.FindObjectsOfType(typeof(SoundSE)).Length);
		SoundSE.forceStopAll();
		Assert.Empty(Object.FindObjectsOfType(typeof(SoundSE)));
	}

	[Fact]
	public void SoundOptionsFromTheSavedData()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			SystemOptionList.OptionData option = SystemGlobalData.instance.option._data;
			option._sound = false;
			TestEnv.Follow("scn_sound_bgm");
			TestEnv.Follow("scn_sound_voice");
			SE(SystemSound.enmPrefabsSE.se_enter).playSound();
			Assert.Null(GameObject.Find("_bgm_1"));
			Assert.Null(GameObject.Find("_voice_0"));
			// With sound off, no BGM, voice or effect object is created.
			Assert.Null(GameObject.Find("SE(se_enter)"));

			option._sound = true;
			option._bgmVolume = 0.5f;
			// SE volume 0 silences voices and effects while BGM plays at its own volume of 0.5.
			option._seVolume = 0;
			TestEnv.Follow("scn_sound_bgm");
			Assert.Equal(0.5f, Playing("_bgm_0").volume);
			TestEnv.Follow("scn_sound_voice");
			SE(SystemSound.enmPrefabsSE.se_enter).playSound();
			AudioSource bgm = Playing("_bgm_1");
			Assert.Null(GameObject.Find("_voice_0"));
			Assert.Null(GameObject.Find("SE(se_enter)"));
			SystemSound.changeBGMVolume(0.8f);
			Engine.Step();
			// changeBGMVolume reaches the playing track after one frame.
			Assert.Equal(0.8f, bgm.volume);
		}
		finally
		{
			server.Stop();
		}
	}
}
