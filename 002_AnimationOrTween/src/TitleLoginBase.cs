using System;

/// <summary>
/// ログインの基底 (TitleLogin / TitleLoginDirect).
/// create がオブジェクトを作り、Start で login を呼ぶ. ログインできたら等級を保存してタイトルのリンクに進む.
/// </summary>
public class TitleLoginBase : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// タイトル制御クラス.
	/// </summary>
	[NonSerialized]
	public JSONlink _link;

	/// <summary>
	/// 次の Update で一度だけ呼ぶ処理.
	/// </summary>
	protected Action _updateCallback;

	private Action _onSuccessAction;	/*!<	ログインに成功したら呼ぶアクション	*/
	private Action _onFailureAction;	/*!<	ログインに失敗したら呼ぶアクション	*/

	/// <summary>
	/// ログインを開始する.
	/// </summary>
	/// <param name="link">タイトル制御クラス.</param>
	public static T create<T>( JSONlink link ) where T : TitleLoginBase
	{
		return create<T>( link, null, null );
	}

	/// <summary>
	/// ログインを開始する. login は次のフレームの Start で走るので、戻り値に設定を足してよい.
	/// </summary>
	/// <param name="link">タイトル制御クラス.</param>
	/// <param name="onSuccessAction">ログインに成功したら呼ぶアクション.</param>
	/// <param name="onFailureAction">ログインに失敗したら呼ぶアクション.</param>
	public static T create<T>( JSONlink link, Action onSuccessAction, Action onFailureAction ) where T : TitleLoginBase
	{
		UnityEngine.GameObject login = new UnityEngine.GameObject( "__login" );
		T component = login.AddComponent<T>();

		component._link = link;
		component._onSuccessAction = onSuccessAction;
		component._onFailureAction = onFailureAction;
		return component;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		this.login();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if( _updateCallback != null )
		{
			Action callback = _updateCallback;
			_updateCallback = null;
			callback();
		}
	}

	/// <summary>
	/// Logins this instance. ログインが終わるまで入力を止める.
	/// </summary>
	protected virtual void login()
	{
		SceneCommonRequest.lockEnableInput();
	}

	/// <summary>
	/// タイトルのリンクに進む (キャプチャを表示したまま).
	/// </summary>
	protected void callbackJump()
	{
		GeneralCreateCapture.create();		//キャプチャ開始
		GeneralDrawCapture.create( true );	//キャプチャ表示
		this._link.doLink();

		UnityEngine.Object.Destroy( this.gameObject );
	}

	/// <summary>
	/// ログインに成功した.
	/// </summary>
	/// <param name="user">ログインしたユーザー.</param>
	protected void onSuccess( Jalsato.User user )
	{
		SystemJalsatoSDKLoginCheck.update();

		//ユーザーIDとログイン状態を保存
		SceneCommonRequest._gUserID = long.Parse( user.id );
		SystemGlobalData.instance.system._data._logingrade = SystemJalsatoSDKLoginCheck._gSaveGrade;
		SystemGlobalData.save();

		// 見た目を書き換える
		SceneTitle._instance.setup();

		if( this._onSuccessAction != null )
		{
			this._onSuccessAction();
		}

		// 次の Update でリンクに進む
		_updateCallback = this.callbackJump;
	}

	/// <summary>
	/// ログインに失敗した. タイトルのまま.
	/// </summary>
	/// <param name="msg">Message.</param>
	protected void onFailure( string msg )
	{
		//ユーザー触っていいよフラグオン
		SceneCommonRequest.unlockEnableInput();

		if( this._onFailureAction != null )
		{
			this._onFailureAction();
		}

		UnityEngine.Object.Destroy( this.gameObject );
	}
}
