/*
 * Confirmation dialog driven by a JSONlink. setWindow stores the link and disables every other
 * enabled BoxCollider in the scene, remembering them. It then fills the text and buttons, using
 * the single OK button when the link has no negative message. OKButton and NGButton each accept
 * one press: they play a sound, re-enable the remembered colliders, run the link on OK, and
 * broadcast the OUT animation. Awake broadcasts IN, and reachAnimationEnd destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemGeneralWindow : MonoBehaviour {
	private List<BoxCollider> _colliders;
	public GameObject _confirmText;
	public GameObject _okButton;
	public GameObject _ngButton;
	public GameObject _okButtonSingle;
	public GameObject _okButtonSE;
	public GameObject _ngButtonSE;
	private bool _lock = false;
	private JSONlink _link;
	
	private bool _se_ok_mode = false;
	public void setWindow(GameObject obj, JSONlink link) {
		_link = link;
		_se_ok_mode = false;
		// With a missing button reference it returns after storing the link, so no colliders are
		// disabled and no text is set.
		if (_confirmText == null || _okButton == null || _ngButton == null || _okButtonSingle == null) {
			return;
		}
		BoxCollider buttonCollider1 = _okButton.GetComponent<BoxCollider>();
		BoxCollider buttonCollider2 = _ngButton.GetComponent<BoxCollider>();
		BoxCollider buttonCollider3 = _okButtonSingle.GetComponent<BoxCollider>();
		// Needs an object named window_general_parts_bg in the scene; its collider stays enabled
		// along with the buttons.
		GameObject bgImage = GameObject.Find("window_general_parts_bg");
		BoxCollider colliderBG = bgImage.GetComponent<BoxCollider>();
		BoxCollider[] colliders = FindObjectsOfType(typeof(BoxCollider)) as BoxCollider[];
		_colliders = new List<BoxCollider>();
		foreach (BoxCollider col in colliders) {
			// Only colliders that were enabled are recorded, so colliderReset re-enables just
			// those and leaves ones disabled elsewhere alone.
			if (col.enabled == true && col != buttonCollider1 && col != buttonCollider2 && col != buttonCollider3 && col != colliderBG) {
				col.enabled = false;
				_colliders.Add(col);
			}
		}
		UILabel confirm_label = _confirmText.GetComponent<UILabel>();
		if(confirm_label != null) {
			confirm_label.text = link.confirm.confirm_msg;
		}
		if(string.IsNullOrEmpty(link.confirm.negative_msg) == true) {
			UILabel ok_label_single = _okButtonSingle.GetComponentInChildren<UILabel>();
			if(ok_label_single != null) {
				ok_label_single.text = link.confirm.positive_msg;
			}
			_okButton.active = false;
			_ngButton.active = false;
		}
		else {
			UILabel ok_label = _okButton.GetComponentInChildren<UILabel>();
			if(ok_label != null) {
				ok_label.text = link.confirm.positive_msg;
			}
			UILabel ng_label = _ngButton.GetComponentInChildren<UILabel>();
			if(ng_label != null) {
				ng_label.text = link.confirm.negative_msg;
			}
			_okButtonSingle.active = false;
		}
		// Type 1 swaps the sounds. With one button, OK plays se_cancel; with two buttons, both OK
		// and NG play se_enter.
		if(link.confirm.type == 1) {
			_se_ok_mode = true;
		}
	}
	void Awake() {
		BroadcastMessage (utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.IN, SendMessageOptions.DontRequireReceiver);
	}
	public void OKButton() {
		// _lock is never cleared, so the window takes only one OK or NG press.
		if(_lock == true) {
			return;
		}
		_lock = true;
		SystemPlaySE se = gameObject.AddComponent<SystemPlaySE>();
		if(_se_ok_mode == true && _okButtonSingle.active == true) {
			se._seNo = SystemSound.enmPrefabsSE.se_cancel;
		}
		else {
			se._seNo = SystemSound.enmPrefabsSE.se_enter;
		}
		se.playSound();
		colliderReset();
		if(_link != null) {
			_link.doJump();
		}
		BroadcastMessage(utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.OUT, SendMessageOptions.DontRequireReceiver);
	}
	public void NGButton() {
		if(_lock == true) {
			return;
		}
		_lock = true;
		SystemPlaySE se = gameObject.AddComponent<SystemPlaySE>();
		if(_se_ok_mode == true) {
			se._seNo = SystemSound.enmPrefabsSE.se_enter;
		}
		else {
			se._seNo = SystemSound.enmPrefabsSE.se_cancel;
		}
		se.playSound();
		colliderReset();
		BroadcastMessage(utlVirtualAreaAnimation._gFuncName, utlVirtualAreaAnimation.TYPE.OUT, SendMessageOptions.DontRequireReceiver);
	}
	void reachAnimationEnd() {
		Object.DestroyImmediate(gameObject);
	}
	public void colliderReset() {
		if(_colliders != null) {
			foreach (BoxCollider c in _colliders) {
				if(c != null) {
					c.enabled = true;
				}
			}
		}
	}
}
