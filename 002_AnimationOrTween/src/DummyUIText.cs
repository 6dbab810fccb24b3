/*
 * Draws _obj.source as a fixed-size IMGUI label whenever the parent calls onDraw. It returns false
 * on every path, because a label takes no clicks.
 */
using UnityEngine;

/// <summary>
/// デバッグ用
/// 
/// ロードしたテキストリソースを表示する
/// </summary>
public class DummyUIText : SystemDummyUI {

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
		GUILayout.Label(_obj.source,GUILayout.Width(_DrawWidth),GUILayout.Height(_DrawHeight));
		return false;
	}
}
