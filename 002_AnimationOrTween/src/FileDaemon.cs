/*
 * Keeps one persistent object whose FixedUpdate calls FileManager._instance.update(), so file work
 * goes on across scene loads. Awake runs inside AddComponent and sets _gInstance, so later
 * createDaemon calls do nothing.
 */
using UnityEngine;

public class FileDaemon : MonoBehaviour
{
	static FileDaemon _gInstance = null;
	public static void createDaemon()
	{
		if(_gInstance == null)
		{
			GameObject go = new GameObject("__FileDaemon");
			go.AddComponent<FileDaemon>();
			DontDestroyOnLoad(go);
		}
	}
	void Awake()
	{
		_gInstance = this;
	}
	void FixedUpdate() {
		FileManager._instance.update ();
	}

	void OnDestroy()
	{
		_gInstance=null;
	}
}
