/*
 * Exercises the game's server-fed UI widgets by building the components a scene would hold,
 * requesting a named scene reply from the test server, and then stepping the engine to check
 * widths, positions, label text, colours and the parameters written onto links. Most tests run
 * inside Serve, which starts the server and stops it again even when an assertion throws. Tests
 * that need no server call TestEnv.Clean instead. Make and Link create the scene objects, and X,
 * Width, Pause and LastShown read back or poke the state that the assertions compare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using GameServer;
using net.jalsato.asdk.unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Server-fed UI widgets: each test builds the objects a scene would hold and feeds them a reply
/// from the stand-in server.
/// </summary>
public class WidgetTests
{
	/// <summary>
	/// Runs one test body against a freshly started server. The finally block stops the server even
	/// when an assertion fails inside the body.
	/// </summary>
	private static void Serve(Action<StandInServer> test)
	{
		StandInServer server = TestEnv.Start();
		try
		{
			test(server);
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>
	/// Creates a named GameObject, optionally parents it, and returns the newly added T. The name
	/// matters because later lookups such as GameObject.Find, TestEnv.Text and btn_uk in requests
	/// go by it.
	/// </summary>
	private static T Make<T>(string name, Component parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		// Without a parent the object stays at the scene root. With one it becomes a child, which
		// is what GetComponentInChildren and the sprites placed under a slider, banner or paging
		// list rely on.
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go.AddComponent<T>();
	}

	// A scene object whose link the widgets write their parameters into.
	private static JSONlink Link(string name)
	{
		// The fresh JSONlink returned here is the one widgets write into, so tests read it back
		// with getParam.
		utlUILink link = Make<utlUILink>(name);
		link._link = new JSONlink();
		return link._link;
	}

	private static float X(Component c)
	{
		return c.transform.localPosition.x;
	}

	/// <summary>
	/// The x scale is read as the drawn width, so a foreground at 10 % of a 160-wide slider
	/// measures 16.
	/// </summary>
	private static float Width(UISlicedSprite s)
	{
		return s.transform.localScale.x;
	}

	/// <summary>
	/// Sends Unity's pause or resume message to every gauge, so a test can check how gauges treat
	/// real time spent paused.
	/// </summary>
	private static void Pause(utlUIGauge[] gauges, bool pause)
	{
		foreach (utlUIGauge g in gauges)
		{
			g.SendMessage("OnApplicationPause", pause);
		}
	}

	// The parameters of the last request dialog shown.
	private static Hashtable LastShown()
	{
		// Each shown dialog is recorded as a JSON string, and the newest one is decoded with
		// MiniJSON. With nothing shown yet, the index is -1 and the call throws.
		List<string> shown = RequestDialogPlugin.getInstance().shown;
		return (Hashtable)Jalsato.MiniJSON.JsonDecode(shown[shown.Count - 1]);
	}

	[Fact]
	public void GaugeJumpsToTheValueAndItsTrailFollowsByModeAlsoAfterAPause()
	{
		Serve(server =>
		{
			// Each gauge sits on a 160 by 10 slider and has a foreground and a trail sprite as
			// children. The foreground is also the slider's own foreground.
			utlUIGauge[] g = new utlUIGauge[3];
			for (int i = 0; i < 3; i++)
			{
				UISlider slider = Make<UISlider>("g" + i);
				slider.fullSize = new Vector2(160, 10);
				g[i] = slider.gameObject.AddComponent<utlUIGauge>();
				g[i]._forGauge = Make<UISlicedSprite>("fore", slider);
				g[i]._defGauge = Make<UISlicedSprite>("trail", slider);
				slider.foreground = g[i]._forGauge.transform;
			}
			// After both replies, gauges 0 and 2 show their foreground at 16, which is 10 % of
			// 160. Their trail widths are kept in d0 and d2 as the starting point.
			TestEnv.Request("scn_widgets_gauge");
			TestEnv.Request("scn_widgets_gauge_low");
			float d0 = Width(g[0]._defGauge), d2 = Width(g[2]._defGauge);
			Assert.Equal(16, Width(g[0]._forGauge));
			Assert.Equal(16, Width(g[2]._forGauge));

			// 30 % of max a second, held, eased from 100 to 10 over 4 s.
			Engine.Run(15);
			// Trail 0 falls 24, which at 30 % of 160, or 48 a second, makes these fifteen frames
			// half a second. Trail 1 is held full at 160. Trail 2 falls 18, which is 36 a second,
			// the average of easing 144 (90 % of 160) over 4 s.
			Assert.Equal(d0 - 24, Width(g[0]._defGauge), 2);
			Assert.Equal(160, Width(g[1]._defGauge));
			Assert.Equal(d2 - 18, Width(g[2]._defGauge), 2);

			d0 = Width(g[0]._defGauge);
			d2 = Width(g[2]._defGauge);
			// The 400 ms sleep is real time and no frame runs after resuming. Each moving trail
			// must still already be down by at least 0.4 s at its rate: 19.2 for gauge 0 and 14.4
			// for gauge 2.
			Pause(g, true);
			Thread.Sleep(400);
			Pause(g, false);
			Assert.True(Width(g[0]._defGauge) <= d0 - 0.4f * 48);
			Assert.Equal(160, Width(g[1]._defGauge));
			Assert.True(Width(g[2]._defGauge) <= d2 - 0.4f * 36);
		});
	}

	[Fact]
	public void TimerCountsDownAndTheColourTimerTakesEachColourUnderItsLimit()
	{
		Serve(server =>
		{
			UILabel timer = Make<UILabel>("tmr");
			timer.gameObject.AddComponent<utlUITimer>();
			// The utlUITimerColor read at the end is not added by the test itself.
			UILabel colour = Make<UILabel>("ctmr");
			colour.gameObject.AddComponent<utlUITimer>();
			// The plain timer shows 01:02:05 after the reply and one second less after 30 frames.
			TestEnv.Request("scn_widgets_timer");
			Assert.Equal("01:02:05", timer.text);
			Engine.Run(30);
			Assert.Equal("01:02:04", timer.text);

			// The colour is checked at each second boundary. After zero is reached, 30 more frames
			// must leave the text at zero and the colour component disabled.
			TestEnv.RunUntil(() => colour.text == "00:00:02");
			Assert.Equal(Color.black, colour.color);
			TestEnv.RunUntil(() => colour.text == "00:00:01");
			Assert.Equal(Color.red, colour.color);
			TestEnv.RunUntil(() => colour.text == "00:00:00");
			Engine.Run(30);
			Assert.Equal("00:00:00", colour.text);
			Assert.False(colour.GetComponent<utlUITimerColor>().enabled);
		});
	}

	[Fact]
	public void TimerStartedFromTheInspectorKeepsCountingAfterAPause()
	{
		TestEnv.Clean();
		GameObject go = new GameObject("tmr");
		// Adding the timer while the object is inactive defers Unity's Awake and OnEnable until
		// SetActive(true). The 60 set in between is therefore seen at startup, as an Inspector
		// value would be.
		go.SetActive(false);
		UILabel label = go.AddComponent<UILabel>();
		go.AddComponent<utlUITimer>()._startTime = 60;
		go.SetActive(true);
		go.SendMessage("OnApplicationPause", true);
		go.SendMessage("OnApplicationPause", false);
		Engine.Step();
		// A single step after the pause and resume already shows one second below the 60 it
		// started from.
		Assert.Equal("00:00:59", label.text);
	}

	[Fact]
	public void TimerGaugeFillsCountsLapsAndStopsAtItsEnd()
	{
		Serve(server =>
		{
			utlUIGauge gauge = Make<utlUIGauge>("tg");
			utlUITimerGauge timer = gauge.gameObject.AddComponent<utlUITimerGauge>();
			// Both fields are set before the reply arrives.
			timer._noLimit = true;
			timer._gaugeMax = 100;
			TestEnv.Request("scn_widgets_timer");
			float current = gauge._current;
			Engine.Run(3);
			// Three frames add 6, so the gauge fills 2 per frame here.
			Assert.Equal(current + 6, gauge._current, 3);

			// The first lap ends with the gauge exactly at its max of 100 while the timer keeps
			// running. A later lap sets _stop, and 30 further frames must leave two laps and a
			// fill of 20.
			TestEnv.RunUntil(() => timer._limitCount == 1);
			Assert.Equal(100, gauge._current);
			Assert.False(timer._stop);
			TestEnv.RunUntil(() => timer._stop);
			Engine.Run(30);
			Assert.Equal(2, timer._limitCount);
			Assert.Equal(20, gauge._current);
		});
	}

	[Fact]
	public void TickedBoxesPutTheirFriendsOnTheLinksAndTheRequestGoesToThem()
	{
		Serve(server =>
		{
			SystemJalsatoSDKRequestDialog dialog = Make<SystemJalsatoSDKRequestDialog>("dlg");
			dialog._targets = new utlUICheckbox[3];
			JSONlink[] links = new JSONlink[3];
			for (int i = 0; i < 3; i++)
			{
				// "abc"[i] is a char, and adding it to a string gives fa, fb, fc for the links and
				// ca, cb, cc for the boxes. The BoxCollider lets UICamera.Tap hit each box.
				links[i] = Link("f" + "abc"[i]);
				dialog._targets[i] = Make<utlUICheckbox>("c" + "abc"[i]);
				dialog._targets[i].isChecked = false;
				dialog._targets[i].gameObject.AddComponent<BoxCollider>();
			}
			TestEnv.Request("scn_widgets_friends");
			// Every box is tapped once, ticking all three, and then the middle one again, which
			// unticks it.
			foreach (utlUICheckbox box in dialog._targets)
			{
				UICamera.Tap(box.gameObject);
			}
			UICamera.Tap(dialog._targets[1].gameObject);
			// Each tick writes a friend's user_id onto the link at the same index, and unticking
			// clears it, so only links 0 and 2 keep ids.
			Assert.Equal("3001", links[0].getParam("user_id"));
			Assert.Null(links[1].getParam("user_id"));
			Assert.Equal("3003", links[2].getParam("user_id"));

			// The ticked friends reach the dialog as one comma-joined string, the first entry of
			// to_user_id, after four frames have run.
			dialog.showRequestDialog();
			Engine.Run(4);
			Assert.Equal("3001,3003", ((ArrayList)LastShown()["to_user_id"])[0]);
		});
	}

	[Fact]
	public void CounterStepsToItsLimitAndTheBpSliderWritesItsValueToTheLink()
	{
		Serve(server =>
		{
			UILabel counter = Make<UILabel>("cnt");
			counter.gameObject.AddComponent<utlUICounter>();
			UISlider slider = Make<UISlider>("bp");
			UILabel value = Make<UILabel>("Label", slider);
			utlUIBpSlider bp = slider.gameObject.AddComponent<utlUIBpSlider>();
			JSONlink link = Link("go");
			TestEnv.Request("scn_widgets_counter");
			// The counter goes 10, then 12 after 30 frames, but only 13 after 60 more, so it stops
			// there.
			Assert.Equal("10", counter.text);
			Engine.Run(30);
			Assert.Equal("12", counter.text);
			Engine.Run(60);
			Assert.Equal("13", counter.text);

			// The slider value 0.3 appears as 3 in the child named Label and as bp on the link.
			// The test sets no font, yet one must be present.
			Assert.Equal("3", value.text);
			Assert.Equal(0.3f, slider.sliderValue, 3);
			Assert.Equal("3", link.getParam("bp"));
			Assert.NotNull(value.font);
			// A drag of 100 to the right raises bp from 3 to 6. The later drag of 40 to the left
			// lowers it to 4 and updates label and link together.
			bp.SendMessage("OnDrag", new Vector2(100, 0));
			Assert.Equal("6", link.getParam("bp"));
			bp.SendMessage("OnDrag", new Vector2(-40, 0));
			Assert.Equal("4", value.text);
			Assert.Equal("4", link.getParam("bp"));
		});
	}

	[Fact]
	public void TickerSlidesEachItemInHoldsItAndBringsTheNext()
	{
		Serve(server =>
		{
			utlUIInfobar bar = Make<utlUIInfobar>("info");
			bar.label = Make<UILabel>("text", bar);
			bar.foreground = Make<UISprite>("back", bar);
			TestEnv.Request("scn_widgets_ticker");
			// The first item, A, is shown as soon as the reply arrives.
			Assert.Equal("A", bar.label.text);

			// It stops at the back's right edge (x 0, width 1) and holds there for 500 ms.
			TestEnv.RunUntil(() => X(bar.label) == 1);
			int held = 0;
			// The frames spent at x 1 are counted. A range of 14 to 15 allows for where the 500 ms
			// hold falls between frames.
			for (; X(bar.label) == 1; held++)
			{
				Engine.Step();
			}
			Assert.InRange(held, 14, 15);
			TestEnv.RunUntil(() => bar.label.text == "B");
			// The next item, B, starts again from x 640.
			Assert.Equal(640, X(bar.label));
		});
	}

	[Fact]
	public void TickerWithoutSlideUnderAPanelAlsoBringsTheNext()
	{
		Serve(server =>
		{
			utlUIInfobar bar = Make<utlUIInfobar>("info");
			bar.gameObject.AddComponent<UIPanel>();
			bar.label = Make<UILabel>("text", bar);
			// With the slide turned off and no foreground sprite, B replaces A in place at x 0.
			bar._No_SlideAnimation_Flg = true;
			TestEnv.Request("scn_widgets_ticker");
			Assert.Equal("A", bar.label.text);
			TestEnv.RunUntil(() => bar.label.text == "B");
			Assert.Equal(0, X(bar.label));
		});
	}

	[Fact]
	public void BannerAdvancesTurnsOnASwipeAndFollowsTheLinkOfTheOneShown()
	{
		Serve(server =>
		{
			utlUIBanner banner = Make<utlUIBanner>("bnr");
			banner.gameObject.AddComponent<BoxCollider>();
			UISprite[] b = { Make<UISprite>("b1", banner), Make<UISprite>("b2", banner), Make<UISprite>("b3", banner) };
			utlUIBanner idle = Make<utlUIBanner>("bnr_idle");
			// The idle banner's interval is set to 1 before its reply arrives.
			idle.interval = 1;
			TestEnv.Request("scn_widgets_banner");
			Assert.Equal(Vector3.zero, b[0].transform.localPosition);

			// Once b2 is centred, the frames counted until b3 is centred cover one switch, which
			// must take 36 to 39 frames.
			TestEnv.RunUntil(() => b[1].transform.localPosition == Vector3.zero);
			int frames = 0;
			for (; b[2].transform.localPosition != Vector3.zero; frames++)
			{
				Engine.Step();
			}
			Assert.InRange(frames, 36, 39);

			// A press, a 40-wide drag to the right and a release form a swipe. Eight frames later
			// b2 is centred again, so a rightward swipe goes back one banner.
			banner.SendMessage("OnPress", true);
			banner.SendMessage("OnDrag", new Vector2(40, 0));
			banner.SendMessage("OnPress", false);
			Engine.Run(8);
			Assert.Equal(Vector3.zero, b[1].transform.localPosition);

			// The banner follows the link on its next frame.
			UICamera.Tap(banner.gameObject);
			Engine.Step();
			TestEnv.Settle();
			// The request carries btn_uk=b2, the name of the sprite on show when tapped.
			Assert.Contains("btn_uk=b2", TestEnv.LastRequest(server));
			// Without an interval in the reply it switches every 5 s.
			Assert.Equal(5f, idle.interval, 3);
		});
	}

	[Fact]
	public void ListsRunTheirStepsAndWriteTheParamsOfTheChosenItem()
	{
		Serve(server =>
		{
			Make<UILabel>("lst");
			UILabel l1 = Make<UILabel>("lbl_l1"), l2 = Make<UILabel>("lbl_l2"), step = Make<UILabel>("lbl_pop");
			utlUIPagingList pages = Make<utlUIPagingList>("sw");
			UILabel[] p = { Make<UILabel>("p1", pages), Make<UILabel>("p2", pages), Make<UILabel>("p3", pages) };
			utlUIPagingIcon dots = Make<utlUIPagingIcon>("dots");
			dots.uiPage = pages;
			utlUIPopupList pop = Make<utlUIPopupList>("pop");
			JSONlink link = Link("go");
			TestEnv.Request("scn_widgets_lists");
			Assert.Equal("1", l1.text);
			Assert.Equal("2", l2.text);

			// The reply opens on page 2. Its page sits at x 0, page=2 is on the link, three dot
			// children exist, and the second dot's icon tweens to white.
			Assert.Equal(0, X(p[1]));
			Assert.Equal("2", link.getParam("page"));
			Assert.Equal(3, dots.transform.GetChildCount());
			Assert.Equal(Color.white, dots.transform.GetChild(1).Find("icon").GetComponent<TweenColor>().to);
			// A 40-wide drag to the left moves to page 3. The link and the dots follow: the new
			// dot goes white and the previous one grey.
			pages.SendMessage("OnPress", true);
			pages.SendMessage("OnDrag", new Vector2(-40, 0));
			pages.SendMessage("OnPress", false);
			Engine.Run(8);
			Assert.Equal(0, X(p[2]));
			Assert.Equal("3", link.getParam("page"));
			Assert.Equal(Color.white, dots.transform.GetChild(2).Find("icon").GetComponent<TweenColor>().to);
			Assert.Equal(Color.grey, dots.transform.GetChild(1).Find("icon").GetComponent<TweenColor>().to);

			// The popup starts at b, which writes n=20 and shows b in lbl_pop. Setting the
			// selection to a rewrites both within two frames.
			Assert.Equal("b", pop.selection);
			Assert.Equal("20", link.getParam("n"));
			Assert.Equal("b", step.text);
			pop.selection = "a";
			Engine.Run(2);
			Assert.Equal("10", link.getParam("n"));
			Assert.Equal("a", step.text);
		});
	}

	[Fact]
	public void APopupListWhoseCurrentMatchesNoParamPushesNothingAndTheReplyGoesOn()
	{
		Serve(server =>
		{
			Make<utlUIPopupList>("pop");
			JSONlink link = Link("go");
			TestEnv.Screen("btn_ok");
			TestEnv.Request("scn_widgets_pop_none");
			// With no match the link gets no n, and the btn_ok label showing ok confirms that the
			// rest of the reply was still applied.
			Assert.Null(link.getParam("n"));
			Assert.Equal("ok", TestEnv.Text("btn_ok/Label"));
		});
	}

	[Fact]
	public void ImagesTakeTheBundleTextureAndTheGearPartsSprite()
	{
		Serve(server =>
		{
			UISprite sprite = Make<UISprite>("spr");
			sprite.gameObject.AddComponent<BoxCollider>();
			GameObject mg = Make<UISprite>("mg").gameObject;
			// The reply's second image has no target object and is skipped.
			TestEnv.Request("scn_widgets_img");
			// The sprite's atlas uses the texture loaded from img_card_0001.unity3d and is scaled
			// to 120 by 160. Its collider lets a tap send btn_uk=spr.
			Texture texture = FileManager._instance.getResource("img_card_0001.unity3d").texture;
			Assert.Same(texture, sprite.atlas.spriteMaterial.mainTexture);
			Assert.Equal(new Vector3(120, 160, 1), sprite.transform.localScale);
			UICamera.Tap(sprite.gameObject);
			TestEnv.Settle();
			Assert.Contains("btn_uk=spr", TestEnv.LastRequest(server));

			utlUIMGSprite parts = mg.GetComponent<utlUIMGSprite>();
			// The first UISprite found on mg is now the utlUIMGSprite, with the bundle texture as
			// main texture and sys_tex_gearparts as _SubTex.
			Assert.Same(parts, mg.GetComponent<UISprite>());
			Assert.Equal("Mobile/MGSprite", parts.atlas.spriteMaterial.shader.name);
			Assert.Same(texture, parts.atlas.spriteMaterial.mainTexture);
			Assert.Equal("sys_tex_gearparts", parts.atlas.spriteMaterial.GetTexture("_SubTex").name);
			// _parts_flg is private, so it is read by reflection. flags[0..4] copies elements 0 to
			// 3 for an element-wise comparison.
			int[] flags = (int[])typeof(utlUIMGSprite).GetField("_parts_flg", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(parts);
			Assert.Equal(new int[] { 0, 1, 0, 1 }, flags[0..4]);

			// A second reply keeps the MGSprite and its settings.
			parts.depth = 3;
			TestEnv.Request("scn_widgets_img");
			Assert.Same(parts, mg.GetComponent<UISprite>());
			// A depth of 3 set between the two replies must survive the second one.
			Assert.Equal(3, parts.depth);
		});
	}

	[Fact]
	public void CallOutSlidesInAndShowsItsMessage()
	{
		Serve(server =>
		{
			utlUISlideAnime call = Make<utlUISlideAnime>("call");
			call.gameObject.AddComponent<utlVirtualAreaAnimation>();
			// The call-out starts at x -800 and must reach x 0 within 60 frames. Its message label
			// sits under a utlUICall child.
			call.transform.localPosition = new Vector3(-800, 0, 0);
			UILabel message = Make<UILabel>("msg", Make<utlUICall>("call_msg", call));
			TestEnv.Request("scn_widgets_call");
			Assert.Equal("よびだし", message.text);
			Engine.Run(60);
			Assert.Equal(0, X(call));
		});
	}

	[Fact]
	public void FullScrollGlidesIsPulledBackAndPassesATapToTheButtonUnderIt()
	{
		Serve(server =>
		{
			utlUIFullScroll scroll = Make<utlUIFullScroll>("scroll");
			// The collider covers a 640 by 960 view over a 2000-high scroll area. btn_in, given a
			// collider below, is the button a tap should reach.
			scroll.gameObject.AddComponent<BoxCollider>().size = new Vector3(640, 960, 1);
			scroll.scrollSize = new Vector2(640, 2000);
			scroll.objCamera = Make<Camera>("scroll_cam").gameObject;
			Transform cam = scroll.objCamera.transform;
			cam.localPosition = new Vector3(0, 0, -100);
			Make<utlUIButtonColor>("btn_in").gameObject.AddComponent<BoxCollider>();
			TestEnv.Request("scn_widgets_scroll");

			// A drag up moves the camera down; on release it glides on.
			scroll.SendMessage("OnPress", true);
			for (int i = 0; i < 5; i++)
			{
				scroll.SendMessage("OnDrag", new Vector2(0, 40));
				Engine.Step();
			}
			scroll.SendMessage("OnPress", false);
			// Five drags of 40 move the camera down exactly 160, one to one. Twenty frames of
			// glide then take it to -304, a further 144.
			Assert.Equal(-160, cam.localPosition.y, 2);
			Engine.Run(20);
			Assert.Equal(-304, cam.localPosition.y, 2);

			// Dragged past the top, it is pulled back inside.
			scroll.SendMessage("OnPress", true);
			for (int i = 0; i < 10; i++)
			{
				scroll.SendMessage("OnDrag", new Vector2(0, -60));
				Engine.Step();
			}
			scroll.SendMessage("OnPress", false);
			// Ten drags of 60 downward carry the camera above 200. Within 5.5 s it is pulled back
			// to 0, the top.
			Assert.True(cam.localPosition.y > 200);
			Engine.RunSeconds(5.5f);
			Assert.Equal(0, cam.localPosition.y, 2);

			UICamera.Tap(scroll.gameObject);
			TestEnv.Settle();
			// A tap on the scroll's own collider ends up as btn_uk=btn_in in the last request.
			Assert.Contains("btn_uk=btn_in", TestEnv.LastRequest(server));
		});
	}

	[Fact]
	public void TabsSwapPanelsAndAnAnnouncementHoldsOtherTapsUntilOk()
	{
		TestEnv.Clean();
		UIPanel[] panels = { Make<UIPanel>("panel1"), Make<UIPanel>("panel2") };
		utlUITabControl control = Make<utlUITabControl>("tabs");
		control._tabObject = new utlUITabObject[2];
		for (int i = 0; i < 2; i++)
		{
			control._tabObject[i] = Make<utlUITabObject>("tab" + i);
			Make<UILabel>("Label", control._tabObject[i]);
			control._tabObject[i]._showPanelList = new UIPanel[] { panels[i] };
			// 1 - i picks the other index, so each tab shows its own panel and hides the other
			// one.
			control._tabObject[i]._hidePanelList = new UIPanel[] { panels[1 - i] };
			control._tabObject[i]._tabControl = control;
		}
		Engine.Run(2);
		// After two frames tab 0 is active: panel1 is on the UI layer, panel2 is on the hide
		// layer, and tab 1's label is grey.
		Assert.Equal(utlUICommon._gUILayer, panels[0].gameObject.layer);
		Assert.Equal(utlUICommon._gUIHideLayer, panels[1].gameObject.layer);
		Assert.Equal(Color.gray, control._tabObject[1].GetComponentInChildren<UILabel>().color);
		// Tapping tab 1 swaps the layers and label colours after one step.
		Assert.True(UICamera.Tap(control._tabObject[1].gameObject));
		Engine.Step();
		Assert.Equal(utlUICommon._gUIHideLayer, panels[0].gameObject.layer);
		Assert.Equal(utlUICommon._gUILayer, panels[1].gameObject.layer);
		Assert.Equal(Color.white, control._tabObject[1].GetComponentInChildren<UILabel>().color);
		Assert.Equal(Color.gray, control._tabObject[0].GetComponentInChildren<UILabel>().color);

		utlUIAnnounce announce = Make<utlUIAnnounce>("announce");
		announce.ButtonOK = Make<BoxCollider>("ok", announce).gameObject;
		// The ok button sends OnCloseTrigger through UIButtonMessage, and its utlUIAnnounceEnd
		// points back at the announcement.
		announce.ButtonOK.AddComponent<UIButtonMessage>().functionName = "OnCloseTrigger";
		announce.ButtonOK.AddComponent<utlUIAnnounceEnd>().uiAnnounceObject = announce.gameObject;
		announce.Pages = Make<BoxCollider>("pages", announce).gameObject;
		Engine.Step();
		// While the announcement is up, a tap on tab 0 does not get through. After ok and one
		// step, no active object named announce remains and tabs take taps again.
		Assert.False(UICamera.Tap(control._tabObject[0].gameObject));
		Assert.True(UICamera.Tap(announce.ButtonOK));
		Engine.Step();
		Assert.Null(GameObject.Find("announce"));
		Assert.True(UICamera.Tap(control._tabObject[0].gameObject));
	}

	/// <summary>
	/// Stands in for a scene object that utlUIFunctionCall calls.
	/// </summary>
	private class Called : MonoBehaviour
	{
		/// <summary>
		/// The in call appends "in " with its trailing space, so calling in and then out gives "in
		/// out".
		/// </summary>
		public string calls = "";

		private void OnIn()
		{
			calls += "in ";
		}

		private void OnOut()
		{
			calls += "out";
		}
	}

	[Fact]
	public void InAndOutActionsCallFunctionsAndSwitchTheButtonMessage()
	{
		Serve(server =>
		{
			utlUIFunctionCall call = Make<utlUIFunctionCall>("fc");
			call._in_function_name = "OnIn";
			call._out_function_name = "OnOut";
			Called called = call.gameObject.AddComponent<Called>();
			utlUILinkPaymentChanger[] pay = { Make<utlUILinkPaymentChanger>("pay_in"), Make<utlUILinkPaymentChanger>("pay_out") };
			foreach (utlUILinkPaymentChanger p in pay)
			{
				p._messager = p.gameObject.AddComponent<UIButtonMessage>();
			}
			TestEnv.Request("scn_widgets_inout");
			Assert.Equal("in out", called.calls);
			// After the reply, the in changer's button message targets OnLinkPayment and the out
			// one ButtonLinkTrigger.
			Assert.Equal("OnLinkPayment", pay[0]._messager.functionName);
			Assert.Equal("ButtonLinkTrigger", pay[1]._messager.functionName);
		});
	}

	[Fact]
	public void LabelShadowCopiesTheServersText()
	{
		Serve(server =>
		{
			utlUILabelShadow shadow = Make<UILabel>("lbl_title").gameObject.AddComponent<utlUILabelShadow>();
			shadow.font_color = Color.black;
			shadow.pos_offset = new Vector3(2, -2, 0);
			TestEnv.Request("scn_build");
			// The copy is found by the name lbl_title_shadow. It carries the title text and
			// font_color at (12, 18, 0), which is (10, 20, 0) moved by pos_offset.
			UILabel copy = GameObject.Find("lbl_title_shadow").GetComponent<UILabel>();
			Assert.Equal("ようこそ", copy.text);
			Assert.Equal(Color.black, copy.color);
			Assert.Equal(new Vector3(12, 18, 0), copy.transform.localPosition);
		});
	}

	[Fact]
	public void HiddenPanelShowsTwoFramesAfterLoading()
	{
		Serve(server =>
		{
			UIPanel panel = Make<UIPanel>("pnl");
			panel.enabled = false;
			panel.gameObject.AddComponent<utlUIHidePanel>();
			// The request goes straight through a SystemSendRequest with scn_widgets_ticker=true
			// appended to the request URL, instead of through TestEnv.Request.
			new GameObject("__request").AddComponent<SystemSendRequest>().request(FileManager._gRequestURL + "scn_widgets_ticker=true");
			Engine.Step();
			TestEnv.RunUntil(() => !SceneCommonRequest._isLoading);
			Engine.Run(2);
			// After loading ends, the panel is still disabled two frames later and turns on with
			// the next step, at which point utlUIHidePanel is gone.
			Assert.False(panel.enabled);
			Engine.Step();
			Assert.True(panel.enabled);
			Assert.Null(panel.GetComponent<utlUIHidePanel>());
		});
	}

	[Fact]
	public void RootFitsTheScreenAndRemovesItsFitter()
	{
		TestEnv.Clean();
		UIRoot root = Make<UIRoot>("root");
		root.gameObject.AddComponent<utlUIAutoRoot>();
		Engine.Step();
		// One step sets activeHeight to 960, turns automatic off and removes utlUIAutoRoot.
		Assert.Equal(960, root.activeHeight);
		Assert.False(root.automatic);
		Assert.Null(root.GetComponent<utlUIAutoRoot>());
	}
}
