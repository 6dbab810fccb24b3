using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リクエストとシーン遷移の共通状態
/// Every request of the game goes out here: setNextRequest names it, sceneJump sends it through
/// pjkHttpSystem.Http, and the reply builds the screen through the JSON classes' phases in the order
/// of the test scenes (parse end, pre-load, load, post-load, first data shift), each phase waiting
/// until FileManager has no download left.
/// </summary>
public static class SceneCommonRequest
{
	//シーン遷移してよいか
	public static bool _isEnableJump = true;

	/// <summary>
	/// [0] marks an absolute URL (used as it is, still with parameters), [1] a scene of the player
	/// itself, loaded without asking the server ("scene://scn_title").
	/// </summary>
	public static readonly string[] _gProtocols = { "http://", "scene://" };

	//ログインしているユーザー
	public static long _gUserID = 0;

	private static string _nextRequest = null;		//次に送るリクエスト
	private static string _nextAction = null;
	private static string _currentRequest = null;	//表示中の画面のリクエスト
	private static string _currentAction = null;

	private static int _inputLockCount = 0;			//入力ロックの数
	private static bool __isLoading = false;		//画面構築中
	private static bool __isPreConnecting = false;	//応答待ち
	private static bool _reservedJump = false;		//構築中に予約された遷移
	private static bool _reservedRebuild = false;

	private static List<JSONpreload> _preLoadList = new List<JSONpreload>();
	private static List<AsyncOperation> _loadedCallbackList = new List<AsyncOperation>();
	private static pjkHttpSystem.Http _http = null;
	private static RequestDaemon _daemon = null;

	// 通信と構築を毎フレーム進めるオブジェクト
	private class RequestDaemon : MonoBehaviour
	{
	}

	/// <summary>
	/// 入力が有効か (no lock held)
	/// </summary>
	public static bool _enableInput
	{
		get { return _inputLockCount == 0; }
	}

	/// <summary>
	/// From sceneJump until the reply's screen is built.
	/// </summary>
	public static bool _isLoading
	{
		get { return __isLoading; }
	}

	/// <summary>
	/// While the request waits for its answer.
	/// </summary>
	public static bool _isPreConnecting
	{
		get { return __isPreConnecting; }
	}

	/// <summary>
	/// A jump is already reserved for the end of the current build, so further links are dropped.
	/// </summary>
	public static bool _isLockLink
	{
		get { return _reservedJump; }
	}

	public static void lockEnableInput()
	{
		_inputLockCount++;
		refreshEnableJump();
	}

	public static void unlockEnableInput()
	{
		if( _inputLockCount > 0 )
		{
			_inputLockCount--;
		}
		refreshEnableJump();
	}

	public static void clearEnableInput()
	{
		_inputLockCount = 0;
		refreshEnableJump();
	}

	/// <summary>
	/// 入力が無効な理由を出力
	/// </summary>
	public static void outputDisableInput()
	{
		Debug.Log( "input disabled: lock " + _inputLockCount + ( __isLoading ? ", loading " + _nextAction : string.Empty ) );
	}

	public static string getCurrentRequest()
	{
		return _currentRequest;
	}

	public static string getCurrentAction()
	{
		return _currentAction;
	}

	/// <summary>
	/// request is the whole URL, action the name the back stack and the tips know it by.
	/// </summary>
	public static void setNextRequest( string request, string action )
	{
		_nextRequest = request;
		_nextAction = action;
	}

	/// <summary>
	/// リンクの先読み: the file is downloaded together with the next request.
	/// </summary>
	public static void addPreLoadRequest( string name, int ver )
	{
		JSONpreload preload = new JSONpreload();
		preload.name = name;
		preload.ver = ver;
		_preLoadList.Add( preload );
	}

	/// <summary>
	/// A scene loading for the current reply; the post-load phase waits for it.
	/// </summary>
	public static void setLoadedCallback( AsyncOperation op )
	{
		_loadedCallbackList.Add( op );
	}

	/// <summary>
	/// Sends the next request. rebuild (JUMP) rebuilds the screen: the scenes of the last screen
	/// that the reply does not name again are destroyed; without it (LOAD) the reply is laid over
	/// the current screen. Called while a screen is being built, the jump waits for its end.
	/// </summary>
	public static void sceneJump( bool rebuild )
	{
		if( _daemon == null )
		{
			// 通信オブジェクトが無い = 何も進行していない
			GameObject obj = new GameObject( "__SceneCommonRequest" );
			Object.DontDestroyOnLoad( obj );
			_daemon = obj.AddComponent<RequestDaemon>();
			_http = null;
			__isPreConnecting = false;
			_reservedJump = false;
			setLoading( false );
		}

		if( __isLoading )
		{
			_reservedJump = true;
			_reservedRebuild = rebuild;
			return;
		}
		startRequest( rebuild );
	}

	/// <summary>
	/// 通信タイムアウト (GeneralTimeOutChecker): the request is dropped and the error window opens.
	/// </summary>
	public static void doTimeOut()
	{
		if( _http != null )
		{
			_http.abort();
			_http = null;
		}
		fail( SystemError.CODE.COMMINUCATION_TIMEOUT );
	}

