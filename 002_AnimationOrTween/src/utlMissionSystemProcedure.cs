/*
 * Plays a mission as a sequence of named cuts. init creates the camera, light and effect, sets up
 * the dynamic players and static models, then asks each one to remove its game object. setCut
 * searches every DirectionData for the named cut and sets _endTime. The cut is applied through
 * changeCut, either at once or when a black wipe calls it back. Update pauses while _enableUpdate
 * is false. Otherwise it adds deltaTime to _directionTime while a cut or an auto shift is active.
 * Once _endTime has passed, it clears the cut and fires doShiftMission once.
 */
using UnityEngine;
using System;

public class utlMissionSystemProcedure : utlBattleSystemProcedureBase
{
	public enum DIRECTION
	{
		PROGRESS,
		CAUTION,
		EVASION,
		ALERT,
		/// <summary>
		/// Length comes after the real entries, so its value equals the count of the four
		/// directions before it.
		/// </summary>
		Length,
	};
	
	public DirectionData[] _directions;
	public string _preCut;
	
	/// <summary>
	/// The time of the most recently found cut. It is reused as _endTime when an auto shift with no
	/// timer is asked for a name that matches no cut.
	/// </summary>
	private float _lastEndTime = 0.0f;
	/// <summary>
	/// setCut stores the cut name here, and changeCut reads it later, possibly only after a wipe
	/// finishes.
	/// </summary>
	private string _nextCut;
	/// <summary>
	/// setCut clears this for a non-empty name. It stays false until changeCut runs or the name
	/// turns out to match no cut.
	/// </summary>
	private bool _enableUpdate = true;

	public override void init()
	{
		// カメラの生成.
		initCamera();
		// ライトの生成.
		initLight();
		// エフェクトの生成.
		initEffect();

		if(_dynamicObjects != null)
		{
			// There is one slot per dynamic object. A slot stays null when its object is null or
			// has no battle player, so every later loop checks each entry.
			_players = new utlBattleSystemBattlePlayer[_dynamicObjects.Length];
			for(int i = 0; i <_dynamicObjects.Length; ++i)
			{
				// 参照.
				GameObject go = _dynamicObjects[i];
				if(go == null)
				{
					continue;
				}
				utlBattleSystemBattlePlayer battlePlayer = go.GetComponent<utlBattleSystemBattlePlayer>();
				// プレイヤー情報のセット
				_players[i] = battlePlayer;

				if(battlePlayer != null)
				{
					// セットアップ.
					battlePlayer.init();
				}
			}
		}

		if(_staticObjects != null)
		{
			for(int i = 0;i < _staticObjects.Length;++i)
			{
				if(_staticObjects[i] != null)
				{
					utlBattleSystemProcedureBase.setupStaticModel(_staticObjects[i]);
				}
			}
		}

		// プレイヤーの生成とアニメーションのセットははキャラ選択時に行う予定のため、
		// 暫定処理としてあらかじめobject化しておいたプレイヤーリソースは一旦削除しておく.
		if(_players != null)
		{
			// The game objects are removed, but _players and _staticObjects keep their entries,
			// and changeCut later works through those same arrays.
			foreach(var pl in _players)
			{
				if(pl != null)
				{
					pl.removeGameObject();
				}
			}
		}
		if(_staticObjects != null)
		{
			foreach(var so in _staticObjects)
			{
				if(so != null)
				{
					so.removeGameObject();
				}
			}
		}

		// directionをunityの時間軸に添って再生するものとする.
		// _directionTimeのstart時間0は実質、 起動してからの時間で管理する.
		_directionTime = 0;
	}

	private void initCamera()
	{
		// カメラ生成.
		_camera = createCamera();
		
		if(_camera != null)
		{
			// カメラのエフェクト初期化.
			_cameraFog = _camera.GetComponent<CameraFog>();
			_cameraFilter = _camera.GetComponent<ColorFilter>();

			// カメラの背景消しを追加
			GeneralDelayEnableCamera delayCameraOff = _camera.GetComponent<GeneralDelayEnableCamera>();
			// The fade-in is handed to the camera's GeneralDelayEnableCamera as its action, so it
			// runs when that component invokes it, not during init.
			delayCameraOff.action = startUpCamera;
		}
	}

	private void startUpCamera()
	{
		// The fade is created only when start data exists.
		if(_startData != null)
		{
			// フェードイン処理生成.
			GeneralFadeGenerater.createFade(50f, _startData._fadeColor, _startData._fadeSpeed, CameraFadeInOut.FadeMode.FadeIn, null);
		}
	}

	private void initLight()
	{
		// ライト生成.
		_light = createLight();
	}
	private void initEffect()
	{
		// Effect生成.
		_effect = createEffect();
	}

	private void Update()
	{
		if(_enableUpdate == false)
		{
			return;
		}

		// The master frame advances on every enabled frame, even when no cut is playing.
		utlBattleSystemAnimationTimeReference.updateMasterFrame();

		// カットが指定されておらず自動遷移もない場合、処理しない.
		if(_currentCut == null && !_autoShift)
		{
			return;
		}

		// For example, with _endTime 3.0 at about 0.0167 s per frame, the end is reached after
		// roughly 180 frames.
		_directionTime += Time.deltaTime;
		
		if(_directionTime > _endTime)
		{
			// Clearing the cut and resetting _autoShift makes the check above return on the
			// following frames, so doShiftMission fires only once per setCut.
			_currentCut = null;
			if(_autoShift)
			{
				_autoShift = false;
				SystemDataShift.doShiftMission();
			}
		}
	}

