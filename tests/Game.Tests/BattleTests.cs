/*
 * Checks battle and mission playback, and several engine pieces on their own. Tests that need the
 * server get it from TestEnv.Start and stop it in finally, so a failed assertion does not leave it
 * running; the others begin with TestEnv.Clean. Scenes are built in code from bundles read off
 * disk or assembled from JSON text. They are then driven frame by frame with Engine.Run,
 * Engine.RunSeconds and TestEnv.RunUntil, and checked through objects found by name. Timing checks
 * are ranges rather than exact values.
 */
using System;
using System.IO;
using System.Text;
using GameServer;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// What a test scene holds: a prefab of a server bundle, a text asset.
	static GameObject Prefab(string name)
	{
		// Reads name.unity3d from GameServerData/Android_n/3d under the test output directory and
		// returns the bundle's main asset as a GameObject. A missing file throws from
		// File.ReadAllBytes.
		return (GameObject)AssetBundle.CreateFromMemory(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "GameServerData", "Android_n", "3d", name + ".unity3d"))).assetBundle.mainAsset;
	}

	static TextAsset Text(string lines)
	{
		// lines is spliced unescaped into a JSON string. Callers therefore write line breaks as a
		// backslash-n pair, which is JSON's newline escape and gives one name per line. A quote or
		// backslash in lines would break the JSON.
		return (TextAsset)AssetBundle.CreateFromMemory(Encoding.UTF8.GetBytes("{\"mainAsset\":{\"type\":\"TextAsset\",\"text\":\"" + lines + "\"}}")).assetBundle.mainAsset;
	}

	static UnityEngine.Object[] Effects()
	{
		// Every live utlEffectRoot, which is how effects are counted below.
		return UnityEngine.Object.FindObjectsOfType(typeof(utlEffectRoot));
	}

	// The battle template as its developer scene holds it, started once its fields are set.
	static void BattleTemplate(string[] cuts, string bundles, GameObject battle)
	{
		GameObject go = new GameObject("template");
		// The object stays inactive while the fields are filled, so the template's start-up on
		// SetActive(true) sees all of them.
		go.SetActive(false);
		utlBattleSystemTestTemplate template = go.AddComponent<utlBattleSystemTestTemplate>();
		template._storyCheckData = cuts;
		// A text asset naming the bundles to import, one per line.
		template._importTextData = Text(bundles);
		template._targetBattleName = "battle_test";
		template._targetBattle = battle.GetComponent<utlBattleSystemBattleProcedure>();
		go.SetActive(true);
	}

	[Fact]
	public void BattleReplyPlaysItsCutsWithEffectsOverTheBackground()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			// Made before the battle, so the test can check that it is hidden during the battle
			// and active again afterwards.
			GeneralBgCamera.createBGCamera();
			GameObject bg = GameObject.Find("BgCamera");
			TestEnv.Follow("scn_battle");
			// The time the battle began; the cut change below is measured from here.
			float start = Time.time;

			// Cut 1: camera, tint, fog, light and ambient; the character and the stage at their places, the first track on.
			GameObject cam = GameObject.Find("__Camera"), root = GameObject.Find("model_test_root"), stage = GameObject.Find("stage_test(Clone)");
			Assert.True(cam.camera.enabled);
			Assert.False(bg.activeSelf);
			Assert.Equal("cam_cut1", cam.animation.clip.name);
			Assert.Equal(new Color(1, 0, 0, 0.25f), cam.GetComponent<ColorFilter>()._color);
			Assert.Equal(new Color(0, 0, 1, 1), RenderSettings.fogColor);
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), RenderSettings.ambientLight);
			// (0, 0.7071068, 0, 0.7071068) is a 90 degree turn about the y axis.
			Assert.Equal(new Quaternion(0, 0.7071068f, 0, 0.7071068f), GameObject.Find("__Light").transform.rotation);
			Assert.Equal(new Vector3(1, 0, 0), root.transform.position);
			Assert.Equal(new Vector3(0, 0, 5), stage.transform.position);
			Animation anim = root.transform.GetChild(0).animation;
			Assert.True(anim["idle00"].enabled);

			// The world effect at 0.25 s at its exact place, the track's effect at 0.5 s on its joint.
			Assert.Empty(Effects());
			// 0.3 s passes the world effect's 0.25 s but not the track effect's 0.5 s; the next
			// 0.2 s brings the total to 0.5 s.
			Engine.RunSeconds(0.3f);
			Assert.Single(Effects());
			Engine.RunSeconds(0.2f);
			UnityEngine.Object[] effects = Effects();
			Assert.Equal(2, effects.Length);
			// effects[0] is taken as the world effect and effects[1] as the one on a joint, so
			// this relies on FindObjectsOfType returning them in spawn order.
			Transform world = ((Component)effects[0]).transform;
			Assert.Equal(new Vector3(1.25f, 2.04f, 3), world.position);
			Assert.Equal(new Quaternion(0, 0.7071068f, 0, 0.7071068f), world.rotation);
			Assert.Equal("EF_mzf_def", ((Component)effects[1]).transform.parent.name);

			// At most 16 live two frames after they spawn.
			for (int i = 0; i < 20; i++)
			{
				// Twenty more requests on top of the two live effects; two frames later the count
				// is held at 16.
				anim.SendMessage("generateEffect", "effect_test:1");
			}
			Engine.Run(2);
			Assert.Equal(16, Effects().Length);

			// cut_time after the cut began, the next step's cut replaces it all.
			TestEnv.RunUntil(() => cam.animation.clip.name == "cam_cut2");
			// The second cut must arrive between 0.85 s and 1 s after the battle began.
			Assert.InRange(Time.time - start, 0.85f, 1f);
			Assert.Empty(Effects());
			Assert.Equal(new Vector3(-1, 0, 0), root.transform.position);
			Assert.True(anim["attack00"].enabled);
			Assert.False(anim["idle00"].enabled);

			// The ACE step puts the stage at its ace placement.
			TestEnv.RunUntil(() => stage.transform.localScale == new Vector3(2, 2, 2));
			Assert.Equal(new Vector3(0, -2, 8), stage.transform.position);

			// The battle's end frees its effects and brings back the background, tweened to the reply's colour.
			Application.LoadLevel("scn_other");
			Assert.Null(FileManager._instance.getResource("effect_test.unity3d"));
			Assert.True(bg.activeSelf);
			Engine.RunSeconds(1);
			Assert.Equal(new Color(1, 0, 0, 1), bg.GetComponentInChildren<utlUIScrollTiledSprite>().color);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void MissionReplyWipesBetweenCutsAndShiftsOnItsTimer()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestEnv.Follow("scn_mission");
			GameObject cam = GameObject.Find("__Camera");
			ColorFilter wipe = GameObject.Find("__wipeObject").GetComponent<ColorFilter>();
			// There is no clip until the first cut arrives.
			Assert.Null(cam.animation.clip);

			// The cut changes under full cover, then the wipe goes.
			TestEnv.RunUntil(() => cam.animation.clip != null);
			Assert.Equal("cam_m1", cam.animation.clip.name);
			// At the moment the clip changes, the wipe's alpha is 1.
			Assert.Equal(1f, wipe._color.a);
			float changed = Time.time;
			// wipe compares equal to null once its object is destroyed, through
			// UnityEngine.Object's equality.
			TestEnv.RunUntil(() => wipe == null);

			// auto_shift_time later the next step changes at once (wipe_shift false).
			TestEnv.RunUntil(() => cam.animation.clip.name == "cam_m2");
			// The next step must change within 0.5 to 0.54 s of the first cut's change.
			Assert.InRange(Time.time - changed, 0.5f, 0.54f);
			Assert.Null(GameObject.Find("__wipeObject"));

			// The last step's empty cut name keeps the cut.
			TestEnv.RunUntil(() => SystemDataShift.searchShift("mission_steps")._shiftPosition == 2);
			// Ten more frames show that the last step's empty cut name leaves cam_m2 in place.
			Engine.Run(10);
			Assert.Equal("cam_m2", cam.animation.clip.name);

			// Past the last step, forward or set to the step count, the last step stays.
			JSONshift_info steps = SystemDataShift.searchShift("mission_steps");
			Assert.False(steps.move(1));
			Assert.Equal(2, steps._shiftPosition);
			// set(3) asks for the step count itself, one past the last position, and fails without
			// clearing the current step.
			Assert.False(steps.set(3));
			Assert.NotNull(steps._currentShift);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ClearedShiftDataLeavesNothingForTheFirstShift()
	{
		TestEnv.Clean();
		// A single shift with only a name, removed by clear before firstShift runs, so the search
		// afterwards finds nothing.
		SystemDataShift.addShiftInfo(new JSONshift_info[] { new JSONshift_info { name = "mission_steps" } });
		SystemDataShift.clear();
		SystemDataShift.firstShift();
		Assert.Null(SystemDataShift.searchShift("mission_steps"));
	}

	[Fact]
	public void FadeOutInCallsBackOnceAtFullCoverAndGoesAfterFadingIn()
	{
		TestEnv.Clean();
		int calls = 0;
		float cover = 0;
		// The callback records the fade object's alpha at the moment it runs; FadeOutIn must call
		// it exactly once, at alpha 1.
		GeneralFadeGenerater.createFade(50, Color.black, 0.1f, CameraFadeInOut.FadeMode.FadeOutIn, () => { calls++; cover = GameObject.Find("__fadeObject").GetComponent<ColorFilter>()._color.a; });
		// Waits until the fade object has been removed after fading back in.
		TestEnv.RunUntil(() => GameObject.Find("__fadeObject") == null);
		Assert.Equal(1, calls);
		Assert.Equal(1f, cover);
	}

	[Fact]
	public void DeveloperSceneAssignPlaysTheFirstShiftsCut()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			TestBattleSystem scene = new GameObject("test").AddComponent<TestBattleSystem>();
			// One scene, three assets and one shift whose single step names cut1, set as the
			// developer scene's fields.
			scene._jsonScene = new[] { new JSONscene { name = "bat/battle_test" } };
			scene._jsonAsset = Array.ConvertAll(new[] { "model_test", "anim_test", "stage_test" }, name => new JSONasset { name = name });
			JSONobjct_list step = new JSONobjct_list { boss_event = new[] { new JSONboss_event { cut_name = "cut1" } } };
			scene._jsonShift = new[] { new JSONshift_info { name = "test", shift_list = new[] { new JSONshift_list { object_list = new[] { step } } } } };
			// Presses the on-screen Assign control.
			Engine.PressMouse("Assign");
			TestEnv.RunUntil(() => GameObject.Find("__Camera") != null);
			Assert.Equal("cam_cut1", GameObject.Find("__Camera").animation.clip.name);
			Assert.Equal(new Vector3(1, 0, 0), GameObject.Find("model_test_root").transform.position);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void BattleTestTemplateAloneBuildsItsBattleAndPlaysItsCutsInTurn()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			// Alone in its scene: no daemon yet.
			UnityEngine.Object.DestroyImmediate(GameObject.Find("__FileDaemon"));
			// The cuts are listed cut2 then cut1, and they play in that order rather than sorted
			// by name.
			BattleTemplate(new[] { "cut2", "cut1" }, "model_test\\nanim_test\\nstage_test\\neffect_test", Prefab("battle_test"));

			GameObject cam = null;
			TestEnv.RunUntil(() => (cam = GameObject.Find("__Camera")) != null);
			Assert.Equal("cam_cut2", cam.animation.clip.name);
			Assert.Equal(new Vector3(-1, 0, 0), GameObject.Find("model_test_root").transform.position);
			TestEnv.RunUntil(() => cam.animation.clip.name == "cam_cut1");
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ALoopingCutGoesBackToTheTrackPlayingAtItsLoopTimeAndPlaysTheLaterTracksAgain()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			GameObject battle = Prefab("battle_test");
			// cut1 plays idle00 for 0.2 s, then attack00 for 0.2 s, and loops back to 0.1 s.
			utlBattleSystemBattlePlayer.CutData cut = battle.transform.Find("player").GetComponent<utlBattleSystemBattlePlayer>()._cutData[0];
			cut._tracks[0]._trackData._endTime = 0.2f;
			cut._tracks = new[] { cut._tracks[0], new utlBattleSystemBattlePlayer.TrackData { _time = 0.2f, _trackData = new utlBattleSystemBattleTrack { _name = "attack00", _endTime = 0.2f, _scale = 1 } } };
			cut._loopBackTime = 0.1f;
			BattleTemplate(new[] { "cut1" }, "model_test\\nanim_test\\nstage_test\\neffect_test", battle);

			TestEnv.RunUntil(() => GameObject.Find("model_test_root") != null);
			Animation anim = GameObject.Find("model_test_root").transform.GetChild(0).animation;
			TestEnv.RunUntil(() => anim["attack00"].enabled);
			// Past the motion end at 0.4 s, idle00 plays again from 0.1 s...
			Engine.RunSeconds(0.25f);
			Assert.True(anim["idle00"].enabled);
			Assert.InRange(anim["idle00"].time, 0.1f, 0.2f);
			// ...and attack00 starts again at 0.2 s.
			Engine.RunSeconds(0.15f);
			Assert.InRange(anim["attack00"].time, 0f, 0.15f);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void BattleWithoutItsAnimationBundleStopsItsPlayer()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			// anim_test is left out of the bundle list.
			BattleTemplate(new[] { "cut1" }, "model_test\\nstage_test\\neffect_test", Prefab("battle_test"));

			// The cuts still play; the player without its clips is off instead of failing each frame.
			GameObject cam = null;
			TestEnv.RunUntil(() => (cam = GameObject.Find("__Camera")) != null);
			Assert.Equal("cam_cut1", cam.animation.clip.name);
			// The player component exists but is disabled.
			Assert.False(((Behaviour)UnityEngine.Object.FindObjectOfType(typeof(utlBattleSystemBattlePlayer))).enabled);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void MissionStoryTemplateWipesToTheNextCutOnEachClick()
	{
		StandInServer server = TestEnv.Start();
		try
		{
			GameObject go = new GameObject("template");
			// Same inactive-then-activate pattern as BattleTemplate, for the mission template.
			go.SetActive(false);
			utlMissionSystemStoryTemplate template = go.AddComponent<utlMissionSystemStoryTemplate>();
			template._storyCheckData = new[] { "m1", "m2" };
			template._importTextData = Text("model_test\\nanim_test");
			template._targetMissionName = "mission_test";
			template._targetMission = Prefab("mission_test").GetComponent<utlMissionSystemProcedure>();
			go.SetActive(true);
			// Activating the template makes the background camera.
			Assert.NotNull(GameObject.Find("BgCamera"));

			GameObject cam = null;
			TestEnv.RunUntil(() => (cam = GameObject.Find("__Camera")) != null && cam.animation.clip != null);
			Assert.Equal("cam_m1", cam.animation.clip.name);
			// Two clicks: m1 to m2, then back to m1 after the last cut.
			foreach (string next in new[] { "cam_m2", "cam_m1" })
			{
				Engine.PressMouse();
				// One step after the click the wipe exists, before the cut changes under it.
				Engine.Step();
				Assert.NotNull(GameObject.Find("__wipeObject"));
				TestEnv.RunUntil(() => cam.animation.clip.name == next);
			}
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ClipBinderWrapsToItsFirstNameWhenItHasMoreClipsThanNames()
	{
		TestEnv.Clean();
		AnimClipBinder binder = new GameObject("binder").AddComponent<AnimClipBinder>();
		binder.modelRoot_ = new GameObject("model");
		binder.clips_ = Array.ConvertAll(new[] { "idle", "search", "walk" }, name => new AnimationClip { name = name });
		// ClampForever keeps idle enabled once the binder has gone back to it.
		binder.clips_[0].wrapMode = WrapMode.ClampForever;
		// "search" first, then back to "idle", which holds.
		Engine.Run(3);
		Assert.True(binder.getAnimation()["idle"].enabled);
	}

	[Fact]
	public void AnimationTriggerReadsItsDotNumbersInAnyCulture()
	{
		TestEnv.Clean();
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		try
		{
			// de-DE uses a comma as its decimal separator, so parsing tied to the current culture
			// would misread 0.5 and 2.0.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			utlBattleSystemAnimationPlayer player = new GameObject("model").AddComponent<utlBattleSystemAnimationPlayer>();
			player.addClip("attack", new AnimationClip { name = "attack" });
			// The trigger string carries the clip name, a start time of 0.5 and a speed of 2, as
			// the assertions below check.
			player.doTriggerEx("attack:0.5:2.0");
			AnimationState state = player.animation["attack"];
			Assert.Equal(0.5f, state.time);
			// Two frames: the first adds nothing, the second a frame at twice the speed.
			Engine.Run(2);
			Assert.Equal(0.5f + 2 * Time.deltaTime, state.time, 4);
		}
		finally
		{
			// Restores the culture so later tests do not run under de-DE.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void StaticCutWithAnEmptyHideListHidesTheModelsHiddenMeshes()
	{
		TestEnv.Clean();
		GameObject model = new GameObject("stage");
		GameObject cover = new GameObject("cover");
		cover.transform.parent = model.transform;
		// A renderer already off in the model, which initDefaultHideName collects into the default
		// hide list.
		cover.AddComponent<Renderer>().enabled = false;
		utlBattleSystemProcedureBase.StaticDataList stage = new utlBattleSystemProcedureBase.StaticDataList();
		stage._model = model;
		stage._cutData = new[] { new utlBattleSystemProcedureBase.StaticCutData { _name = "cut1", _hideMeshList = new string[0] } };
		System.Collections.Generic.List<string> hidden = new System.Collections.Generic.List<string>();
		utlBattleSystemProcedureBase.initDefaultHideName(model.transform, ref hidden);
		stage._defaultHide = hidden.ToArray();
		utlBattleSystemProcedureBase.initStaticObjectHide(stage);
		// An empty _hideMeshList must not turn the default-hidden mesh back on.
		utlBattleSystemProcedureBase.setStaticModelParam("cut1", stage);
		Assert.False(cover.renderer.enabled);
	}

	[Fact]
	public void SceneFeedbackWritesTheCameraAfterItsClipsAreMigrated()
	{
		TestEnv.Clean();
		utlBattleSystemSceneBase scene = new GameObject("scene").AddComponent<utlBattleSystemSceneBase>();
		GameObject cam = utlBattleSystemProcedureBase.createCamera();
		cam.animation.clip = new AnimationClip { name = "cam_cut1" };
		// Values that feedbackSceneData must copy into the migrated camera data.
		cam.GetComponent<CameraFog>()._fogColor = Color.red;
		cam.GetComponent<ColorFilter>()._color = Color.gray;

		// Migrated: the old clips are gone, the values go into the camera data.
		utlBattleSystemSceneBase.CutInfo cut = new utlBattleSystemSceneBase.CutInfo { _cameraClips = new[] { cam.animation.clip } };
		// Moves the old camera clips into _cameraData so that feedback has somewhere to write.
		scene.convertCameraData(cut);
		utlBattleSystemSceneBase.feedbackSceneData(cut, null, new[] { cam.camera });
		Assert.Equal(Color.red, cut._cameraData[0]._fogColor);
		Assert.Equal(Color.gray, cut._cameraData[0]._colorFilterColor);

		// Old clips without camera data: nothing to write into.
		utlBattleSystemSceneBase.feedbackSceneData(new utlBattleSystemSceneBase.CutInfo { _cameraClips = new[] { cam.animation.clip } }, null, new[] { cam.camera });
	}

	[Fact]
	public void ParticleScaleGivesBackTheStartValuesWhenRemoved()
	{
		TestEnv.Clean();
		GameObject go = new GameObject("effect");
		// A scale of 2 on the object, with start size 2 and speed 4 as the values to get back.
		go.transform.localScale = new Vector3(2, 2, 2);
		ParticleSystem particle = go.AddComponent<ParticleSystem>();
		particle.startSize = 2;
		particle.startSpeed = 4;
		utlEffectParticleScale scale = go.AddComponent<utlEffectParticleScale>();
		// One frame lets the component apply its scaling before it is removed.
		Engine.Step();
		UnityEngine.Object.Destroy(scale);
		// Destroy takes effect at the end of the frame, so another step is needed before the
		// values are read.
		Engine.Step();
		Assert.Equal(2f, particle.startSize, 4);
		Assert.Equal(4f, particle.startSpeed, 4);
	}

	[Fact]
	public void EffectSoundResetWithoutFadeTimeKeepsItsVolume()
	{
		TestEnv.Clean();
		// Reset alone, and repeated once on its own first.
		foreach (string repeat in new string[] { "", ",\"_repeatCountMax\":1" })
		{
			// As an effect bundle holds it (its RequireComponent names AudioClip, so AddComponent can't add it).
			GameObject effect = (GameObject)AssetBundle.CreateFromMemory(Encoding.UTF8.GetBytes("{\"mainAsset\":{\"type\":\"GameObject\",\"name\":\"effect\",\"components\":[{\"type\":\"AudioSource\",\"fields\":{\"clip\":{\"name\":\"se_effect\",\"m_length\":1}}},{\"type\":\"utlEffectSoundPlay\",\"fields\":{\"_param\":{\"_isFadeIn\":true,\"_isRepeat\":true" + repeat + "}}}]}}")).assetBundle.mainAsset;
			// Each pass uses a fresh copy of the bundle's effect.
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(effect);
			AudioSource source = go.audio;
			utlEffectSoundPlay sound = go.GetComponent<utlEffectSoundPlay>();
			Engine.Run(2);
			// Reset after two frames of fading in.
			sound.resetTime();
			Engine.Run(2);
			Assert.Equal(SystemGlobalData.getSeVolume(), source.volume);
			// Also checked non-zero, so a volume left at 0 cannot match a zero setting unnoticed.
			Assert.NotEqual(0f, source.volume);
		}
	}

	[Fact]
	public void FlippedBillboardTurnsItsBackToTheCamera()
	{
		TestEnv.Clean();
		// A camera at the origin with default orientation, looking along +z.
		new GameObject("cam").AddComponent<Camera>();
		BillBordConstrain plain = new GameObject("plain").AddComponent<BillBordConstrain>();
		BillBordConstrain flipped = new GameObject("flipped").AddComponent<BillBordConstrain>();
		flipped._flip = true;
		Engine.Step();
		// plain's forward points back toward the camera (z = -1); flipped's points the other way
		// (z = 1).
		Assert.Equal(-1f, plain.transform.forward.z, 3);
		Assert.Equal(1f, flipped.transform.forward.z, 3);
	}
}
