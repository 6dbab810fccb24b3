/*
 * Spawns a persistent object whose coroutine waits for the frame to finish, copies the whole
 * screen into a new texture, swaps it into the shared _gBuffer and removes itself.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 画面キャプチャ: 描画の終わった画面を _gBuffer に取り込んで消える (GeneralDrawCapture が表示する)
/// </summary>
public class GeneralCreateCapture : MonoBehaviour
{
	public static Texture2D _gBuffer = null;

	public static void create()
	{
		GameObject obj = new GameObject( "__CreateCapture" );
		DontDestroyOnLoad( obj );
		GeneralCreateCapture capture = obj.AddComponent<GeneralCreateCapture>();
		capture.StartCoroutine( capture.capture() );
	}

	private IEnumerator capture()
	{
		// このフレームの描画が終わるまで待つ
		yield return new WaitForEndOfFrame();

		// The texture takes the screen size at capture time.
		Texture2D buffer = new Texture2D( Screen.width, Screen.height );
		buffer.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0 );
		buffer.Apply();

		// 前のキャプチャは破棄
		if( _gBuffer != null )
		{
			Destroy( _gBuffer );
		}
		_gBuffer = buffer;

		Destroy( gameObject );
	}
}
