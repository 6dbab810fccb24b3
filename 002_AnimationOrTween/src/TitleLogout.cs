using System;
using System.Collections.Generic;

/// <summary>
/// ログアウト.
/// </summary>
[UnityEngine.AddComponentMenu( "PJK/UI(System)/ログアウト" )]
public class TitleLogout : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// タイトル制御クラス.
	/// </summary>
	[NonSerialized]
	public JSONlink _link;

	/// <summary>
	/// ログアウトを開始する.
	/// </summary>
	/// <param name="link">タイトル制御クラス.</param>
	public static void create( JSONlink link )
	{
		// A new object per call; it is destroyed once the logout has answered.
		UnityEngine.GameObject logout = new UnityEngine.GameObject( "__logout" );
		TitleLogout component = logout.AddComponent<TitleLogout>();
		
		component._link = link;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// ログインしていない状態にしておく
		SystemGlobalData.instance.system._data._logingrade = 0;
		// The grade is cleared and saved before logout, so an interrupted logout leaves the player
		// counted as logged out.
		SystemGlobalData.save();
		
		// Input stays locked until one of the callbacks below unlocks it.
		SceneCommonRequest.lockEnableInput();
		CompositeManager.SelectCheckList =new List<pjkDeckDataCard>();
		
		Jalsato.Authorizer.DirectLogout( this.onSuccess, this.onFailure );
	}
	
	/// <summary>
	/// Ons the success.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	private void onSuccess(bool success)
	{
		SystemJalsatoSDKLoginCheck.update();
		
		// Saves the grade that is read again after the logout, then moves straight on to a fresh
		// login.
		SystemGlobalData.instance.system._data._logingrade = SystemJalsatoSDKLoginCheck._gSaveGrade;
		SystemGlobalData.save();

		// 見た目を書き換える
		SceneTitle._instance.setup();

		// ログインを開始する
		TitleLogin.create(this._link);
		
		//ユーザー触っていいよフラグオン
		SceneCommonRequest.unlockEnableInput();

		UnityEngine.Object.DestroyImmediate( this.gameObject );
	}
	
	/// <summary>
	/// Ons the failure.
	/// </summary>
	/// <param name="msg">Message.</param>
	private void onFailure(string msg)
	{
		//ユーザー触っていいよフラグオン
		SceneCommonRequest.unlockEnableInput();
		SystemJalsatoSDKLoginCheck.update();

		// 見た目を戻す
		SceneTitle._instance.setup();
		
		// A failed logout is recorded only as an UNKNOWN error code.
		SystemError._gErrorCode = SystemError.CODE.UNKNOWN;

		UnityEngine.Object.DestroyImmediate( this.gameObject );
	}
}
