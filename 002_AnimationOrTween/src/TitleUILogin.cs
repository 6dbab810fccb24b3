using System;

/// <summary>
/// ログインボタン.
/// </summary>
[UnityEngine.AddComponentMenu( "PJK/UI(System)/ログインボタン" )]
public class TitleUILogin : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// タイトル制御クラス.
	/// </summary>
	[NonSerialized]
	public JSONlink _link;
	
	/// <summary>
	/// On Trigger Log Innボタンを押したとき.
	/// </summary>
	void onTriggerLogin()
	{
		TitleLogin.create(this._link);
	}
	
	/// <summary>
	/// On Trigger Log Inボタンを押したとき.
	/// </summary>
	void onTriggerLoginDirect()
	{
		TitleLoginDirect.create(this._link);
	}
	
	/// <summary>
	/// Ons the trigger login check.
	/// </summary>
	void onTriggerLoginCheck()
	{
		TitleLoginCheckWindow.create( this._link, TitleLoginCheckWindow.Type.LoginCheck );
	}
	
	/// <summary>
	/// On Trigger Log Outボタンを押したとき.
	/// </summary>
	void onTriggerLogout()
	{
		TitleLoginCheckWindow.create( this._link, TitleLoginCheckWindow.Type.LogOutCheck );
	}





	/// <summary>
	/// リンクのトリガーが入ったので処理するメソッド.
	/// </summary>
	private void OnLinkTrigger()
	{
		// When jumps are blocked, the trigger is dropped, not queued.
		if( SceneCommonRequest._isEnableJump )
		{
			// Input is locked and the screen is captured before the link runs so that the capture
			// can be drawn during the transition.
			SceneCommonRequest.lockEnableInput();
			GeneralCreateCapture.create();		//キャプチャ開始
			GeneralDrawCapture.create( true );	//キャプチャ表示
			this._link.doLink();
		}
	}
}
