/*
 * Draws _obj.target as a fixed-size IMGUI button whenever the parent calls onDraw. It returns true
 * only on a click and returns false while the object is inactive.
 */
using UnityEngine;

/// <summary>
/// デバッグ用
/// 
/// ロードした画像リソースを表示する
/// </summary>

public class DummyUIImg : SystemDummyUI {

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// IMGUI直接呼びしないで、親からコールされる関数
	/// </summary>
	public override bool onDraw()
	{
		if(!gameObject.active){return false;}
		if(GUILayout.Button(_obj.target,GUILayout.Width(_DrawWidth),GUILayout.Height(_DrawHeight)))
		{
			return true;
		}
		return false;
	}
}
