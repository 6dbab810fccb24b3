/*
 * While input is enabled, stores the current user ID and any request URL in the saved system data,
 * then follows the link.
 */
using UnityEngine;

public class DebugGoToTitle : MonoBehaviour {
	
	public JSONlink _link;

	void OnLinkTrigger()
	{
		if(SceneCommonRequest._enableInput)
		{
			//アカウント情報を端末セーブ
			SystemInfomationData sdata = SystemGlobalData.instance.system;
			if(sdata != null)
			{
				sdata._data._connectedUserID = SceneCommonRequest._gUserID;		//ログイン設定されているユーザーの記録
				// An empty request URL leaves the previously stored target untouched.
				if(!string.IsNullOrEmpty(FileManager._gRequestURL))
				{
					sdata._data._connectedTo = FileManager._gRequestURL;		//接続先の記録
				}
				SystemGlobalData.save();
			}
			
			_link.doLink();
		}
	}
}
