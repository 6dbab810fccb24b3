using System;
using System.Collections;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Helpers that need a MonoBehaviour (coroutines); one hidden object kept across scenes.
	/// </summary>
	public class JalsatoUtility : MonoBehaviour
	{
		private static JalsatoUtility _instance;

		public static JalsatoUtility GetInstance()
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("JalsatoUtility");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<JalsatoUtility>();
			}
			return _instance;
		}

		/// <summary>
		/// Captures the screen once this frame is drawn.
		/// </summary>
		/// <param name='onCaptured'>
		/// Gets the screen as a texture of the screen's size.
		/// </param>
		public void CaptureScreen(Action<Texture2D> onCaptured)
		{
			StartCoroutine(Capture(onCaptured));
		}

		private IEnumerator Capture(Action<Texture2D> onCaptured)
		{
			yield return new WaitForEndOfFrame();
			Texture2D image = new Texture2D(Screen.width, Screen.height);
			image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			image.Apply();
			if (onCaptured != null)
			{
				onCaptured(image);
			}
		}
	}
}
