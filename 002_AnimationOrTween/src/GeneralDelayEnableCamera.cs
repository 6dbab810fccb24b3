using UnityEngine;

/// <summary>
/// 遅延カメラ起動: keeps its camera off until loading is over and one more frame has passed (so the
/// first cut is already in place), then turns it on, stops the background camera and calls action
/// once.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GeneralDelayEnableCamera : MonoBehaviour
{
	// カメラ起動時に呼ばれる
	public	System.Action	action = null;

	private int cnt = 1;

	void Update()
	{
		if(SceneCommonRequest._isLoading)
		{
			return;
		}

		if(cnt > 0)
		{
			cnt--;
			return;
		}

		gameObject.camera.enabled = true;

		// 3Dカメラが描画するので背景カメラを止める(終了時は各プロシージャが startDraw で戻す)
		GeneralBgCamera.stopDraw();

		if(action != null)
		{
			action();
		}

		// 一度だけ
		enabled = false;
	}
}
