using UnityEngine;

/// <summary>
/// ミッションシーン管理: a "mis/name" scene entry makes this manager, which loads the bundle "name",
/// builds its utlMissionSystemProcedure once the loads are over (setupScene) and plays the mission
/// events of the data shift on it (playCut).
/// </summary>
public class SceneMissionManager : MonoBehaviour
{
	static SceneMissionManager		_instance = null;

	// ミッション中か (マネージャーが生きている間)
	public	static bool		_isNowMission = false;

	private	string						_missionName = null;	// ミッションのアセットバンドル名
	private	utlMissionSystemProcedure	_procedure = null;

	/// <summary>
	/// Called at parse time with the scene name without "mis/": requests the mission bundle.
	/// </summary>
	public static void createManager(string name)
	{
		if(_instance == null)
		{
			GameObject	obj = new GameObject("__SceneMissionManager");
			obj.AddComponent<SceneMissionManager>();
		}

		_isNowMission			= true;
		_instance._missionName	= name;

		FileManager._instance.addLoadRequestGET(name + GeneralFileExtInfo._gAssetBundleExtention);
	}

	/// <summary>
	/// Called after the loads: builds the mission as the story template does (instantiate and init
	/// in the same frame, before its Start plays _preCut). Once built, the mission stays until the
	/// manager goes with the scene.
	/// </summary>
	public static void setupScene()
	{
		if(_instance == null)
		{
			return;
		}
		_instance.setup();
	}

	/// <summary>
	/// One mission event, passed on as it is (an empty cut name is handled by the procedure).
	/// </summary>
	public static void playCut(JSONmission_event e)
	{
		if(_instance == null || _instance._procedure == null)
		{
			return;
		}

		_instance._procedure.setCut(e.cut_name, e.auto_shift, e._auto_shift_time, e.wipe_shift);
	}

	private void setup()
	{
		if(_procedure != null)
		{
			return;
		}

		GeneralResourceFile	file = FileManager._instance.getResource(_missionName + GeneralFileExtInfo._gAssetBundleExtention);
		if(file == null || file.assetBundle == null)
		{
			return;
		}

		GameObject	asset = file.assetBundle.mainAsset as GameObject;
		if(asset == null)
		{
			return;
		}

		GameObject	obj = Instantiate(asset) as GameObject;
		_procedure = obj.GetComponent<utlMissionSystemProcedure>();
		if(_procedure != null)
		{
			// カメラ・ライト・エフェクトはプロシージャ自身が生成する
			_procedure.init();
		}
	}

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if(_instance == this)
		{
			_instance		= null;
			_isNowMission	= false;
		}
	}
}
