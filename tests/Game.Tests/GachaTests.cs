/*
 * Builds the GameObjects each cut-scene looks up by name, assigns the component's public fields
 * while its GameObject is inactive, then lets TestEnv.Follow deliver a server reply and steps
 * frames to check sprites, labels, voices and step values. Run wraps each test: it starts the
 * server, builds the objects, follows the reply, runs the checks, and stops the server in finally.
 * The gacha test taps start, next and back through two cards and then follows the next scene; the
 * fusion tests cover the gauge and result, a skip tap, the timeout when the UI is gone, and
 * replies that don't fit.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The gacha reveal (pjkGachaProduct) and the fusion cut-scene (pjkCompositeDirect). Each test builds
/// the objects the scene would hold, with Animations that have no clips (so each step ends at once),
/// and feeds them a reply of the stand-in server.
/// </summary>
public class GachaTests
{
	/// <summary>
	/// Set by Gacha or Fusion and read by the test bodies; xUnit makes a new instance for each
	/// test, so these never carry over.
	/// </summary>
	private pjkGachaProduct gacha;
	private utlUITimerGauge gauge;
	private GameObject otherLayout;

	static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	static string Sprite(string name)
	{
		return Find(name).GetComponent<UISprite>().spriteName;
	}

	static GameObject Animated(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Animation>();
		return go;
	}

	// Voices are fetched when asked for: runs frames until it plays.
	static string Voice(string name)
	{
		// The ?. keeps the wait going while the object has no AudioSource yet.
		TestEnv.RunUntil(() => Find(name).audio?.isPlaying == true);
		return Find(name).audio.clip.name;
	}

	/// <summary>
	/// The objects are built before the reply is followed, so they exist when the reply fills them.
	/// </summary>
	static void Run(Action build, string reply, Action<StandInServer> test)
	{
		StandInServer server = TestEnv.Start();
		try
		{
			build();
			TestEnv.Follow(reply);
			test(server);
		}
		finally
		{
			server.Stop();
		}
	}

	// UI_gacha_product, the main camera, the model and the cartons, as the inspector sets them.
	void Gacha(int cartons)
	{
		GameObject ui = new GameObject("UI_gacha_product");
		foreach (string button in new[] { "start", "skip", "next", "back" })
		{
			CardScene.Add<BoxCollider>(ui, "gacha_product_" + button + "_btn");
		}
		// Only the back button gets a UIButtonMessage, set to fire on release; the other buttons
		// are bare colliders.
		CardScene.Add<UIButtonMessage>(ui, "gacha_product_back_btn").trigger = UIButtonMessage.Trigger.OnRelease;
		CardScene.Add<UISprite>(ui, "gacha_product_card/gacha_product_card_card_img");
		CardScene.Child(ui, "gacha_product_card/gacha_product_card_new_get");
		CardScene.Add<UILabel>(ui, "gacha_product_card/gacha_product_card_rare_text");
		CardScene.Add<UILabel>(ui, "gacha_product_result/gacha_product_result_info_text");
		Animated("Main Camera").AddComponent<Camera>();
		GameObject go = new GameObject("gacha");
		// Unity defers Awake and OnEnable of a component on an inactive object, so the component
		// first runs once m_GachaObj and m_ObjectCarton are set.
		go.SetActive(false);
		gacha = go.AddComponent<pjkGachaProduct>();
		gacha.m_GachaObj = Animated("model");
		// One animated carton per count, named carton1 to cartonN: Gacha(3) gives three, Gacha(1)
		// one.
		gacha.m_ObjectCarton = Enumerable.Range(1, cartons).Select(i => Animated("carton" + i)).ToArray();
		go.SetActive(true);
	}

	// UI_composite_direct with the layouts for 1 and 2 materials, its camera, model and carton.
	void Fusion()
	{
		GameObject ui = new GameObject("UI_composite_direct");
		CardScene.Add<BoxCollider>(ui, "composite_direct_skip_btn");
		CardScene.Add<BoxCollider>(ui, "composite_direct_next_btn");
		CardScene.Add<UISprite>(ui, "Panel/composite_direct_basecard_img");
		CardScene.Add<UISprite>(ui, "Panel/rank_icon");
		CardScene.Add<UISprite>(ui, "composite_direct_materialcard_01/composite_direct_materialcard_01_01_img");
		// Kept so the test can check that a one-material reply leaves the two-material layout
		// inactive.
		otherLayout = CardScene.Child(ui, "composite_direct_materialcard_02");
		CardScene.Child(ui, "composite_direct_lv_up");
		// The gauge object carries both a utlUIGauge and a utlUITimerGauge with _noLimit set; the
		// tests read _stop and _limitCount from it.
		gauge = CardScene.Add<utlUIGauge>(ui, "composite_direct_exp_gauge").gameObject.AddComponent<utlUITimerGauge>();
		gauge._noLimit = true;
		GameObject go = new GameObject("direct");
		go.SetActive(false);
		pjkCompositeDirect direct = go.AddComponent<pjkCompositeDirect>();
		direct.m_SetCamera = Animated("camera").AddComponent<Camera>();
		direct.m_DispObj = Animated("model");
		direct.m_ObjectCarton = Animated("carton");
		direct.m_CamNameEND = direct.m_CamNameCardDisp = "end";
		go.SetActive(true);
	}

	[Fact]
	public void GachaRevealsTheDrawnCardsOneByOne()
	{
		Run(() => Gacha(3), "scn_gacha", server =>
		{
			TestEnv.RunUntil(() => Find("gacha_product_start_btn") != null);
			// Both large card images are fetched once before the start button shows.
			Assert.Equal(new[] { 1, 1 }, new[] { "img_card_0001_l", "img_card_0002_l" }.Select(n => TestEnv.Requests(server, n)));
			// Of the three cartons only the second is active, the one the reply's gacha type
			// picks.
			Assert.Equal(new[] { false, true, false }, gacha.m_ObjectCarton.Select(c => c.active));

			UICamera.Tap(Find("gacha_product_start_btn"));
			TestEnv.RunUntil(() => Find("gacha_product_next_btn") != null);
			Engine.Step();
			Assert.NotNull(Find("gacha_product_card_new_get"));
			Assert.Equal("HR カード01 img_card_0001_l", TestEnv.Text("gacha_product_card_rare_text") + " " + TestEnv.Text("gacha_product_result_info_text") + " " + Sprite("gacha_product_card_card_img"));
			// Five frames after the first card shows there is still no voice object; it appears on
			// the sixth frame.
			Engine.Run(5);
			Assert.Null(Find("_voice_1"));
			Engine.Step();
			Assert.Equal("snd_voice_001", Voice("_voice_1"));

			UICamera.Tap(Find("gacha_product_next_btn"));
			TestEnv.RunUntil(() => Find("gacha_product_back_btn") != null);
			Engine.Step();
			// On the last card next is gone and back has taken its place, and the new-card mark of
			// the first card is gone too.
			Assert.Null(Find("gacha_product_next_btn"));
			Assert.Null(Find("gacha_product_card_new_get"));
			Assert.Equal("N カード02 img_card_0002_l", TestEnv.Text("gacha_product_card_rare_text") + " " + TestEnv.Text("gacha_product_result_info_text") + " " + Sprite("gacha_product_card_card_img"));

			// The last card stays until its back button is tapped.
			Engine.Run(5);
			Assert.Equal(pjkGachaProduct.STEP.GACHA_END_WAIT_LAST, gacha.m_Step);
			UICamera.Tap(Find("gacha_product_back_btn"));
			Engine.Step();
			Assert.Equal(pjkGachaProduct.STEP.GACHA_END_EXIT, gacha.m_Step);

			// Destroying the component clears the deck card count one frame later.
			UnityEngine.Object.Destroy(gacha);
			Engine.Step();
			Assert.Equal(0, pjkDeckSystemData.getCardNum());

			// The next screen's scene is filled once it has loaded.
			Action<GameObject> scene = root => { if (root.name == "UI_next") CardScene.Add<UILabel>(root, "lbl_next_title"); };
			Engine.LevelLoaded += scene;
			try
			{
				TestEnv.Follow("scn_next");
				Assert.Equal("つぎ", TestEnv.Text("lbl_next_title"));
			}
			finally
			{
				Engine.LevelLoaded -= scene;
			}
		});
	}

	[Fact]
	public void FusionFillsTheGaugeThenRevealsTheResultCard()
	{
		Run(Fusion, "scn_fusion_direct", server =>
		{
			TestEnv.RunUntil(() => Find("composite_direct_exp_gauge") != null);
			// With one material the second layout stays inactive and the first shows that card's
			// image.
			Assert.False(otherLayout.active);
			Assert.Equal("img_card_0001", Sprite("composite_direct_materialcard_01_01_img"));

			// The gauge stops with a limit count of 2, and by then the level-up mark is shown.
			TestEnv.RunUntil(() => gauge._stop);
			Assert.Equal(2, gauge._limitCount);
			Assert.NotNull(Find("composite_direct_lv_up"));

			TestEnv.RunUntil(() => Find("composite_direct_next_btn") != null);
			// Then come the result card's large image, its rank icon and voice 3.
			Assert.Equal("img_card_0002_l 00_rank_04", Sprite("composite_direct_basecard_img") + " " + Sprite("Panel/rank_icon"));
			Assert.Equal("snd_voice_003", Voice("_voice_3"));
		});
	}

	[Fact]
	public void ATapDuringTheFusionEndsItAtOnce()
	{
		Run(Fusion, "scn_fusion_direct", server =>
		{
			TestEnv.RunUntil(() => Find("composite_direct_lv_up") != null);
			// A skip tap right after the level-up ends the fusion within one frame: the gauge
			// object is gone and _stop was never set.
			UICamera.Tap(Find("composite_direct_skip_btn"));
			Engine.Step();
			Assert.False(gauge._stop);
			Assert.Null(Find("composite_direct_exp_gauge"));
		});
	}

	[Fact]
	public void WithoutItsUiTheFusionEndsAfterTwoSeconds()
	{
		// The UI root is destroyed before the reply arrives, so only time can move the cut-scene
		// on.
		Run(() => { Fusion(); UnityEngine.Object.DestroyImmediate(Find("UI_composite_direct")); }, "scn_fusion_direct", server =>
		{
			pjkCompositeDirect direct = Find("direct").GetComponent<pjkCompositeDirect>();
			TestEnv.RunUntil(() => direct.m_Step == pjkCompositeDirect.STEP.COMPOSITE);
			// At 1.5 s the step is still COMPOSITE and at 2.5 s it has moved on, so the step ends
			// between the two.
			Engine.RunSeconds(1.5f);
			Assert.Equal(pjkCompositeDirect.STEP.COMPOSITE, direct.m_Step);
			Engine.RunSeconds(1f);
			Assert.True(direct.m_Step > pjkCompositeDirect.STEP.COMPOSITE);
		});
	}

	[Fact]
	public void AGachaTypeBeyondTheCartonsKeepsCartonOneAndTooFewCardsForAFusionAreAnError()
	{
		// With a single carton the reply's gacha type lies beyond the array, so carton one stays
		// active and no card UI is shown.
		Run(() => Gacha(1), "scn_gacha", server => Assert.True(gacha.m_ObjectCarton[0].active && Find("gacha_product_card") == null));
		// The gacha reply gives the fusion cut-scene too few cards, which it reports as UNKNOWN
		// with an error window.
		Run(Fusion, "scn_gacha", server =>
		{
			Assert.Equal(SystemError.CODE.UNKNOWN, SystemError._gErrorCode);
			Assert.NotNull(Find("window_err(Clone)"));
		});
	}
}
