/*
 * Keeps the card-composite settings in _data and a list of check flags, and saves and restores
 * them through the SystemGlobalBase serialize hooks. onSerialize copies _data into a CompositeInfo
 * struct and writes it, then writes the flags as a CompositeCheckInfo array. onDeserialize reads
 * the two objects back in that same order, so the write and read sequences must stay matched. Each
 * step has its own try block, so a failure is logged and the following step still runs.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

[System.Serializable]
public class SystemCompositeData : SystemGlobalBase {
	// ■■ 初期化・取り扱い データ一式 ■■ //
	[System.Serializable]
	// 合成用の情報 任意(ユーザー管理)で切り替えて上げる必要がある
	public class CompositeData  {
		// 合成でチェックする情報
		public int _card_poplist_no = 0;
		public int _sell_poplist_no = 0;
		// カードを指定して合成
		public int _base_id = -1;
		public int _base_poplist_no = 11;
		public int _manual_poplist_no = 12;
	}
	/// <summary>
	/// Live settings copied to and from the stream by the hooks below. A new instance starts with
	/// _base_id -1 and list numbers 11 and 12.
	/// </summary>
	public CompositeData _data = new CompositeData();
	
	[System.Serializable]
	public struct CompositeInfo {
		public int _base_id;
		public int _card_poplist_no;
		public int _base_poplist_no;
		public int _manual_poplist_no;
		public int _sell_poplist_no;
		public void initField() {
			_base_id = -1;
			_card_poplist_no = 0;
			_card_poplist_no = 0;
			_base_poplist_no = 11;
			_manual_poplist_no = 12;
			_sell_poplist_no = 0;
		}
	}
	// bool[] チェックしているかどうか
	public List<bool> _checklist = new List<bool>();
	[System.Serializable]
	public struct CompositeCheckInfo {
		/// <summary>
		/// Can come back null from the stream; onDeserialize then leaves the check list empty.
		/// </summary>
		public bool[] _check;
	}
	// ■■ 管理被管理 ■■ //
	override protected void onSerialize(Stream stream, BinaryFormatter formatter)  {
		// 合成情報
		CompositeInfo ci = new CompositeInfo();
		ci._base_id = _data._base_id;
		ci._card_poplist_no = _data._card_poplist_no;
		ci._base_poplist_no = _data._base_poplist_no;
		ci._manual_poplist_no = _data._manual_poplist_no;
		ci._sell_poplist_no = _data._sell_poplist_no;
		try {
			serializeObject(stream, formatter, ci);
		} catch (System.Exception ex) {
			UnityEngine.Debug.LogError("seserilaize exeption");
			UnityEngine.Debug.LogError(ex);
		}
		// チェック情報
		CompositeCheckInfo cci = new CompositeCheckInfo();
		// ToArray takes a snapshot, so later changes to _checklist do not alter what was written.
		cci._check = _checklist.ToArray();
		try {
			serializeObject(stream, formatter, cci);
		} catch (System.Exception ex) {
			UnityEngine.Debug.LogError("seserilaize exeption");
			UnityEngine.Debug.LogError(ex);
		}
	}
	override protected void onDeserialize(Stream stream, BinaryFormatter formatter) {
		// 合成情報
		try {
			CompositeInfo ci = (CompositeInfo) deserializeObject(stream, formatter, typeof( CompositeInfo ));
			_data._base_id = ci._base_id;
			_data._card_poplist_no = ci._card_poplist_no;
			_data._base_poplist_no = ci._base_poplist_no;
			_data._manual_poplist_no = ci._manual_poplist_no;
			_data._sell_poplist_no = ci._sell_poplist_no;
		} catch (System.Exception ex) {
			UnityEngine.Debug.LogError("deserilaize exeption");
			UnityEngine.Debug.LogError(ex);
		}
		// チェックリスト
		try {
			// Cleared before reading, so a failed or null read leaves an empty list rather than
			// the flags from before.
			_checklist.Clear();
			CompositeCheckInfo cci = (CompositeCheckInfo) deserializeObject(stream, formatter, typeof( CompositeCheckInfo ));
			if (cci._check == null) {
				UnityEngine.Debug.LogError("deserialize error");
				return;
			}
			foreach (bool b in cci._check) {
				_checklist.Add(b);
			}
		} catch (System.Exception ex) {
			UnityEngine.Debug.LogError("deserilaize exeption");
			UnityEngine.Debug.LogError(ex);
		}
	}

}
