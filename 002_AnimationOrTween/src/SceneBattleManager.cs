using UnityEngine;

/// <summary>
/// バトルシーン管理: a "bat/name" scene entry makes this manager, which loads the bundle "name",
/// builds its utlBattleSystemBattleProcedure once the loads are over (setupScene) and plays the
/// boss events of the data shift on it (playCut).
/// </summary>
public class SceneBattleManager : MonoBehaviour
{
	static SceneBattleManager		_instance = null;

	// バトル中か (マネージャーが生きている間)
	public	static bool		_isNowBattle = false;

	private	string							_battleName = null;		// バトルのアセットバンドル名
	private	utlBattleSystemBattleProcedure	_procedure = null;

	/// <summary>
	/// Called at parse time with the scene name without "bat/": requests the battle bundle.
	/// </summary>
	public static void createManager(string name)
	{
		if(_instance == null)
		{
			GameObject	obj = new GameObject("__SceneBattleManager");
			obj.AddComponent<SceneBattleManager>();
		}

		_isNowBattle			= true;
		_instance._battleName	= name;

		FileManager._instance.addLoadRequestGET(name + GeneralFileExtInfo._gAssetBundleExtention);
	}

	/// <summary>
	/// Called after the loads: builds the battle as the test template does (instantiate, init,
	/// camera, light, effect). Once built, the battle stays until the manager goes with the scene.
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
	/// One boss event: its cut plays for cut_time (or the cut's own time) and then the battle shifts
	/// on. An event without a cut name holds the cut that just ended for cut_time more; an ACE event
	/// also puts the stage into its ace placement. With no manager up (the battle test scene) the
	/// event goes to utlBattleSystemTestTemplate.
	/// </summary>
	public static void playCut(JSONboss_event e)
	{
		if(_instance == null)
		{
			utlBattleSystemTestTemplate.playCut(e);
			return;
		}
		if(_instance._procedure == null)
		{
			return;
		}

		utlBattleSystemBattleProcedure	procedure = _instance._procedure;
		if(string.IsNullOrEmpty(e.cut_name))
		{
			procedure.setTime(e._cut_timef);
			return;
		}

		procedure.setCut(e.cut_name, e._cut_timef, true);

		if(e.type == (int)JSONboss_event.TYPE.ACE)
		{
			procedure.setForceAceBG();
		}
	}

	private void setup()
	{
		if(_procedure != null)
		{
			return;
		}

		GeneralResourceFile	file = FileManager._instance.getResource(_battleName + GeneralFileExtInfo._gAssetBundleExtention);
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
		_procedure = obj.GetComponent<utlBattleSystemBattleProcedure>();
		if(_procedure != null)
		{
			_procedure.init();
			_procedure.setCamera(utlBattleSystemProcedureBase.createCamera());
			_procedure.setLight(utlBattleSystemProcedureBase.createLight());
			_procedure.setEffect(utlBattleSystemProcedureBase.createEffect());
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
			_isNowBattle	= false;
		}
	}
}
