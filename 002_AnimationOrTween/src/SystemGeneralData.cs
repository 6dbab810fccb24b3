/*
 * Saves and restores two general list numbers, both defaulting to -1, through the SystemGlobalBase
 * serialize hooks. onSerialize copies _data into a GeneralInfo struct and writes it inside a try
 * block that logs failures. onDeserialize reads one GeneralInfo back and copies its fields into
 * _data.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SystemGeneralData : SystemGlobalBase {
	// ■■ 初期化・取り扱い データ一式 ■■ //
	[System.Serializable]
	public class GeneralData  {
		// 汎用的に利用されうるデータ証を保存する
		public int _pvp_reward_popolist_no = -1;
		public int _skill_sell_popolist_no = -1;
	}
	public GeneralData _data = new GeneralData();
	// シリアライズ化を行うデータ構造 暗号化はしない
	[System.Serializable]
	public struct GeneralInfo {
		public int _pvp_reward_popolist_no;
		public int _skill_sell_popolist_no;
		public void initField() {
			_pvp_reward_popolist_no = -1;
			_skill_sell_popolist_no = -1;
		}
	}
	// ■■ 管理被管理 ■■ //
	override protected void onSerialize(Stream stream, BinaryFormatter formatter)  {
		// データ情報
		GeneralInfo gi = new GeneralInfo();
		gi._pvp_reward_popolist_no = _data._pvp_reward_popolist_no;
		gi._skill_sell_popolist_no = _data._skill_sell_popolist_no;
		try {
			serializeObject(stream, formatter, gi);
		} catch (System.Exception ex) {
			UnityEngine.Debug.LogError("seserilaize exeption");
			UnityEngine.Debug.LogError(ex);
		}
	}
	override protected void onDeserialize(Stream stream, BinaryFormatter formatter) {
		// データ情報
		try {
			// If the read or cast fails, the error is logged and _data keeps its previous values.
			GeneralInfo gi = (GeneralInfo) deserializeObject(stream, formatter, typeof( GeneralInfo ));
			_data._pvp_reward_popolist_no = gi._pvp_reward_popolist_no;
			_data._skill_sell_popolist_no = gi._skill_sell_popolist_no;
		} catch (System.Exception ex) {
			UnityEngine.Debug.LogError("deserilaize exeption");
			UnityEngine.Debug.LogError(ex);
		}
	}
}
