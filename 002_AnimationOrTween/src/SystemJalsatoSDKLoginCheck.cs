/*
 * Caches the current user's grade from the SDK, filled by the static constructor on first use, and
 * maps it to an integer for saving. Call update again to pick up later login changes.
 */
using UnityEngine;
using Jalsato;

public class SystemJalsatoSDKLoginCheck
{
	//ユーザー情報
	private static User.UserGrade __gGrade;
	//フィールド初期化
	static SystemJalsatoSDKLoginCheck()
	{
		update ();
	}
	/*
	 * ユーザーグレード
	 */
	public static Jalsato.User.UserGrade _gGrade
	{
		get
		{
			return __gGrade;
		}
	}
	public static void update()
	{
		if(Jalsato.Authorizer.IsAuthorized())
		{
			Jalsato.User user = Jalsato.Platform.GetLocalUser();
			__gGrade = user.userGrade;
		}
		else
		{
			__gGrade = Jalsato.User.UserGrade.None;
		}
	}
	//ユーザーグレード(data保存用)
	public static int _gSaveGrade
	{
		get
		{
			// None and any unlisted grade give 0, Unverified gives 1, and Verified and Attested
			// both give 2.
			switch(__gGrade)
			{
			case Jalsato.User.UserGrade.None:
				return 0;
			case Jalsato.User.UserGrade.Unverified:
				return 1;
			case Jalsato.User.UserGrade.Verified:
			case Jalsato.User.UserGrade.Attested:
				return 2;
			}
			return 0;
		}
	}
}
