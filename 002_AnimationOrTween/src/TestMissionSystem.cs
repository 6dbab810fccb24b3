/*
 * Loads the scene, UI-scene and asset JSON data in stages after an "Assign" button press, with
 * Update running whichever stage _updateFunc points to. The button first runs onParseEnd on every
 * array, registers the shift data and sets parseEnd. Each stage waits until FileManager reports no
 * remaining requests. It then runs one hook (pre-load, load, then post-load) over the UI scenes,
 * scenes and assets in that order, and moves on to the next stage. After post-load the first scene
 * shift starts.
 */
using System;
using UnityEngine;

public class TestMissionSystem : MonoBehaviour
{
	/// <summary>
	/// The current stage. Null means loading has not started, which is the only state in which
	/// OnGUI draws the button.
	/// </summary>
	private Action _updateFunc;
	
	// まず最初に、シーン内に存在する各メディアを処理するようにする.
	public JSONscene[] _jsonScene;
	public JSONasset[] _jsonAsset;
	public JSONscene[] _jsonUIScene;
	public JSONshift_info[] _jsonShift;

	private void Update()
	{
		if(_updateFunc != null)
		{
			this._updateFunc();
		}
	}
	
	private void parseEnd()
	{
		FileManager fileMng = FileManager._instance;
		// This is polled every frame, so the stage waits until every pending file request has
		// finished before any pre-load hook runs.
		if(fileMng.getRestRequest() == 0)
		{
			onPreLoad<JSONscene>(_jsonUIScene);
			onPreLoad<JSONscene>(_jsonScene);
			onPreLoad<JSONasset>(_jsonAsset);

			this._updateFunc = preloadEnd;
		}
	}
	
	private void preloadEnd()
	{
		FileManager fileMng = FileManager._instance;
		if(fileMng.getRestRequest() == 0)
		{
			onLoad<JSONscene>(_jsonUIScene);
			onLoad<JSONscene>(_jsonScene);
			onLoad<JSONasset>(_jsonAsset);
			
			this._updateFunc = loadEnd;
		}
	}
	
	private void loadEnd()
	{
		FileManager fileMng = FileManager._instance;
		if(fileMng.getRestRequest() == 0)
		{
			onPostLoad<JSONscene>(_jsonUIScene);
			onPostLoad<JSONscene>(_jsonScene);
			onPostLoad<JSONasset>(_jsonAsset);
			
			// A no-op delegate rather than null lets Update keep calling it harmlessly and keeps
			// the Assign button hidden for good.
			this._updateFunc = delegate(){return;};

			// リソースの読込を終了したら、シーンの切り替えを行う.
			// 暫定として、シーン切替指示がどこかで入力されたりする想定で、ここで最初のシーン切り替えを行う.
			SystemDataShift.firstShift();
		}
	}
	
	private void OnGUI()
	{
		// The button appears only before loading has started, so the chain cannot be started
		// twice.
		if(this._updateFunc != null)
		{
			return;
		}
		
		if (GUILayout.Button("Assign"))
		{
			FileDaemon.createDaemon();

			this.onParseEnd<JSONscene>(_jsonUIScene);
			this.onParseEnd<JSONscene>(_jsonScene);
			this.onParseEnd<JSONasset>(_jsonAsset);
			// _jsonShift takes part only in this parse step; the pre-load, load and post-load
			// stages run on the other three arrays only.
			this.onParseEnd<JSONshift_info>(_jsonShift);
			
			// シーン遷移用のデータを登録.
			SystemDataShift.addShiftInfo(_jsonShift);
			
			_updateFunc = parseEnd;
		}
	}

	/// <summary>
	/// A null array is skipped. The same guard appears in the other three helpers.
	/// </summary>
	private void onPostLoad<T>(T[] value) where T:JSONbase
	{
		if(value == null)
		{
			return;
		}
		foreach(T t in value)
		{
			t.onPostLoadScene();
		}
	}
	private void onLoad<T>(T[] value) where T:JSONbase
	{
		if(value == null)
		{
			return;
		}
		foreach(T t in value)
		{
			t.onLoadScene();
		}
	}
	private void onPreLoad<T>(T[] value) where T:JSONbase
	{
		if(value == null)
		{
			return;
		}
		foreach(T t in value)
		{
			t.onPreLoadScene();
		}
	}
	private void onParseEnd<T>(T[] value) where T:JSONbase
	{
		if(value == null)
		{
			return;
		}
		foreach(T t in value)
		{
			// The call is handed to JSONdeserializer.recursivelyFunctionCall, with the method
			// named as a string.
			JSONdeserializer.recursivelyFunctionCall(t, "onParseEnd");
		}
	}
}
