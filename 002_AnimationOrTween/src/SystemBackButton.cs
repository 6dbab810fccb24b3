/*
 * Handles the Android back key, which Unity reports as KeyCode.Escape, from one persistent
 * listener object created by init. When scene jumps are allowed, the key either quits the
 * application, if _isEnableExit is set, or clicks the on-screen back button by sending it OnClick.
 */
using UnityEngine;


/// <summary>
/// AndroidOSの戻るボタン、キーボードのESCボタン、で戻って良いかどうかを元に
/// アプリの終了を行うかを判定
/// </summary>
public class SystemBackButton : MonoBehaviour
{
	private static readonly string _gGameObjectName = "__backbuttonListener";
	private static GameObject _gSystemBackButtonListner;
	private static bool _gIsEnableExit;
	private static SystemBackButton _gSystemBack;

	
	public static void init()
	{
		// Repeat calls return early, so only one listener and one frame-rate controller exist.
		if(_gSystemBackButtonListner!=null)
		{
			return;
		}
		
		_gSystemBackButtonListner = new GameObject( _gGameObjectName );
		GameObject.DontDestroyOnLoad(_gSystemBackButtonListner);
		
		_gSystemBack = _gSystemBackButtonListner.AddComponent<SystemBackButton>();
		_gSystemBackButtonListner.AddComponent<utlUIFrameRateController>();
	}
	
	public static bool _isEnableExit
	{
		get{ return _gIsEnableExit; }
		set{ _gIsEnableExit = value; }
	}
	
	private void Update ()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			if( SceneCommonRequest._isEnableJump == false )
			{
				return;
			}
			
			if( _isEnableExit )
			{
				Application.Quit();
			}
			else
			{
				TryPressBack();
			}
		}
	}

	private void TryPressBack()
	{
		// GameObject.Find matches only active objects, so a hidden back button is treated as
		// absent.
		GameObject go = GameObject.Find("back_button/Button");
		if(go == null)
		{
			return;
		}
		
		UIButtonMessage back = go.GetComponent<UIButtonMessage>();
		if(back == null || back.enabled == false)
		{
			return;
		}
		
		// DontRequireReceiver keeps the call quiet when nothing on the button handles OnClick.
		back.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
