/*
 * On a link trigger, points FileManager at the named connection and, when a label is set, writes
 * that name onto it.
 */
using UnityEngine;

public class DebugConnectTo : MonoBehaviour {
	
	public string _connect_to = null;	//接続先情報名、SystemPathListに登録してあるURL名で指定

	public UILabel _label	=	null;	//ホントはダメだけどデバッグなので設定すると接続先表示

	void OnLinkTrigger() {

		FileManager.setURL(_connect_to, null, null);

		if( _label != null ) {
			_label.text	= "connect to:\n" + _connect_to;
		}
	}
}
