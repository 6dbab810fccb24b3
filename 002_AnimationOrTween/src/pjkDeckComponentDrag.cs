/*
 * Moves a dragged card as NGUI drag events arrive. By default it adds each drag delta to the local
 * position; after setBeginPosition it places the card at the last touch's world point instead.
 * Start binds the handlers on the UIEventListener, a drop or press release destroys the component,
 * and OnDestroy unbinds them.
 */
using UnityEngine;


[RequireComponent(typeof(UIEventListener))]
public class pjkDeckComponentDrag : MonoBehaviour {

	bool bDiffMode;

	/// <summary>
	/// Local-space lift for cards without pjkDeckCardGearSkill in touch mode, so they sit 66 units
	/// above the touch.
	/// </summary>
	readonly float _card_shift_height	= 66f;

	void Start() {
		UIEventListener thisButton = gameObject.GetComponent<UIEventListener>();

		if(thisButton == null) {
			this.enabled = false;
		} else {
			// Plain assignment replaces any handlers already on the listener.
			thisButton.onDrag		= dragCard;
			thisButton.onDrop		= dropCard;
			thisButton.onPress		= pressOffCard;
		}
	}

	void Update() {
	}

	/// <summary>
	/// Nothing here switches back to delta mode.
	/// </summary>
	public void setBeginPosition() {
		bDiffMode = true;
	}

	//	DragCard
	public void dragCard(GameObject go, Vector2 delta) {
		if(!bDiffMode) {
			go.transform.localPosition = new Vector3(	go.transform.localPosition.x + delta.x,
				go.transform.localPosition.y + delta.y,
				go.transform.localPosition.z );
		} else {
			Camera currentCamera 	= pjkDeckSystem.getSameSceneCamera(gameObject);
			if(currentCamera == null) {
				return;
			}

			// Null when the camera has no parent, which ends this drag step.
			GameObject goParentRoot	= getRootInfo(currentCamera.transform.gameObject);
			if(goParentRoot == null) {
				return;
			}

			UICamera.MouseOrTouch touch = UICamera.lastTouch;
			if (touch == null) {
				return;
			}

			Vector3 mousePosition		= new Vector3(touch.pos.x, touch.pos.y, 0f);
			Vector3 dragPosition		= currentCamera.ScreenToWorldPoint(mousePosition);
			if(this.transform.parent) {
				// Keeps the card in its parent's depth plane rather than the camera's.
				dragPosition.z 			= this.transform.parent.transform.position.z;
			} else {
				dragPosition.z 			= 0f;
			}
			go.transform.position 		= dragPosition;

			pjkDeckCardGearSkill skill	= go.GetComponent<pjkDeckCardGearSkill>();
			if(skill == null) {
				go.transform.localPosition	= new Vector3(	go.transform.localPosition.x,
					go.transform.localPosition.y + _card_shift_height,
					go.transform.localPosition.z );
			}

		}
	}

	//	DropCard
	public void dropCard(GameObject go, GameObject obj) {
		DestroyImmediate(this);
	}

	//	OffCard
	public void pressOffCard(GameObject go, bool isPress) {

		// The press-down event is ignored; only the release ends the drag.
		if(isPress == false) {
			DestroyImmediate(this);
		}
	}

	void OnDestroy() {
		// The listener outlives this component, so its callbacks are taken back.
		UIEventListener thisButton = gameObject.GetComponent<UIEventListener>();
		if(thisButton != null) {
			thisButton.onDrag		-= dragCard;
			thisButton.onDrop		-= dropCard;
			thisButton.onPress		-= pressOffCard;
		}
	}

	GameObject getRootInfo(GameObject obj) {
		if(obj == null) {
			return null;
		}

		if(obj.transform.parent == null) {
			return null;
		}

		return obj.transform.parent.gameObject;
	}
}
