using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato
{
	/// <summary>
	/// Share dialog.
	/// </summary>
	public class ShareDialog : Dialog
	{
		public const string KeyMessage = "message";
		public const string KeyImage = "image";

		private Hashtable _parameters;
		
		private string _imageGuid = string.Empty;

		public ShareDialog() : base()
		{
			_imageGuid = string.Empty;
		}

		/// <summary>
		/// SetImage is call on Android if there is a texture in param.
		/// 'message' parameter is set to string.Empty if not set.
		/// </summary>
		public override Hashtable parameters {
			set {
				// Off Android the value is ignored and _parameters stays null. Show then sends
				// "{}" if it runs.
				if (Application.platform == RuntimePlatform.Android) {
					if (value != null) {
						// set image
						if (value.ContainsKey(KeyImage)) {
							Texture2D image = value[KeyImage] as Texture2D;
							// remove image from params
							value.Remove(KeyImage);
							if (image != null) {
								// set image before show
								_SetImage(image);
							}
						}
						_parameters = value;
					} else {
						_parameters = new Hashtable();
					}
					// message is guaranteed present, defaulting to an empty string.
					if (!_parameters.ContainsKey(KeyMessage)) {
						_parameters.Add(KeyMessage, string.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Show dialog.
		/// </summary>
		/// <param name='onOpened'>
		/// On dialog is opened.
		/// </param>
		/// <param name='onClosed'>
		/// On dialog is closed.
		/// </param>
		public override void Show(Action<string> onOpened, Action<string> onClosed)
		{
			GLog.d("Jalsato.ShareDialog#Show");
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.ShareDialogPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						var receiver = JalsatoReceiver.Receiver;
						string guid = receiver.AddDialogCallback(delegate(string json) {
							if (onOpened != null) {
								string payload = MiniJSON.JsonDecode(json) as string;
								onOpened(payload);
							}
						},
						delegate(string json) {
							if (onClosed != null) {
								string payload = MiniJSON.JsonDecode(json) as string;
								onClosed(payload);
							}
						});
						string str = string.Empty;
						if (_parameters == null) {
							_parameters = new Hashtable();
						}
						str = MiniJSON.JsonEncode(_parameters);
						// _imageGuid stays empty unless an image was set, so the native side
						// receives "" when there is none.
						obj_plugin.Call("show", receiver.name, guid, str, _imageGuid);
					}
				}
			}
		}

		/// <summary>
		/// Set Capture Size
		/// </summary>
		/// <param name='newSize'>
		/// Size.
		/// </param>
	    [System.Obsolete]
		public void SetCaptureSize(int newSize)
		{
			// Zero or negative sizes fall back to 320.
			if (newSize <= 0) {
				GLog.w("Jalsato.ShareDialog#SetCaptureSize - Wrong size, size must be bigger than 0, the new size is default size (320).");
				newSize = 320;
			}
			GLog.d("Jalsato.ShareDialog#SetCaptureSize");
			// Unlike the other members this has no platform check.
			using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.ShareDialogPlugin"))
			{
				using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
				{
					obj_plugin.Call("setCaptureSize", newSize);
				}
			}
		}

		/// <summary>
		/// Capture the screen with size which was set by SetCaptureSize method .
		/// </summary>
		/// <param name='onComplete'>
		/// On complete.
		/// </param>
	    [System.Obsolete]
		public void CaptureScreen(Action<bool> onComplete)
		{
			GLog.d("Jalsato.ShareDialog#CaptureScreen");
			if (Application.platform == RuntimePlatform.Android) {
				// The completion reports true unconditionally once a capture arrives. No false
				// path exists here.
				JalsatoUtility.GetInstance().CaptureScreen(delegate(Texture2D img) {
					_SetImageWithResize(img);
					if (onComplete != null) {
						onComplete(true);
					}
				});
			}
		}

		/// <summary>
		/// Sets the texture pasted onto the message.
		/// </summary>
		/// <param name='image'>
		/// Image (texture2d).
		/// </param>
		private void _SetImage(Texture2D image)
		{
			using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.ShareDialogPlugin"))
			{
				using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
				{
					// The texture must be readable for EncodeToPNG. The PNG bytes are rebuilt as
					// an Android Bitmap for the plugin, which returns a guid for later use in
					// Show.
					byte[] texBytes = image.EncodeToPNG ();
					using (AndroidJavaClass cls_bitmapFactory = new AndroidJavaClass("android.graphics.BitmapFactory"))
					{
						using(AndroidJavaObject obj_image = cls_bitmapFactory.CallStatic<AndroidJavaObject>("decodeByteArray", texBytes, 0, texBytes.Length)) {
							_imageGuid = obj_plugin.Call<string>("setImage", obj_image);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same as _SetImage but uses the plugin's resizing variant, with the size set via
		/// SetCaptureSize.
		/// </summary>
		private void _SetImageWithResize(Texture2D image)
		{
			using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.ShareDialogPlugin"))
			{
				using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
				{
					byte[] texBytes = image.EncodeToPNG ();
					using (AndroidJavaClass cls_bitmapFactory = new AndroidJavaClass("android.graphics.BitmapFactory"))
					{
						using(AndroidJavaObject obj_image = cls_bitmapFactory.CallStatic<AndroidJavaObject>("decodeByteArray", texBytes, 0, texBytes.Length)) {
							_imageGuid = obj_plugin.Call<string>("setImageWithResize", obj_image);
						}
					}
				}
			}
		}
		/// <summary>
		/// Show dialog.
		/// </summary>
		/// <param name='parameters'>
		/// Parameters.
		/// </param>
		/// <param name='onOpened'>
		/// On dialog is opened.
		/// </param>
		/// <param name='onClosed'>
		/// On dialog is closed.
		/// </param>
		public static void Show(Hashtable parameters, Action<string> onOpened, Action<string> onClosed)
		{
			var dialog = new ShareDialog{ parameters = parameters};
			dialog.Show(onOpened, onClosed);
		}

		/// <summary>
		/// Show dialog; with capture, a capture of the screen is its image.
		/// </summary>
		public static void Show(Hashtable parameters, bool capture, Action<string> onOpened, Action<string> onClosed)
		{
			var dialog = new ShareDialog{ parameters = parameters};
			if (capture) {
				dialog.CaptureScreen(delegate(bool done) {
					dialog.Show(onOpened, onClosed);
				});
			} else {
				dialog.Show(onOpened, onClosed);
			}
		}

		/// <summary>
		/// Dismiss dialog.
		/// </summary>
		public static void Dismiss()
		{
			GLog.d("Jalsato.ShareDialog#Dismiss");
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass cls_player = new AndroidJavaClass("net.jalsato.asdk.unity.ShareDialogPlugin"))
				{
					using (AndroidJavaObject obj_plugin = cls_player.CallStatic<AndroidJavaObject>("getInstance"))
					{
						obj_plugin.Call("dismiss");
					}
				}
			}
		}
	}
}
