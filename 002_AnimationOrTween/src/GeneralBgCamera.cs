/*
 * Keeps one background camera object, loaded from a Resources prefab, alive across scene loads,
 * and exposes static calls to show or hide it and tween its background targets' colors. Awake
 * registers the first instance and renames it so destroyBGCamera can find it by name. Later copies
 * destroy themselves.
 */
using UnityEngine;

public class GeneralBgCamera : MonoBehaviour
{		
	static GeneralBgCamera		_instance = null;						//	唯一唯一のインスタンス
	public	GameObject[]		_bgTargets;
	//	=========================================================================
	public static readonly string		_BgCameraName	= "BgCamera";		//カメラの名前
	public static readonly string		_BgCameraPath	= "Prefabs/General/BgCamera";		//prefabの名前
	public static void createBGCamera()
	{
		if(_instance != null)
		{
			return;
		}
		
		// Registration happens in the spawned prefab's Awake, not here.
		if(Object.Instantiate(Resources.Load(_BgCameraPath, typeof(GameObject)))==null)
		{
			
		}
		
	}	
    static void setColorToObject(Color color, GameObject obj)
	{
		if(obj != null)
		{
			TweenColor col = obj.GetComponent<TweenColor>();
			utlUIScrollTiledSprite utlUIScroll = obj.GetComponent<utlUIScrollTiledSprite>();
			if(col != null && utlUIScroll!=null)
			{
				col.Reset();
				// Each tween starts from the sprite's current color, so a change made mid-fade
				// continues from where it is.
				col.from = utlUIScroll.color;
				col.to = color;
				col.Play(true);
			}
		}
	}
	
	public static void stopDraw()
	{
		if(_instance != null)
		{
			Camera camera = _instance.gameObject.GetComponentInChildren<Camera>();
			if(camera != null)
			{
				// Only the child camera is deactivated; startDraw reactivates the whole root.
				camera.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public static void startDraw()
	{
		if(_instance != null)
		{
			_instance.gameObject.SetActiveRecursively(true);
			
		}
	}
	
	public static void setColor(Color color)
	{
		if(_instance == null)
		{
			return;
		}
		
		foreach(GameObject obj in _instance._bgTargets)
		{
			setColorToObject(color, obj);
		}
		
	}
	 
	//	=========================================================================
	//	破棄
	public static void destroyBGCamera()
	{
		GameObject coreCam = null;
		// Find returns one object per call, so this repeats until every object named BgCamera is
		// gone.
		do
		{
			if(coreCam != null)
			{
				DestroyImmediate(coreCam);
				coreCam = null;				
			}

			coreCam = GameObject.Find(_BgCameraName);
		}
		while(coreCam!=null);

		_instance = null;
	}
	
	void Awake()
	{
		if(_instance != null)
		{
			// A second copy removes itself, so _instance stays the first one.
			DestroyImmediate(gameObject);
			return;
		}
		
		DontDestroyOnLoad(this.gameObject);		//	シーンを移動しても破棄せずに残す
		_instance = this;

		gameObject.name = _BgCameraName;				
	}
	
	void OnDestroy()
	{
		if(_instance == this)
		{
			_instance	= null;			
		}
	}
	
}
