/*
 * Spawns a persistent object that waits out a delay, then hands the bundle name to
 * FileManager.freeByName and removes itself.
 */
using UnityEngine;

/// <summary>
/// 指定時間後にアセットバンドルを解放する (シーンをまたいでも残る)
/// </summary>
public class GeneralBundleRemover : MonoBehaviour
{
	private string	_name;
	private float	_delay;

	public static void create( string name, float delay )
	{
		GameObject obj = new GameObject( "__BundleRemover" );
		DontDestroyOnLoad( obj );
		GeneralBundleRemover remover = obj.AddComponent<GeneralBundleRemover>();
		remover._name	= name;
		remover._delay	= delay;
	}

	void Update()
	{
		_delay -= Time.deltaTime;
		// A delay of zero or less frees on the first Update.
		if( _delay > 0.0f )
		{
			return;
		}

		FileManager._instance.freeByName( _name );
		Destroy( gameObject );
	}
}
