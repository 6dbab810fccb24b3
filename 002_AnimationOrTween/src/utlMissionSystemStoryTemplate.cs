/*
 * Plays a story made of mission cuts that the user steps through by clicking. Awake replaces the
 * scene's cameras with new background and foreground cameras. If _importTextData is set, it builds
 * one JSONload per line and requests the mission asset bundle. waitLoadEnd waits for all requests
 * to finish, runs the pre-load hooks, then creates and initialises the mission with the first
 * story entry as its starting cut. After that, doNext moves to the next entry on each left click.
 */
using System;
using UnityEngine;

public class utlMissionSystemStoryTemplate : MonoBehaviour
{
	// FileMng経由でアサインするミッションのassetbundle名.
	public string _targetMissionName;
	
	// アサインするミッションのprefab.
	public utlMissionSystemProcedure _targetMission;
	
	// JSONデータのファイルパス.
	public string _importFilePath;
	
	// JSONの中から取得するJSONファイル名.
	public TextAsset _importTextData;
	
	// ストーリー単位毎のstory数.
	public StoryGroup[] _storyGroups;

	// ターン制に関わらず説明を行うためにストーリー全体をここに登録する.
	public string[] _storyCheckData;
	/// <summary>
	/// This is not serialized, so it always starts from the 0 set in waitLoadEnd.
	/// </summary>
	[NonSerialized]
	public int _execPoint;
	
	// 生成したinstance(切り替えなどをする際必要になった時に持つようにしている).
	private utlMissionSystemProcedure _targetInstance;
	
	// 生成したカメラ.
	private GameObject _camera;
	
	/// <summary>
	/// A no-op default lets Update call this without a null check. It stays a no-op when no text
	/// data is assigned.
	/// </summary>
	private Action _updateFunc = delegate()
	{
		return;
	};
	
	// JSON.
	private JSONload[] _jsonLoad;
	
	[Serializable]
	public class StoryData
	{
		public string _cutName;
		public int _tag;
	}
	
	[Serializable]
	public class StoryGroup
	{
		public StoryData[] _storys;
	}

	// Use this for initialization
	private void Awake()
	{
		// Every existing camera is destroyed immediately, before the background and foreground
		// cameras are created.
		Camera[] cameras = FindObjectsOfType( typeof( Camera ) ) as Camera[];
		foreach( Camera c in cameras ){
			DestroyImmediate(c.gameObject);
		}
		
		GeneralBgCamera.createBGCamera();
		GeneralFgCamera.createFGCamera();
		
		if(_importTextData != null)
		{
			FileDaemon.createDaemon();
			FileManager fileMng= FileManager._instance;
			
			string[] eachData = _importTextData.text.Split('\n');
			// eachNum分の _jsonDefをnewしてArray管理.
			// = Loadするjsonのインスタンスを生成してArrayに入れる.
			_jsonLoad = new JSONload[eachData.Length];
			int i = 0;
			foreach(string data in eachData)
			{
				_jsonLoad[i] = new JSONload ();
				if(data.Length > 0)
				{
					// The last character is dropped when the line contains a carriage return, so
					// "scene\r" becomes "scene".
					if(data.Contains("\r")){
						_jsonLoad[i].name = data.Substring(0,data.Length-1);
					}else{
						_jsonLoad[i].name = data;
					}
					_jsonLoad[i].onParseEnd();
				}
				i++;
			}
			
			fileMng.addLoadRequestGET(_targetMissionName + GeneralFileExtInfo._gAssetBundleExtention);
			_updateFunc = waitLoadEnd;
		}
	}
	
	private void Update()
	{
		this._updateFunc();
	}
	
	private void waitLoadEnd()
	{
		FileManager fileMng= FileManager._instance;
		if(fileMng.getRestRequest() == 0)
		{
			foreach(JSONload jsonAsset in _jsonLoad)
			{
				jsonAsset.onPreLoadScene();
			}
			// The cast gives null if the instantiated object is not a utlMissionSystemProcedure,
			// so init and _preCut are then skipped.
			_targetInstance = Instantiate(_targetMission) as utlMissionSystemProcedure;
			if(_targetInstance!=null)
			{
				if(_storyCheckData != null && _storyCheckData.Length > 0)
				{
					// システム上制限があり、指定オプションは最初にしか利用できないので最初のデータセットを登録しておく.
					_targetInstance._preCut = _storyCheckData[0];
				}
				_targetInstance.init();
			}
			
			_updateFunc = (this.doNext);
			
			_execPoint = 0;
		}
	}
	
	// update()の_updateFunc切り替えで利用しているため、public責務で呼び出さないように.
	public void	doNext()
	{
		if( Input.GetMouseButtonDown(0) && _storyCheckData != null && _storyCheckData.Length > 0 )
		{
			// With 3 entries, clicks move 0→1→2→0. The first click shows entry 1, because entry 0
			// was already applied as _preCut.
			if(_storyCheckData.Length-1 > _execPoint)
			{
				_execPoint++;
			}
			else
			{
				_execPoint = 0;
			}
			
			if(_targetInstance != null)
			{
				_targetInstance.setCut(_storyCheckData[_execPoint]);
			}
		}
	}
}
