/*
 * Plays sound-effect and background-music prefab instances, and keeps static track of the current
 * BGM object and its cross-fade component. setSound sorts an instantiated object by its Unity
 * layer. On the SE layer it applies the SE volume, plays the sound, keeps it across scene loads
 * and schedules its destruction. On the BGM layer it applies the BGM volume, attaches a
 * SystemBGMCrossFade and records both in _BGM and _crossFade. BGMContinue, setCrossFade,
 * getPlayBGMName and checkBGM act on that recorded BGM, so they do nothing or see an empty name
 * until setSound has handled a BGM object.
 */
using System;
using UnityEngine;

public class SystemSound : MonoBehaviour
{
	
	/// <summary>
	/// setSound uses these layer numbers to decide whether an object is treated as SE or BGM; an
	/// object on any other layer is not played, and setSound returns null for it.
	/// </summary>
	public static readonly int _gSELayer  = 20;		//20=gameSE,21=bgm
	public static readonly int _gBGMLayer = 21;		//20=gameSE,21=bgm
	
	/// <summary>
	/// The array is created with length se_max (58), and C# rejects an initializer whose count
	/// differs. A new enum entry before se_max therefore needs its path added here at the same
	/// position.
	/// </summary>
	public static readonly string[] PrefabsSEPath;
	
	/// <summary>
	/// Both BGM fields hold only the latest BGM. The if (_BGM) style tests below use Unity's object
	/// truth test, which is false once the object has been destroyed.
	/// </summary>
	private static SystemBGMCrossFade _crossFade = null;
	
	private static GameObject _BGM = null;
	
