/*
 * Drives a staged load of the JSON UI-scene, scene and asset arrays from an OnGUI button, then
 * moves one stage forward per frame by swapping the update delegate. Pressing Assign starts the
 * file daemon, runs onParseEnd on each array including the shift info, and registers the shift
 * info. Each later stage waits until FileManager reports no outstanding requests. It then calls
 * the next hook (pre-load, load, post-load) on every array, in the order UI scene, scene, asset.
 * After post-load it installs an empty delegate and calls SystemDataShift.firstShift.
 */
using UnityEngine;

public class TestBattleSystem : MonoBehaviour
{
	private System.Action						_updateFunc		= null;
	public JSONscene[]							_jsonScene		= null;
	public JSONasset[]							_jsonAsset		= null;
	public JSONscene[]							_jsonUIScene	= null;
	public JSONshift_info[]						_jsonShift		= null;

	void Update ()
	{
		if(_updateFunc!=null)
		{
			_updateFunc();
		}
	}

	private void parseEnd()
	{
		FileManager								fm				= FileManager._instance;
		if(fm.getRestRequest()==0)
		{
			onPreLoad( _jsonUIScene	 );
			onPreLoad( _jsonScene	 );
			onPreLoad( _jsonAsset	 );
			_updateFunc												= preloadEnd;
		}
	}
	private void preloadEnd()
	{
		FileManager								fm				= FileManager._instance;
		if(fm.getRestRequest()==0)
		{
			onLoad( _jsonUIScene	 );
			onLoad( _jsonScene	 );
			onLoad( _jsonAsset	 );
			_updateFunc												= loadEnd;
		}
	}
	private void loadEnd()
	{
		FileManager								fm				= FileManager._instance;
		if(fm.getRestRequest()==0)
		{
			onPostLoad( _jsonUIScene	 );
			onPostLoad( _jsonScene	 );
			onPostLoad( _jsonAsset	 );
			_updateFunc												= ()=>{};
			SystemDataShift.firstShift();
		}
	}

	void OnGUI()
	{
		// Once any stage delegate is set, even the final empty one, the button is no longer drawn,
		// so loading can start only once.
		if(_updateFunc != null)
		{
			return;
		}
		if(GUILayout.Button("Assign"))
		{
			FileDaemon.createDaemon();
			onParseEnd( _jsonUIScene	);
			onParseEnd( _jsonScene	 	);
			onParseEnd( _jsonAsset	 	);
			onParseEnd( _jsonShift	 	);
			SystemDataShift.addShiftInfo(_jsonShift);

			_updateFunc												= parseEnd;
		}
	}

	/// <summary>
	/// A null array is skipped, so any of the serialized arrays may be left unassigned; the same
	/// holds for the three hooks below.
	/// </summary>
	private void onPostLoad<T>(T[] value)where T:JSONbase
	{
		if(value==null)
		{
			return;
		}
		foreach(T one in value)
		{
			one.onPostLoadScene();
		}
	}
	private void onLoad<T>(T[] value)where T:JSONbase
	{
		if(value==null)
		{
			return;
		}
		foreach(T one in value)
		{
			one.onLoadScene();
		}
	}
	private void onPreLoad<T>(T[] value)where T:JSONbase
	{
		if(value==null)
		{
			return;
		}
		foreach(T one in value)
		{
			one.onPreLoadScene();
		}
	}
	private void onParseEnd<T>(T[] value)where T:JSONbase
	{
		if(value==null)
		{
			return;
		}
		foreach(T one in value)
		{
			// Goes through JSONdeserializer.recursivelyFunctionCall with the method name instead
			// of calling onParseEnd on the element directly.
			JSONdeserializer.recursivelyFunctionCall(one, "onParseEnd");
		}
	}
}