	private void changeCut()
	{
		// This resumes Update, which setCut paused.
		_enableUpdate = true;
		// カットを変更(現在はplayerの変更のみ)
		foreach(var player in _players)
		{
			if(player!=null)
				player.changeCut(_nextCut, _players);
		}

		// objectのデータセット.
		if(_staticObjects != null)
		{
			foreach(var so in _staticObjects)
			{
				if(so != null)
				{
					utlBattleSystemProcedureBase.setStaticModelParam(_nextCut, so);
				}
			}
		}

		// 前回のアニメーション終了とClipの削除.
		if(_lastCameraClip != null)
		{
			_camera.animation.Stop();
			_camera.animation.clip = null;
			_camera.animation.RemoveClip(_lastCameraClip);
			_lastCameraClip = null;
		}
		
		// The camera, light and effect read _currentCut, which setCut chose before this runs,
		// while the players and static models were given the name _nextCut.
		setCameraParam(_currentCut, ref _lastCameraClip, _camera, ref _cameraFog, ref _cameraFilter);
		
		setLightParam(_currentCut, ref _light);
		
		// The effect's old clip is stopped and removed only when the effect, its animation and its
		// clip all exist.
		if(_effect!=null && _effect.animation != null && _effect.animation.clip != null)
		{
			_effect.animation.Stop();
			_effect.animation.RemoveClip(_effect.animation.clip);
			_effect.animation.clip = null;
		}
		setEffectParam(_currentCut, _effect);
	}

	// シーンの状態をカットに変更.
	public void setCut(string cutName)
	{
		// The short form uses no auto shift and no timer, and changes the cut through a wipe.
		setCut(cutName, false, -1.0f, true);
	}

	public void setCut(string cutName, bool autoShift, float autoShiftTime, bool wipeShift)
	{
		// message削除.
		utlBattleSystemEffectRuntime.destroyInstance();

		// Hack冒頭effectが突然消えるのを抑制する目的で追加(現在どういう流れで冒頭だけ元effectとindexが認識されないかわからないので)
		bool changeNow = false;
		
		// True once a cut with the given name is found. It stays false for a null or empty name.
		bool chk = false;

		// _autoShift is stored even when the name is empty, so an empty name with autoShift can
		// still end in a shift.
		_autoShift = autoShift;

		// cutの名前が空欄で指定された場合はretry以外想定しないため処理を行わない.
		if(cutName != null && cutName.Length > 0)
		{
			// cutの文字列と一致したものを現在のカットとして登録し、トータル時間を変更する.
			_nextCut = cutName;
			// Update stays paused until changeCut runs: at once for a non-wipe change, or from the
			// wipe callback otherwise.
			_enableUpdate = false;
			
			// 画面発光などで即時切替の場合.
			if(wipeShift)
			{
				// 切り替えウィプを生成（黒色で生成する暫定実装）
				PostEffectWipe.createWipe(Color.black, null, 20f, changeCut); 
			}
			else
			{
				changeNow = true;
			}
			
			utlBattleSystemAnimationTimeReference.clearMasterFrame();

			// shiftした際の開始時間.
			_directionTime = 0;

			// 指定したカットが存在した場合、切り替え.
			foreach(DirectionData dir in _directions)
			{
				foreach(CutData cut in dir._cut)
				{
					if(cut == null || cut._name == null)
					{
						continue;
					}
					// The first match across all directions wins. The break and the chk test leave
					// both loops.
					if(cutName.CompareTo(cut._name) == 0)
					{
						_currentCut = cut;
						chk = true;
						// 最後のカットの時間を保持.
						_lastEndTime = _currentCut._time;
						break;
					}
				}
				if(chk)
				{
					break;
				}
			}
		}
		// 見つからなかった場合無視して終了.
		if(chk == false)
		{
			// When no cut is found, Update resumes and _currentCut keeps its previous value.
			_enableUpdate = true;
			
			// 終了フレームの指定があった場合、終了フレームを指定.
			if(autoShift)
			{
				// 終了タイマーの指定があった場合.
				if(autoShiftTime > 0.0f)
				{
					// After a non-empty name _directionTime is 0, so a timer of 2.5 gives _endTime
					// 2.5. With an empty name the time is not reset, and the timer counts from the
					// current value.
					_endTime = _directionTime + autoShiftTime;
				}
				// 終了タイマーの指定がなければ、終了時間は現状と同じとして設定.
				else
				{
					// With no timer, the shift is requested right here instead of waiting for
					// Update.
					_endTime = _lastEndTime;
					// 遷移指示.
					SystemDataShift.doShiftMission();
				}
			}
		}
		else
		{
			// 終了フレームの指定があった場合、終了フレームを指定.
			if(autoShift && autoShiftTime > 0.0f)
			{
				// A positive timer replaces the cut's own length. For example, 4.0 ends the cut
				// after 4 s even if cut._time is 10.
				_endTime = autoShiftTime;
			}
			// 指定がなかったら切り替える.
			else
			{
				_endTime = _currentCut._time;
			}
			// 即時切り替えフラグが立っていたら切り替え処理.
			if(changeNow)
			{
				// Without a wipe, the cut is applied right away.
				changeCut();
			}
		}
	}


	private void Start()
	{
		if(_preCut != null && _preCut.Length > 0)
		{
			// utlMissionSystemStoryTemplate sets _preCut on a fresh instance before Start runs, so
			// this plays the first story entry.
			setCut(_preCut);
		}
	}
}
