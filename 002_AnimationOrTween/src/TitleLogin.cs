/*
 * Starts the title-screen login on top of TitleLoginBase and adds an optional callback for when a
 * login is already in effect. login() checks the cached grade. If the grade is known, it switches
 * the update callback to callbackJump and fires _onAlready. Otherwise it starts a direct login,
 * taking the grade from the saved setting when in sandbox mode.
 */
using System;

/// <summary>
/// Login.
/// </summary>
[UnityEngine.AddComponentMenu( "PJK/UI(System)/ログイン" )]
public class TitleLogin : TitleLoginBase
{
	protected event Action _onAlready;	/*!<	既にログイン済みの場合に呼ぶアクション	*/

	/// <summary>
	/// ログインを開始する.
	/// </summary>
	/// <param name="link">タイトル制御クラス.</param>
	public static void create( JSONlink link )
	{
		TitleLoginBase.create<TitleLogin>( link );
	}
	
	/// <summary>
	/// ログインを開始する.
	/// </summary>
	/// <param name="link">タイトル制御クラス.</param>
	/// <param name="onSuccessAction">ログインに成功したら呼ぶアクション.</param>
	/// <param name="onFailureAction">ログインに失敗したら呼ぶアクション.</param>
	/// <param name="onAlreadyLogedinAction">ログイン済みなら呼ぶアクション.</param>
	public static void create( JSONlink link, Action onSuccessAction, Action onFailureAction, Action onAlreadyLogedinAction )
	{
		TitleLogin login = TitleLoginBase.create<TitleLogin>( link, onSuccessAction, onFailureAction );
		// Only this overload sets _onAlready. The one-argument create leaves it null, and login()
		// then skips the call.
		login._onAlready = onAlreadyLogedinAction;
	}


	/// <summary>
	/// Logins this instance.
	/// </summary>
	protected override void login()
	{
		base.login();

		// すでにログインしている状態の場合
		if( SystemJalsatoSDKLoginCheck._gGrade != Jalsato.User.UserGrade.UNKNOWN )
		{
			// 処理なしに遷移させるコールバックを呼ぶようにする
            _updateCallback = this.callbackJump;
			// すでにログインしていた場合に呼ばれるコールバックを実行
			if( this._onAlready != null )
			{
				this._onAlready();
			}
		}
		else
		{
			if(Jalsato.Authorizer.IsSandbox())
			{
				// A saved grade of 2 requests the common grade. A grade of 1, and every other
				// value including the 0 written by TitleLogout, uses sandbox.
				switch(SystemGlobalData.instance.system._data._logingrade)
				{
				case 1:
					Jalsato.Authorizer.DirectLogin(onSuccess, onFailure, Jalsato.User.UserGrade.SANDBOX);
					break;
				case 2:
					Jalsato.Authorizer.DirectLogin(onSuccess, onFailure, Jalsato.User.UserGrade.COMMON);
					break;
				default:
					Jalsato.Authorizer.DirectLogin(onSuccess, onFailure, Jalsato.User.UserGrade.SANDBOX);
					break;
				}
			}
			else
			{
				Jalsato.Authorizer.DirectLogin(onSuccess, onFailure, Jalsato.User.UserGrade.COMMON);
			}
		}
	}
}
