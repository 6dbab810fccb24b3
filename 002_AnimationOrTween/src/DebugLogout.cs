/*
 * On a trigger, while input is enabled, clears the saved login grade and the card check list, then
 * asks Authorizer to log out. A successful logout that returns a user unlocks input and refreshes
 * the title. It then resets the user ID from that user, saves the updated grade, recreates the
 * capture objects and follows the link. A null user or a failure takes the shared failure path,
 * which restores input and the grade without following the link.
 */
using UnityEngine;
using Jalsato;

public class DebugLogOut : MonoBehaviour {
	
	public JSONlink _link;

	void OnLinkTrigger()
	{
		if(SceneCommonRequest._enableInput)
		{
			//ログイン状態保存用
			SystemGlobalData.instance.system._data._logingrade = 0;
			SystemGlobalData.save();

			//チェックリストクリア
			CompositeManager.SelectCheckList = new System.Collections.Generic.List<pjkDeckDataCard>();

			//グリーでログアウト処理
			Authorizer.Logout(
				onLogout,
				(string e) => onFailure(e)
			);
		}
	}

	//グリーでのログアウトが成功した時の処理
	void onLogout(User user) {
		
		// A success reported without a user is treated as a failure, so the link is not followed.
		if( user == null )
		{
			onFailure(null);
			return;
		}

		//処理成功時
		SceneCommonRequest.unlockEnableInput();
		SystemJalsatoSDKLoginCheck.update();
		SceneTitle._instance.setup();

		//ユーザーIDのリセット
		SceneCommonRequest._gUserID = long.Parse( user.id );
		//ログイン状態を更新
		SystemGlobalData.instance.system._data._logingrade = SystemJalsatoSDKLoginCheck._gSaveGrade;
		SystemGlobalData.save();

		GeneralCreateCapture.create ();
		GeneralDrawCapture.create (true);
		
		_link.doLink();

	}
	
	//グリーでのログアウトが失敗した時の処理
	void onFailure( string arg ) {
		SceneCommonRequest.unlockEnableInput();
		SystemJalsatoSDKLoginCheck.update();
		SystemGlobalData.instance.system._data._logingrade = SystemJalsatoSDKLoginCheck._gSaveGrade;
		SystemGlobalData.save();
		SceneTitle._instance.setup();
	}
}