	private static void refreshEnableJump()
	{
		_isEnableJump = ( _inputLockCount == 0 && !__isLoading );
	}

	private static void setLoading( bool isLoading )
	{
		__isLoading = isLoading;
		refreshEnableJump();
	}

	private static void startRequest( bool rebuild )
	{
		string request = _nextRequest;
		string action = _nextAction;

		// ローカルのシーンはサーバーを通さずに読み込む
		int local = request.IndexOf( _gProtocols[1] );
		if( local >= 0 )
		{
			_currentRequest = request;
			_currentAction = action;
			lockEnableInput();
			GeneralLevelLoad.createFullLoader( request.Substring( local + _gProtocols[1].Length ), true );
			return;
		}

		setLoading( true );
		lockEnableInput();
		_daemon.StartCoroutine( connect( request, action, rebuild ) );
	}

	private static IEnumerator connect( string request, string action, bool rebuild )
	{
		//先読み
		foreach( JSONpreload preload in _preLoadList )
		{
			FileManager._instance.addLoadRequestGET( preload.name + GeneralFileExtInfo._gAssetBundleExtention, true, preload.ver );
		}
		_preLoadList.Clear();
		_loadedCallbackList.Clear();

		//送信
		__isPreConnecting = true;
		GeneralNowLoad.initLoad( GeneralNowLoad.LOAD_RESOURCE.CONNECTING );
		GeneralTimeOutChecker.initTimeOut();
		pjkHttpSystem.Http http = new pjkHttpSystem.Http( request );
		_http = http;
		while( !http.isDone )
		{
			yield return null;
			if( _http != http )
			{
				yield break;	//タイムアウトで破棄された
			}
		}
		_http = null;
		__isPreConnecting = false;
		GeneralTimeOutChecker.destroyTimeOut();

		if( !string.IsNullOrEmpty( http.error ) )
		{
			fail( SystemError.WWWErrorToSystemError( http.error ) );
			yield break;
		}

		//応答を読む
		JSONuberData uber = null;
		try
		{
			IDictionary json = http.getJSON();
			if( json != null )
			{
				uber = new JSONuberData();
				uber.parse( json );
			}
		}
		catch
		{
			uber = null;
		}
		if( uber == null )
		{
			fail( SystemError.CODE.COMMINUCATION_BROKEN_RESPONSE );
			yield break;
		}

		// サーバーが返したエラー: its message replaces the locale text
		JSONresponseHeader header = uber.ResponseHeader;
		if( header != null && header.status != (int)JSONresponseHeader.STATUS.OK )
		{
			SystemError._gExtraErrorString = header.err_msg;
			fail( statusToError( header.status ) );
			yield break;
		}

		_currentRequest = request;
		_currentAction = action;
		SystemError.resetErrorCount();

		//画面構築
		SceneRootInfo.applyDestroyList();
		SceneRootInfo.clearEntryScene();
		JSONscene.clearLoadGuard();
		JSONsnd._callBGMLoad = false;
		uber.parseEnd();
		if( rebuild )
		{
			SceneRootInfo.destroyNoEntryScene();
		}

		do { yield return null; } while( FileManager._instance.getRestRequest() != 0 );
		if( checkBuildError() ) { yield break; }
		uber.onPreLoadScene();

		do { yield return null; } while( FileManager._instance.getRestRequest() != 0 );
		if( checkBuildError() ) { yield break; }
		uber.onLoadScene();

		do { yield return null; } while( FileManager._instance.getRestRequest() != 0 || !isSceneLoaded() );
		if( checkBuildError() ) { yield break; }
		uber.onPostLoadScene();
		SystemDataShift.firstShift();

		GeneralNowLoad.destroyLoad();
		setLoading( false );
		clearEnableInput();

		//構築中に予約された遷移
		if( _reservedJump )
		{
			_reservedJump = false;
			startRequest( _reservedRebuild );
		}
	}

	// 構築中にエラー表示が出た (a download failed): the build stops there
	private static bool checkBuildError()
	{
		if( !SystemErrorMessageShow._isOpen )
		{
			return false;
		}
		_reservedJump = false;
		setLoading( false );
		return true;
	}

	private static bool isSceneLoaded()
	{
		foreach( AsyncOperation op in _loadedCallbackList )
		{
			if( !op.isDone )
			{
				return false;
			}
		}
		return true;
	}

	private static SystemError.CODE statusToError( int status )
	{
		switch( status )
		{
		case (int)JSONresponseHeader.STATUS.ERROR:			return SystemError.CODE.COMMINUCATION_ERROR;
		case (int)JSONresponseHeader.STATUS.FAILED:			return SystemError.CODE.COMMINUCATION_FATAL_ERROR;
		case (int)JSONresponseHeader.STATUS.BUSY:			return SystemError.CODE.COMMINUCATION_BUSSY;
		case (int)JSONresponseHeader.STATUS.MAINTENANCE:	return SystemError.CODE.COMMINUCATION_MAINTENANCE;
		default:											return SystemError.CODE.UNKNOWN;
		}
	}

	// 失敗: the screen stays as it was and the error window takes over
	private static void fail( SystemError.CODE code )
	{
		__isPreConnecting = false;
		_reservedJump = false;
		setLoading( false );
		SystemError._gErrorCode = code;
	}
}
