/*
 * Opens the SDK share dialog from a button when the checkbox is ticked, and otherwise sends
 * ButtonLinkTrigger straight to the linked object. Start builds the open and close callback
 * delegates, so showShareDialog relies on Start having run. The open callback sets the static
 * _Actived flag, which blocks any further dialog from every instance until the close callback
 * clears it. The close callback also unlocks input and then sends ButtonLinkTrigger, so the link
 * fires after the dialog is closed as well. setParams chooses whether a capture is shared and what
 * message text is sent.
 */
using UnityEngine;
using System.Collections;
using Jalsato;

public class SystemJalsatoSDKShareDialog : MonoBehaviour
{
	private bool _caputure;
	private string _message = "Share Message";
	public utlUILink _link;
	public UICheckbox _checkBox;
	private static bool _Actived = false;
	private System.Action<string> openShareFunc;
	private System.Action<string> closeShareFunc;


	// Use this for initialization
	void Start()
	{
		openShareFunc = new System.Action<string>(openShareFunction);
		closeShareFunc = new System.Action<string>(closeShareFunction);
	}
	
	// Update is called once per frame
	void Update()
	{

	}



	public void setParams (bool capture, string message)
	{
		_caputure = capture;
		_message = message;
	}

	private void openShareFunction (string obj)
	{
		_Actived = true;
	}

	private void closeShareFunction(string obj)
	{
		_Actived = false;
		SceneCommonRequest.unlockEnableInput();
		if (_link != null){
			_link.gameObject.SendMessage("ButtonLinkTrigger");
		}
	}

	/// <summary>
	/// A missing checkbox counts as unchecked, so the dialog is skipped and only the link fires.
	/// </summary>
	private bool IsChecked()
	{
		if (_checkBox == null)
		{
			return false;
		}
		else
		{
			return _checkBox.isChecked;
		}
	}

	public void showShareDialog ()
	{
		if (_Actived){
			return;
		}

		if (IsChecked ()){
			SystemPlaySE seObj = this.GetComponent<SystemPlaySE> ();
			if (seObj) {
				seObj.playSound ();
			}
			System.Collections.Hashtable message = new System.Collections.Hashtable ();
			message.Add ("message", _message);
			// Only the non-capture branch locks input before showing; closeShareFunction unlocks
			// it in both cases.
			if (_caputure) {
				ShareDialog.Show (message, _caputure, openShareFunc, closeShareFunc);
			} else {
				SceneCommonRequest.lockEnableInput();
				ShareDialog.Show (message, openShareFunc, closeShareFunc);
			}
		}else{
			if (_link != null){
				_link.gameObject.SendMessage("ButtonLinkTrigger");
			}
		}
	}
}
