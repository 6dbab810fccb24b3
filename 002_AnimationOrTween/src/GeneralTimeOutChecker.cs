/*
 * Keeps one hidden object that counts seconds since the last resetTimeOut. Once 40 seconds pass,
 * it calls SceneCommonRequest.doTimeOut and destroys itself. initTimeOut creates it only when none
 * exists.
 */
using UnityEngine;

public class GeneralTimeOutChecker : MonoBehaviour {

	private float _time;

	public static readonly float _gTimeOutTime = 40.0f;
	static GeneralTimeOutChecker _instance;

	public static void initTimeOut()
	{
		if( _instance == null )
		{
			GameObject obj = new GameObject( "__timeOutChecker" );
			_instance = obj.AddComponent<GeneralTimeOutChecker>();
		}
	}
	public static void destroyTimeOut()
	{
		if( _instance != null )
		{
			DestroyImmediate( _instance.gameObject );
			_instance=null;
		}
	}
	public static void resetTimeOut()
	{
		if( _instance != null )
		{
			_instance._time = 0.0f;
		}
	}

	void Update()
	{
		_time += Time.deltaTime;

		if( _time > _gTimeOutTime )
		{
			GameObject obj = base.gameObject;

			// Exceptions from doTimeOut are swallowed so the object is still destroyed and the
			// timeout does not fire again every frame.
			try
			{
				SceneCommonRequest.doTimeOut();
			}
			catch
			{
			}
			finally
			{
				// 念のため。。。
				if( obj != null )
				{
					DestroyImmediate( obj );
				}
			}
		}
	}
}
