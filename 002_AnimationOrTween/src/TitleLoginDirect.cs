using System;

/// <summary>
/// ログイン.
/// </summary>
[UnityEngine.AddComponentMenu( "PJK/UI(System)/ログインDirect" )]
public class TitleLoginDirect : TitleLoginBase
{
	/// <summary>
	/// ログインを開始する.
	/// </summary>
	/// <param name="link">タイトル制御クラス.</param>
	public static void create( JSONlink link )
	{
		TitleLoginBase.create<TitleLoginDirect>( link );
	}
	
	/// <summary>
	/// ログインを開始する.
	/// </summary>
	/// <param name="link">タイトル制御クラス.</param>
	/// <param name="onSuccessAction">ログインに成功したら呼ぶアクション.</param>
	/// <param name="onFailureAction">ログインに失敗したら呼ぶアクション.</param>
	public static void create( JSONlink link, Action onSuccessAction, Action onFailureAction )
	{
		TitleLoginBase.create<TitleLoginDirect>( link, onSuccessAction, onFailureAction );
	}
	
	/// <summary>
	/// Logins this instance.
	/// </summary>
	protected override void login()
	{
		base.login();
		
		// Base setup runs first; this always asks for the SANDBOX grade, whatever grade is stored.
		Jalsato.Authorizer.DirectLogin( onSuccess, onFailure, Jalsato.User.UserGrade.SANDBOX );
    }

}
