/*
 * Static screen settings and scene helpers. The display size follows the chosen display mode,
 * moveLoading routes a scene change through the loading scene, and setLayersRecursively sets
 * layers across a hierarchy.
 */
using UnityEngine;

//ゲーム全体で使うグローバルなコンポーネントを管理
//シーン遷移の際に再生成が起こり、内容のリセットも起こるので注意
public class Global 
{
	//重要な座標計算の際に使用
	public static readonly float SCR_H = 960;
	public static readonly float SCR_W = 640;

	public enum DisplayMode
	{
		FullScreen,
		Large,
		Middle,
		Small,
	};

	/// <summary>
	/// Read from Screen once when the class is first used; only the _displayMode setter changes it
	/// afterwards.
	/// </summary>
	private static float __displayWidth = Screen.width;
	public static float _displayWidth
	{
		get{ return __displayWidth;}
	}

	private static float __displayHeight = Screen.height;
	public static float _displayHeight
	{
		get{ return __displayHeight;}
	}


	// タイトルから遷移してきたフラグ
	public static bool _fromTitle = false;

	// ローディング映像を噛ませる場合のシーン名
    static private readonly string LOADING_SCENE = "Loading";

	// 表示モード
	private static DisplayMode __displayMode = DisplayMode.FullScreen;
	public static DisplayMode _displayMode
	{
		get{return __displayMode;}
		set
		{
			__displayMode = value;

			// Indexed by enum order: FullScreen 1.0, Large 0.8, Middle 0.6, Small 0.4; only the
			// height is scaled by it.
			float[] rate = {1.0f , 0.8f , 0.6f , 0.4f};

			if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
			{
				__displayWidth = Screen.width;
				__displayHeight = Screen.height * rate[(int)__displayMode];
			}
			else
			{
				float currentScaleRate = 1.0f;

				// Shrinks the 640x960 base to fit and never enlarges it. A 480x800 screen gives
				// 0.75 and 0.83, so 0.75 is used: width 480 and height 720 before the mode rate.
				if( Screen.width < SCR_W || Screen.height < SCR_H )
				{
					float scaleX = Screen.width / SCR_W;
					float scaleY = Screen.height / SCR_H;

					currentScaleRate = (scaleX < scaleY)? scaleX : scaleY;
				}

				__displayWidth = SCR_W * currentScaleRate;
				__displayHeight = SCR_H * currentScaleRate * rate[(int)__displayMode];
			}
		}
	}

	static string nextScene_ = null;
	public static string getNextScene()
	{
		return nextScene_;
	}


    public static void moveLoading(string nextScene)
    {
        if( nextScene == null )
		{
			return;
		}    

		// Stored before loading so the loading scene can read the target through getNextScene.
		nextScene_ = nextScene;
		Application.LoadLevel( LOADING_SCENE );
    }
	public static void moveSceneAsync( string scene )
	{
		if( scene == null )
		{
			return;
		}

		Application.LoadLevelAsync( scene );
	}

	public static void setLayersRecursively(Transform trans , string name)
	{
		// Iterating a Transform visits direct children only, so trans keeps its own layer while
		// every descendant is changed.
		foreach( Transform tr in trans )
		{
			tr.gameObject.layer = LayerMask.NameToLayer( name );
			setLayersRecursively( tr , name );
		}
	}

}