	static SystemSound()
	{
		PrefabsSEPath = new string[(int)enmPrefabsSE.se_max]{
				"Prefabs/sound/se/se_enter",			//se_enter 0
				"Prefabs/sound/se/se_cancel",			//se_cancel 1
				"Prefabs/sound/se/se_select",			//se_select 2
				"Prefabs/sound/se/se_recover",			//se_recover 3
				"Prefabs/sound/se/se_codec",			//se_codec 4
				"Prefabs/sound/se/se_bikkuri",			//se_bikkuri 5
				"Prefabs/sound/se/se_levelup",			//se_levelup 6
				"Prefabs/sound/se/se_cardget",			//se_cardget 7
				"Prefabs/sound/se/se_raid",				//se_raid 8
				"Prefabs/sound/se/se_raid_me",			//se_raid_me 9
				
				"Prefabs/sound/se/se_clear",			//se_clear 10
				"Prefabs/sound/se/se_gacha",			//se_gacha 11
				"Prefabs/sound/se/se_synth", 			//se_synth 12
				"Prefabs/sound/se/se_metalgear", 		//se_metalgear 13
				"Prefabs/sound/se/se_skill_start", 		//se_skill_start 14
				"Prefabs/sound/se/se_skill_effect", 	//se_skill_effect 15
				"Prefabs/sound/se/se_login", 			//se_login 16
				"Prefabs/sound/se/se_cardset", 			//se_cardset 17
				"Prefabs/sound/se/se_skillset", 		//se_skillset 18
				"Prefabs/sound/se/se_lose", 			//se_lose 19
				
				"Prefabs/sound/se/se_rankup",		 	//se_rankup 20
				"Prefabs/sound/se/se_item_use", 		//se_item_use 21
				"Prefabs/sound/se/se_item_appear",		//se_item_appear 22
				"Prefabs/sound/se/se_kira", 			//se_kira 23
				"Prefabs/sound/se/se_safety", 			//se_safety 24
				"Prefabs/sound/se/se_chain", 			//se_chain 25
				"Prefabs/sound/se/se_goal", 			//se_goal 26
				"Prefabs/sound/se/se_card_cancel", 		//se_card_cancel 27
				"Prefabs/sound/se/se_story_title", 		//se_story_title 28
				"Prefabs/sound/se/se_codec_open",		//se_codec_open 29
				
				"Prefabs/sound/se/se_codec_close", 		//se_codec_close 30
				"Prefabs/sound/se/se_codec_page", 		//se_codec_page 31
				"Prefabs/sound/se/se_slide", 			//se_slide 32
				"Prefabs/sound/se/se_sonar", 			//se_sonar 33
				"Prefabs/sound/se/se_salute", 			//se_salute 34
				"Prefabs/sound/se/se_ng", 				//se_ng 35
				"Prefabs/sound/se/se_start", 			//se_start 36
				"Prefabs/sound/se/se_advance", 			//se_advance 37
				"Prefabs/sound/se/se_title", 			//se_title 38
				"Prefabs/sound/se/se_ray", 				//se_ray 39
				
				"Prefabs/sound/se/se_click", 			//se_click 40
				"Prefabs/sound/se/se_tile", 			//se_tile 41
				"Prefabs/sound/se/se_impact", 			//se_impact 42
				"Prefabs/sound/se/se_pass", 			//se_pass 43
				"Prefabs/sound/se/se_rel_wh", 			//se_rel_wh 44
				"Prefabs/sound/se/se_impact_st", 		//se_impact_st 45
				"Prefabs/sound/se/se_ratchet", 			//se_ratchet 46
				"Prefabs/sound/se/se_man_hit", 			//se_man_hit 47
				"Prefabs/sound/se/se_met_hit", 			//se_met_hit 48
				"Prefabs/sound/se/se_gauge", 			//se_gauge_up 49
				
				"Prefabs/sound/se/se_player_hit", 		//se_player_hit
				"Prefabs/sound/se/se_tab", 				//se_tab
				"Prefabs/sound/se/se_card_select", 		//se_card_select
				"Prefabs/sound/se/se_skilldown", 		//se_skilldown
				"Prefabs/sound/se/se_metal_card", 		//se_metal_card
				"Prefabs/sound/se/se_b_point_handgun", 	//se_b_point_handgun
				"Prefabs/sound/se/se_s_caution", 		//se_s_caution
				"Prefabs/sound/se/se_s_success", 		//se_s_success
		};
		
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public enum enmPrefabsBGM
	{
		/// <summary>
		/// bgm_none is -1, below bgm_ui at 0, so the real tracks run from 0 up to bgm_max minus
		/// one.
		/// </summary>
		bgm_none = -1,
		bgm_ui = 0,
		bgm_mission,
		bgm_zako,
		bgm_missionboss,
		bgm_PvP,
		
		bgm_raidboss_even,
		bgm_raidboss_furi,
		bgm_raidboss_yuri,
		
		bgm_PvP_battle,		/* Demo用 PvP_battle */
		bgm_story,
		
		bgm_ui2,
		bgm_mission_mgs3_out,
		bgm_mission_mgs3_in,
		bgm_mission_pw,
		bgm_mission_pw2,
		
		bgm_zako_mgs3_out,
		bgm_zako_mgs3_in,
		bgm_zako_pw,
		
		bgm_boss_ready,
		bgm_boss_pw,
		bgm_boss_pupa,
		bgm_PvP_ready,
		bgm_PvP_lose,
		bgm_PvP_win,
		bgm_boss_ocelot,
		
		bgm_max,
	}
	
	//ここに数値が入っているので変更しないこと
	public enum enmPrefabsSE
	{
		/// <summary>
		/// se_effect is -1 and has no entry in PrefabsSEPath. From se_enter at 0 onward, each value
		/// is a direct index into that array, so an entry here must move together with its path.
		/// </summary>
		se_effect = -1,
		se_enter,
		se_cancel,
		se_select,
		se_recover,
		se_codec,
		se_bikkuri,
		se_levelup,
		se_cardget,
		se_raid,
		se_raid_me,
		
		se_clear,
		se_gacha,
		se_synth, 
		se_metalgear, 
		se_skill_start,
		se_skill_effect,
		se_login,
		se_cardset,
		se_skillset,
		se_lose,
		
		se_rankup,
		se_item_use, 
		se_item_appear,
		se_kira, 
		se_safety, 
		se_chain, 
		se_goal, 
		se_card_cancel,
		se_story_title, 
		se_codec_open,
		
		se_codec_close, 
		se_codec_page, 
		se_slide, 
		se_sonar, 
		se_salute, 
		se_ng,
		se_start,
		se_advance, 
		se_title, 
		se_ray,
		
		se_click,
		se_tile,
		se_impact, 
		se_pass,
		se_rel_wh, 
		se_impact_st,
		se_ratchet,
		se_man_hit, 
		se_met_hit, 
		se_gauge_up, 
		
		se_player_hit,
		se_tab,
		se_card_select,
		se_skilldown,
		se_metal_card,
		se_b_point_handgun,
		se_s_caution,
		se_s_success,
		
		se_max,
	};
	
	/// <summary>
	/// Returns soundObj when it has an AudioSource, the option list exists and it is on the SE or
	/// BGM layer; otherwise it returns null. time matters only for a looping SE: a positive value
	/// destroys it after that many seconds, while zero or less leaves it alive. A non-looping SE is
	/// destroyed after its clip length, so a 1.5 s clip is gone after 1.5 s.
	/// </summary>
	public static GameObject setSound(GameObject soundObj, bool isLoop, float time)
	{
		if (soundObj == null) {
			return null;
		}
		
		// Sound Option
		SystemOptionList option = SystemGlobalData.instance.option;
		
		// soundのコンポーネントを取得
		AudioSource sound = soundObj.GetComponent<AudioSource>();
		
		GameObject ret = null;
		
		if (sound != null && option != null)
		{
			if (soundObj.layer == SystemSound._gSELayer) {		//game SE
				sound.volume = SystemGlobalData.getSeVolume();
				// prefabのサウンドを登録しなおす
				soundObj.name = "SE(" + sound.clip.name + ")";
				AudioSource obj = soundObj.GetComponent<AudioSource>();
				obj.clip = sound.clip;
				obj.volume = sound.volume;
				// 音源ループセットを付け加え そうじゃなければSEを再生。
				if (!obj.loop) {
					obj.loop = isLoop;
				}
				obj.Play();
				
				// Keeping the object across scene loads lets an SE started just before a scene
				// change play to its end. After that, the timed Destroy calls below decide its
				// lifetime.
				UnityEngine.Object.DontDestroyOnLoad( soundObj );
				
				//曲がループしていなければ再生が終了した時にサウンドオブジェクトは破棄
				if (obj.loop == true)
				{
					if (time > 0.0f) {
						Destroy( soundObj, time );
					}
				}
				else
				{
					Destroy( soundObj, sound.clip.length );
				}
				
				ret = soundObj;
				
			} else if (soundObj.layer == SystemSound._gBGMLayer) {	//game BGM
				
				sound.volume = SystemGlobalData.getBgmVolume();
				
				// prefabのサウンドを登録しなおす
				soundObj.name = "BGM(" + sound.clip.name + ")";
				
				AudioSource obj = soundObj.GetComponent<AudioSource>();
				// clipのループ情報を付け加え
				obj.loop = sound.loop;
				
				obj.clip = sound.clip;
				obj.volume = sound.volume;
				obj.Play();
				
				// フェード用callback 追加
				_crossFade = soundObj.AddComponent<SystemBGMCrossFade>();
				_crossFade.setAudio(obj);
				
				_BGM = soundObj;
				
				ret = soundObj;
			}
		}
		
		SystemDebugLog.buffer("SystemSound:setSound " + (ret != null ? ret.name : "null") + "\n" );
		
		return ret;
	}


// シーン切り替えで音楽を消さず連続させる
	public static void BGMContinue()
	{
		// Does nothing when no BGM has been set or the last one has been destroyed.
		if (_BGM) {
			UnityEngine.Object.DontDestroyOnLoad( _BGM );
		}
	}

	public static void setCrossFade()
	{
		// Starts the fade on the current BGM's component; does nothing when there is none.
		if (_crossFade) {
			_crossFade.setFadeStart();
		}
	}

	public static string getPlayBGMName()
	{
		// Stays empty when there is no live BGM object.
		string ret = string.Empty;
		if (_BGM) {
			AudioSource obj = _BGM.GetComponent<AudioSource>();
			ret = obj.clip.name;
		}
		return (ret);
	}

	public static bool checkBGM(GameObject soundObj)
	{
		AudioSource obj = soundObj.GetComponent<AudioSource>();
		// soundObj must carry an AudioSource with a clip. With no current BGM the compared name is
		// empty, so the result is true only if the clip name is empty too.
		if (obj.clip.name.CompareTo(getPlayBGMName()) == 0) {
			return (true);
		}
		return (false);
	}

	public static void changeBGMVolume(float volume)
	{
		SoundBGM.setMasterVolume(volume);
	}
	

#region プロパティ関連

	public static bool isEnable	// BGM・SE 有効フラグ
	{
		get
		{
			if (SystemGlobalData.IsOptionData() == false || SystemGlobalData.IsSound() == false)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}

	public static bool isPlaySE	// SE 有効フラグ
	{
		get
		{
			// Same test as isEnable, but also false when the SE volume is zero or below. A volume
			// of 0.0 therefore mutes SE without turning all sound off.
			if (SystemGlobalData.IsOptionData() == false || SystemGlobalData.IsSound() == false || SystemGlobalData.getSeVolume() <= 0.0f)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	
	public static bool isPlayBGM	// BGM 有効フラグ
	{
		get
		{
			// A BGM volume of zero or below makes this false even while isEnable is true.
			if (SystemGlobalData.IsOptionData() == false || SystemGlobalData.IsSound() == false || SystemGlobalData.getBgmVolume() <= 0.0f)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
#endregion
}
