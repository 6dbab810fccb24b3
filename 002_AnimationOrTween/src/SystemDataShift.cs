/*
 * Static registry of named shift entries that steps each entry through its lists and plays the
 * result. addShiftInfo installs the entry array, records every name for firstShift, and
 * precomputes which names hold mission cuts and which hold boss cuts for doShiftMission and
 * doShiftBattle. The move methods find the first entry whose name matches, move or set its
 * position, and remember it in _currentShift. The do methods then call executeCurrentShiftData,
 * which plays the cuts of that entry's current list and sends onPostLoadScene; clear drops all of
 * this state.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SystemDataShift {
	// シフト情報
	private static JSONshift_info[] _info = null;
	// 現在のシフト情報
	private static JSONshift_info _currentShift = null;
	// 自動シフト情報
	private static string[] _autoShiftMission = null;
	private static string[] _autoShiftBattle = null;
	private static List<string> _shiftList;
	static bool _enableFirstShift = false;
	
	/// シフト データを次に進める
	[System.Obsolete("please use doShiftNext")]
	public static void doShift(string name) {
		doShiftNext(name);
	}
	public static void doShiftNext(string name) {
		if (moveShiftNext(name) == true) {
			executeCurrentShiftData();
		}
	}
	public static void doShiftPrev(string name) {
		if (moveShiftPrev(name) == true) {
			executeCurrentShiftData();
		}
	}
	public static void doShiftOffset(string name, int offset) {
		if (moveShiftOffset(name, offset) == true) {
			executeCurrentShiftData();
		}
	}
	public static bool moveShiftNext(string name) {
		return moveShiftOffset(name, 1);
	}
	public static bool moveShiftPrev(string name) {
		return moveShiftOffset(name, -1);
	}
	/// <summary>
	/// name must be non-null, since CompareTo is called on it. _currentShift is reset before the
	/// search, so an unknown name leaves no current shift and later executeCurrentShiftData and
	/// applyShift calls do nothing. Only the first matching entry moves.
	/// </summary>
	public static bool moveShiftOffset(string name, int offset) {
		if (_info == null) {
			return false;
		}
		_currentShift = null;
		foreach (JSONshift_info si in _info) {
			if (name.CompareTo(si.name) == 0) {
				si.move(offset);
				_currentShift = si;
				return true;
			}
		}
		return false;
	}
	public static void doShiftOffsetOfTop(string name, int offsetOfTop) {
		if (moveShiftOffsetOfTop(name, offsetOfTop) == true) {
			executeCurrentShiftData();
		}
	}
	/// <summary>
	/// Same search as moveShiftOffset, but passes an absolute position from the top to set instead
	/// of a relative step to move.
	/// </summary>
	public static bool moveShiftOffsetOfTop(string name, int offsetOfTop) {
		if (_info == null) {
			return false;
		}
		_currentShift = null;
		foreach (JSONshift_info si in _info) {
			if (name.CompareTo(si.name) == 0) {
				si.set(offsetOfTop);
				_currentShift = si;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// For each object list in the current list, mission cuts play before boss cuts, and
	/// onPostLoadScene is sent afterwards even when the list has neither.
	/// </summary>
	public static void executeCurrentShiftData() {
		// カット呼び出し
		if (_currentShift != null) {
			JSONshift_list shiftlist = _currentShift._currentShift;
			if (shiftlist != null) {
				// リスト内のカートイベント切り替え
				foreach (JSONobjct_list obj_list in shiftlist.object_list) {
					// カットがあれば再生
					if (obj_list.mission_event != null) {
						foreach (JSONmission_event me in obj_list.mission_event) {
							SceneMissionManager.playCut(me);
						}
					}
					 // ボスバトルカット
					if (obj_list.boss_event != null) {
						foreach (JSONboss_event be in obj_list.boss_event) {
							SceneBattleManager.playCut(be);
						}
					}
					// onPostLoad送信
					obj_list.onPostLoadScene();
				}
			}
		}
	}
	/// 自動シフト
	public static void doShiftMission() {
		if (_autoShiftMission != null) {
			foreach (string str in _autoShiftMission) {
				doShiftNext(str);
			}
		}
	}
	public static void doShiftBattle() {
		if (_autoShiftBattle != null) {
			foreach (string str in _autoShiftBattle) {
				doShiftNext(str);
			}
		}
	}
	/// 内部データ作成関連
	// シフト情報の登録
	public static void addShiftInfo(JSONshift_info[] shiftInfo) {
		// Arms firstShift, so it runs once after each registration. A null array still arms it and
		// produces empty name and auto-shift lists.
		_autoShiftMission = null;
		_enableFirstShift = true;
		_info = shiftInfo;
		// シフトリスト
		List<string> missionShiftList = new List<string>();
		List<string> battleShiftList = new List<string>();
		_shiftList = new List<string>();
		#region GENERATE_AUTO_SHIFT_DATA
		// 事前に自動シフト情報を作る
		if (_info != null) {
			// 各シフト情報ごとに
			foreach (JSONshift_info si in _info) {
				// シフトリストに登録(自動シフト以外も初回現象再生のため必要)
				_shiftList.Add(si.name);
				// Reset for each entry, so the checks below add an entry's name at most once per
				// list. An entry whose three object lists all carry mission events is listed once
				// in missionShiftList.
				JSONshift_info check_mission = null;
				JSONshift_info check_battle = null;
				// ■■ シフト情報を作り直し
				if (si.shift_list != null) {
					foreach (JSONshift_list k in si.shift_list) {
						if (k != null && k.object_list != null) {
							foreach (JSONobjct_list o in k.object_list) {
								// すでに登録されていないカットが存在したら
								if (o.mission_event != null) {
									// 重複登録されてないか確認
									if (check_mission != si) {
										missionShiftList.Add(si.name);
									}
									check_mission = si;
								}
								// バトルカットの登録
								if (o.boss_event != null) {
									if (check_battle != si) {
										battleShiftList.Add(si.name);
									}
									check_battle = si;
								}
							}
						}
					} // foreach
				}
			} // foreach
		} // if
		_autoShiftMission = missionShiftList.ToArray();
		_autoShiftBattle = battleShiftList.ToArray();
		#endregion
	}
	/// <summary>
	/// One-shot: the flag is cleared before the loop, so only the first call after addShiftInfo
	/// shifts anything, and only entries with _enableForceShift set advance.
	/// </summary>
	public static void firstShift() {
		if (_enableFirstShift == false) {
			return;
		}
		_enableFirstShift = false;
		foreach (string str in _shiftList) {
			JSONshift_info si = searchShift(str);
			// 強制シフトフラグが立っていた場合はシフト
			if (si != null && si._enableForceShift == true) {
				doShiftNext(str);
			}
			else {
			}
		}
	}
	public static JSONshift_info searchShift(string name) {
		if (_info == null) {
			return null;
		}
		foreach (JSONshift_info si in _info) {
			if (name.CompareTo(si.name) == 0) {
				return si;
			}
		}
		return null;
	}
	/// データ情報関連
	/// リストの数を取得
	public static int getShiftInfoLength(string name) {
		if (_info == null) {
			return 0;
		}
		foreach (JSONshift_info si in _info) {
			if (name.CompareTo(si.name) == 0) {
				if (si.shift_list == null) {
					continue;
				}
				return si.shift_list.Length;
			}
		}
		return 0;
	}


	/// 現在のシフト情報の接続を再開する
	public static void applyShift() {
		// Notifies the entry itself rather than its current list, and replays no cuts.
		if (_currentShift != null) {
			// 情報 シーン側通知を送る
			_currentShift.onPostLoadScene();
		}
	}
	public static void clear() {
		_info = null;
		_currentShift = null;
		_autoShiftMission = null;
		_autoShiftBattle = null;
		// _shiftList becomes null, so firstShift is disarmed until the next addShiftInfo.
		_shiftList = null;
		_enableFirstShift = false;
	}
}
