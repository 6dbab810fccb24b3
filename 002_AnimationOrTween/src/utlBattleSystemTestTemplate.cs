/*
 * Sets up a standalone test of one battle procedure prefab. When story cut names are given, Awake
 * builds a single shift named TestShift, with one entry per cut name, each holding one boss event.
 * It then deletes every camera in the scene. If a text asset lists file names, it creates a
 * JSONload per line and requests the battle's asset bundle. Update then polls FileManager until no
 * requests remain, pre-loads the listed files, instantiates the battle and gives it a new camera,
 * light and effect. It stores itself as the static instance and starts the first shift. playCut
 * forwards a boss event's cut name to that battle instance.
 */
using UnityEngine;

public class utlBattleSystemTestTemplate : MonoBehaviour
{
	public string			_targetBattleName	= null;
	public utlBattleSystemBattleProcedure			_targetBattle	= null;
	[System.NonSerialized]
	private utlBattleSystemBattleProcedure			_targetInstance		= null;
	private GameObject		_camera	= null;
	public string			_importFilePath	= null;
	public TextAsset		_importTextData = null;

	public string[]			_storyCheckData	= null;
	static utlBattleSystemTestTemplate _instance = null;

	private JSONload[]		_jsonLoad	= null;
	void Awake()
	{
		// With no story cut names nothing else runs, and _updateFunc stays the empty default.
		if(_storyCheckData==null || _storyCheckData.Length==0)
		{
			return;
		}
		createShiftData();


		//ほかのカメラを削除。
		Camera[] oldCameras = FindObjectsOfType(typeof(Camera)) as Camera[];
		foreach(Camera one in oldCameras)
		{
			DestroyImmediate(one.gameObject);
		}

		//シーンセットアップ
		if( _importTextData != null)
		{
			FileDaemon.createDaemon();
			FileManager		fm									= FileManager._instance;
			// Splitting on '\n' leaves a '\r' at the end of lines from CRLF text, so the branch
			// below drops the last character of any line containing '\r'. An empty line, such as
			// the one after a final newline, still gets a JSONload but no name and no onParseEnd
			// call.
			string[]		files								= _importTextData.text.Split('\n');
			_jsonLoad											= new JSONload[files.Length];
			int				idx									= 0;
			foreach(string one in files)
			{
				_jsonLoad[idx]									= new JSONload();

				if(one.Length>0)
				{
					if(one.Contains("\r"))
					{
						_jsonLoad[idx].name						= one.Substring(0, one.Length - 1);
					}
					else
					{
						_jsonLoad[idx].name						= one;
					}
					_jsonLoad[idx].onParseEnd();
				}
				++idx;
			}
			// The bundle requested is the target battle name plus the shared asset bundle
			// extension.
			fm.addLoadRequestGET(_targetBattleName + GeneralFileExtInfo._gAssetBundleExtention);
			_updateFunc = new System.Action(waitLoadEnd);
		}
	}
	
	private System.Action					_updateFunc						= ()=>{};
	void Update () 
	{
		_updateFunc();
	}
	private void createShiftData()
	{
		JSONshift_info						onInfo							= new JSONshift_info();
		JSONshift_list[]					onListes						= new JSONshift_list[_storyCheckData.Length];
		for(int i=0;i<_storyCheckData.Length;++i)
		{
			JSONshift_list					onList							= new JSONshift_list();
			JSONobjct_list					onObj							= new JSONobjct_list();
			JSONboss_event					onEvent							= new JSONboss_event();
			onEvent.cut_name										= _storyCheckData[i];
			onObj.boss_event										= new JSONboss_event[]{ onEvent };
			onList.object_list										= new JSONobjct_list[]{ onObj };
			onListes[i]												= onList;
		}
		onInfo.name													= "TestShift";
		onInfo.shift_list											= onListes;
		SystemDataShift.addShiftInfo(new JSONshift_info[]{onInfo});
	}
	private void waitLoadEnd()
	{
		FileManager				fm									= FileManager._instance;
		if(fm.getRestRequest() == 0)
		{
			//preLoad
			foreach(JSONload one in _jsonLoad)
			{
				one.onPreLoadScene();
			}

			//load
			_targetInstance	= Instantiate(_targetBattle)as utlBattleSystemBattleProcedure;
			// If the instantiated object is not a utlBattleSystemBattleProcedure, the cast yields
			// null and the wiring is skipped, but the static instance is still set below.
			if(_targetInstance != null)
			{
				_targetInstance.init();
				_targetInstance.setCamera(utlBattleSystemProcedureBase.createCamera());
				_targetInstance.setLight(utlBattleSystemProcedureBase.createLight());
				_targetInstance.setEffect(utlBattleSystemProcedureBase.createEffect());
			}

			//data shift system.
			_instance		= this;
			SystemDataShift.firstShift();

			//抜ける
			_updateFunc										= ()=>{};
		}
	}

	public static void playCut(JSONboss_event eventData)
	{
		// Until waitLoadEnd has finished, _instance is null and calls are ignored.
		if(_instance != null)
		{
			_instance._targetInstance.setCut(eventData.cut_name);
		}
	}
}
