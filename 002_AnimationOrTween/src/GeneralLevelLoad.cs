/*
 * Drives a scene change from a persistent daemon object. createLoader stores the level names.
 * createFadeLoader adds a covering camera and a fade-in. createFullLoader picks a tips loader or a
 * capture loader, depending on whether a tip is available for the current action. Start begins
 * additive async loads unless _fullLoad is set, and Update runs waitLoadEnd each frame. loadedEnd
 * then either hands over to the fader or runs _noFadeCallback and destroys the daemon; for full
 * loads that callback is fadeOutEnd, which loads the first level normally.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralLevelLoad : MonoBehaviour
{
	public	 static Color		_gFadeColor = Color.black;
	public	 string[]		 	_loadLevels;
	public	 System.Action		_fadeOutCallback;
	public	 System.Action		_noFadeCallback;
	private	 CameraFadeInOut 	_fader;
	private  List<AsyncOperation> _loadProgress;
	private	 bool				_fullLoad = false;
	private	 bool				_dirJump  = false;
	private	 bool			 	_isTipsLoad = false;
	private	 System.Action		_fixedUpdateCallback;

	public static GameObject createLoader( string[] levels, bool isDirect )
	{
		GameObject obj = new GameObject( "__LoaderDaemon" );
		GeneralLevelLoad load = obj.AddComponent<GeneralLevelLoad>();
		load._loadLevels = levels;
		load._dirJump	 = isDirect;
		return obj;
	}

	public static GameObject createFadeLoader( string[] levels, bool isDirect )
	{
		GameObject obj = createLoader( levels, isDirect );

		Camera cam = obj.AddComponent<Camera>();
		cam.cullingMask		= 0;
		cam.clearFlags		= CameraClearFlags.Color;
		cam.backgroundColor = _gFadeColor;
		// Cameras with a lower depth render first, so this solid clear color is drawn over them
		// during the fade.
		cam.depth			= 45.0f;
		
		CameraFadeInOut fadeInOut	= obj.AddComponent<CameraFadeInOut>();

		fadeInOut._color			= _gFadeColor;
		fadeInOut._mode				= CameraFadeInOut.FadeMode.FadeIn;
		fadeInOut._speed			= 0.05f;

		return obj;
	}

	public static GameObject createFullLoader( string level, bool isDirect )
	{
		// checkWithSetAction also caches the chosen tip text and name, so the tips branch is taken
		// only when a tip was actually picked.
		if( GeneralLoadMessage.checkWithSetAction( SceneCommonRequest.getCurrentAction() ) ) {

			return createTipsLoader( level, isDirect );

		} else {

			return createCaptureLoader( level, isDirect );
		}
	}

	private static GameObject createCaptureLoader( string level, bool isDirect )
	{
		GameObject 		  obj  = createLoader( new string[] { level }, isDirect );
		GeneralLevelLoad  load = obj.GetComponent<GeneralLevelLoad>();
		
		load._fullLoad		 = true;
		// A capture loader gets no CameraFadeInOut, so _fader stays null and loadedEnd calls
		// fadeOutEnd directly through this callback.
		load._noFadeCallback = load.fadeOutEnd;
		// With no capture alive, both capture objects are created. A capture that is already
		// fading is destroyed and rebuilt. One that is alive and not fading is reused as is.
		if( !GeneralDrawCapture._isAlive ) {
			GeneralCreateCapture.create();
			GeneralDrawCapture.create();
		} else if( GeneralDrawCapture._isFade ) {
			GeneralDrawCapture.destroy();
			GeneralCreateCapture.create();
			GeneralDrawCapture.create();
		}
		return obj;
	}

	private static GameObject
	createTipsLoader( string level, bool isDirect )
	{
		GameObject 		  obj = createCaptureLoader( level, isDirect );
		GeneralLevelLoad load = obj.GetComponent<GeneralLevelLoad>();
		if( load != null ) {
			load._isTipsLoad = true;
		}

		return obj;
	}

	void Awake()
	{
		// Persisting lets the daemon outlive level loads that happen while it is still waiting.
		DontDestroyOnLoad( gameObject );
		_fixedUpdateCallback = waitLoadEnd;
	}

	void Start()
	{

		if( SceneCommonRequest._isPreConnecting ) {
			GeneralNowLoad.initLoad( GeneralNowLoad.LOAD_RESOURCE.CONNECTING );
		}

		_fader = gameObject.GetComponent<CameraFadeInOut>();
		if( _loadLevels != null ) {
			_loadProgress = new List<AsyncOperation>();
			foreach( string name in _loadLevels ) {
				// Full loads start nothing here, so their list stays empty and the level is loaded
				// later by fadeOutEnd. Names that cannot be streamed are skipped.
				if( !_fullLoad && Application.CanStreamedLevelBeLoaded( name ) ) {
					_loadProgress.Add
					(
						Application.LoadLevelAdditiveAsync( name )
					);
				}
			}
		}
	}

	void Update()
	{
		if( _fixedUpdateCallback != null ) {
			_fixedUpdateCallback();
		}
	}

	void waitLoadEnd()
	{
		// A missing progress list finishes at once; a fullLoad without fader waits for the capture.
		if( _loadProgress == null ) { 
			loadedEnd();
			return;
		} else if( _fader == null && _fullLoad ) {
			// A full load without a fader finishes only once GeneralCreateCapture._gBuffer is set;
			// until then this is polled again next frame.
			if( GeneralCreateCapture._gBuffer != null ) {
				loadedEnd();
				return;
			}
		} else {

			int finishCount = 0;
			foreach( AsyncOperation op in _loadProgress) {
				if( op.isDone ) {
					finishCount++;
				}
			}

			// Compares against the loads started, so a name that cannot be streamed is not waited
			// for.
			if( finishCount == _loadProgress.Count ) {
				loadedEnd();
			}
		}
	}

	void loadedEnd()
	{
		if( _fader == null ) {
			if( _noFadeCallback != null ) {
				_noFadeCallback();
			} else {
				if( _dirJump ) {
					SceneCommonRequest.clearEnableInput();
				}
			}

			DestroyImmediate( gameObject );
		} else {
			// With a fader, completion is passed to it through _forceUpdate and this component
			// stops updating; the daemon object is not destroyed here.
			_fader._forceUpdate = true;
			this.enabled = false;
		}
	}

	void fadeOutEnd()
	{

		if( _fadeOutCallback != null ) {
			_fadeOutCallback();
		}

		// Only the first name is loaded, replacing the current scene; setMortal and the optional
		// tips window follow the load request.
		if( _loadLevels.Length > 0 ) {

			SceneRootInfo.dummyDestroy();

			Application.LoadLevel( _loadLevels[ 0 ] );

			GeneralDrawCapture.setMortal();

			if( _isTipsLoad ) {
				GeneralLoadMessage.createLoadTips();
			}
		}

		// For direct jumps, input is unlocked once the level load has been requested.
		if( _dirJump ) {
			SceneCommonRequest.unlockEnableInput();
		}

		SystemJalsatoSDKWidget.Dismiss();
	}

}
