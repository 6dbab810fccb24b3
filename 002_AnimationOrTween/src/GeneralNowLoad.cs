using UnityEngine;

/// <summary>
/// 通信中・読み込み中の表示 (one at a time, kept through scene loads)
/// </summary>
public class GeneralNowLoad : MonoBehaviour
{
	public enum LOAD_RESOURCE
	{
		CONNECTING,		//通信中
	}

	/// <summary>
	/// Progress shown with the loading display (0 to 1). The shown position follows the current
	/// one; a negative shown position means none has been set yet.
	/// </summary>
	public static float _gCurrentPosition = 0.0f;
	public static float _gLastPosition = -1.0f;

	private static GeneralNowLoad _gInstance = null;

	public LOAD_RESOURCE _resource;

	public static void initLoad( LOAD_RESOURCE resource )
	{
		if( _gInstance != null )
		{
			return;
		}
		GameObject obj = new GameObject( "__nowLoad" );
		DontDestroyOnLoad( obj );
		_gInstance = obj.AddComponent<GeneralNowLoad>();
		_gInstance._resource = resource;
	}

	public static void destroyLoad()
	{
		if( _gInstance != null )
		{
			DestroyImmediate( _gInstance.gameObject );
		}
		_gInstance = null;
	}

	void Update()
	{
		// 表示位置を現在位置まで進める
		if( _gLastPosition >= 0.0f && _gLastPosition < _gCurrentPosition )
		{
			_gLastPosition = Mathf.Min( _gCurrentPosition, _gLastPosition + Time.deltaTime );
		}
	}
}
