/*
 * Turns touch presses and drags on this object's collider into movement of a camera over a content
 * area, so the collider acts as the visible window onto larger content. Press and drag events fill
 * `camMove`. Each `Update` first holds back small movements until they pass the drag threshold,
 * then moves the camera, adds release inertia, and eases the view back inside the content bounds.
 * Last, it refreshes the scroll bar value, size and alpha. While a press is active, the control
 * under the touch gets the press and click messages, and those stop once a real drag starts.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("PJK/UI/UIFullScroll")]
public class utlUIFullScroll : MonoBehaviour
{
	public enum Arrangement
	{
		Free,
		Horizontal,
		Vertical,
	};

	public enum ShowScrollBar
	{
		Always,
		OnlyIfNeeded,
		WhenDragging,
	};

	/// <summary>
	/// Kind of control found under the touch; it decides which messages are forwarded to that
	/// control and which are held back.
	/// </summary>
	private enum SelectObjectType
	{
		Button,
		Checkbox,
		Input,
		Banner,
		BpSlider,
		PopupList,
		PagingList,
	};

	public GameObject objCamera;
	/// <summary>
	/// Top-left corner of the content in the camera's local space; content extends right in x and
	/// down in y from here.
	/// </summary>
	public Vector2 scrollPos = new Vector2(-320f, 480f);
	public Vector2 scrollSize = Vector2.zero;
	/// <summary>
	/// Private and never reassigned here, so the scroll always runs vertically: x is pinned and
	/// only y moves.
	/// </summary>
	Arrangement arrangement = Arrangement.Vertical;
	ShowScrollBar showScrollBar = ShowScrollBar.WhenDragging;
	private UIScrollBar scrollBarH;
	public UIScrollBar scrollBarV;
	/// <summary>
	/// Distance the pointer must travel on the scroll axis before a press counts as a drag rather
	/// than a tap.
	/// </summary>
	public float dragCheckLength = 6.0f;

	bool pressMode;
	bool bDrag;
	float camMoveTime;
	/// <summary>
	/// Pending offset still needed to bring the view back inside the content bounds; `Correction`
	/// applies it bit by bit.
	/// </summary>
	Vector2 correction = Vector2.zero;
	/// <summary>
	/// Holds the pending correction during a press so that a tap without dragging can restore it on
	/// release.
	/// </summary>
	Vector2 correctionStack = Vector2.zero;
	Vector3 camPosInit = Vector3.zero;
	/// <summary>
	/// Camera movement gathered from drag events since the last `Update`; it is the negated pointer
	/// delta, so content follows the finger.
	/// </summary>
	Vector2 camMove = Vector2.zero;
	/// <summary>
	/// Movement applied in the previous frame, kept to derive the fling velocity on release.
	/// </summary>
	Vector3 camMoveOld = Vector3.zero;
	Vector2 camVelocity = Vector2.zero;
	GameObject selectInObj;
	bool selectInObjEnabled = true;
	SelectObjectType selectObjectType;
	Vector2 dragLength = Vector2.zero;
	List<utlUICloseUpList> uiCloseUpList;
	/// <summary>
	/// True until the end of the next `Update`, so the scroll bar alpha snaps to its target instead
	/// of fading.
	/// </summary>
	bool bReset = true;
	/// <summary>
	/// When set, out-of-bounds offsets are applied in one step instead of being eased.
	/// </summary>
	bool bLimit = false;
	bool bSlip = true;
	bool bCorrectionAdjust = false;
	float correctionTimer = 0.0f;
	float correctionTimerMax = 5.0f;
	float correctionRateMin = 0.02f;
	float correctionRateMax = 0.2f;
	bool slipMode = false;
	float slipTimer = 0.0f;
	float slipTimerMax = 0.3f;
	float slipLengthRate = 0.05f;
	readonly float slipLimitSpeed = 720f;

	/// <summary>
	/// Places the vertical bar at half the scaled design height and stretches it by the same aspect
	/// rate. For example, a height of 960 at rate 1.0 puts it at y 480.
	/// </summary>
	private void adjustScrollBarV()
	{
		if (scrollBarV == null)
		{
			return;
		}

		float videv_scale = utlUIAutoRoot._gVAspectDiffRate;
		float videv_height = utlUICommon._orignalHeight * videv_scale;
		float videv_offset = videv_height / 2.0f;
		scrollBarV.transform.localPosition = new Vector3(scrollBarV.transform.localPosition.x, videv_offset, scrollBarV.transform.localPosition.z);
		scrollBarV.transform.localScale = new Vector3(scrollBarV.transform.localScale.x, videv_scale, scrollBarV.transform.localScale.z);
	}

	void Start()
	{
		UIEventListener listener = UIEventListener.Get(gameObject);
		listener.onPress = this.OnAreaPress;
		listener.onDrag = this.OnAreaDrag;

		if (objCamera == null && gameObject.GetComponent<Camera>())
			objCamera = gameObject;
		if (objCamera != null) camPosInit = objCamera.transform.localPosition;

		adjustScrollBarV();

		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			// The collider height is scaled by the global UI ratio. The content size is then
			// raised to at least the collider size, which keeps bar sizes at 1 or below.
			box.size = new Vector3(box.size.x, box.size.y * utlUIAutoRoot._gScaleRatio, box.size.z);
			if (scrollSize.x < box.size.x) scrollSize.x = box.size.x;
			if (scrollSize.y < box.size.y) scrollSize.y = box.size.y;
		}

		// Clamps the starting camera position into bounds before the first frame.
		MoveCamera(CollisionBox());

		SetScrollPos();
		SetScrollSize();
		SetScrollAlpha();
		selectInObj = null;
	}

	void Update()
	{
		// Runs before `MoveCamera` so that movement under the threshold is absorbed and never
		// reaches the camera.
		CheckDrag();

		MoveCamera(camMove);
		camMoveOld = camMove;
		camMove = Vector2.zero;

		Slip();
		Correction();

		SetScrollPos();
		SetScrollSize();
		SetScrollAlpha();
		if (bReset)
		{
			bReset = false;
		}
	}

	/// <summary>
	/// While pressed and not yet dragging, it moves each frame's `camMove` into `dragLength` and
	/// zeroes it, so the view stays put. For example, frames moving 2, 3 and 2 give a `dragLength`
	/// of 7, which beats 6. On the next call `bDrag` is set, and that frame's movement goes
	/// through. The absorbed 7 units are never applied. With `Free` arrangement the threshold is
	/// never reached.
	/// </summary>
	private void CheckDrag()
	{
		if (!pressMode)
		{
			return;
		}

		if (bDrag)
		{
			return;
		}

		bool timeout = false;

		if (arrangement == Arrangement.Horizontal)
		{
			timeout = Mathf.Abs(dragLength.x) > dragCheckLength;
		}
		else if (arrangement == Arrangement.Vertical)
		{
			timeout = Mathf.Abs(dragLength.y) > dragCheckLength;
		}

		if (timeout)
		{
			bDrag = true;
			DisableButtonMessage();
		}
		else
		{
			dragLength += camMove;
			camMove = Vector2.zero;
		}
	}

	private void Slip()
	{
		if (!bSlip)
		{
			return;
		}

		if (objCamera == null)
		{
			return;
		}

		if (pressMode)
		{
			slipTimer = 0.0f;
			slipMode = false;
		}
		else if (slipTimer < slipTimerMax && camVelocity.y != 0f)
		{
			// Inertia after release lasts `slipTimerMax` seconds and only starts when there is
			// vertical velocity. The velocity is clamped to ±720 and fades linearly. For example,
			// 1000 is clamped to 720, and at t=0.1 the move is 720 × 0.05 × 0.667 ≈ 24 units. That
			// amount is applied per frame and is not scaled by frame time.
			slipTimer = slipTimer + Time.deltaTime;

			if (slipTimer >= slipTimerMax)
			{
				slipTimer = slipTimerMax;
				camVelocity = Vector2.zero;
				slipMode = false;
				return;
			}

			float num = 1f - slipTimer / slipTimerMax;
			Vector2 vector = new Vector2();

			if (arrangement == Arrangement.Horizontal)
			{
				float curSpeed = camVelocity.x;
				if (curSpeed > this.slipLimitSpeed) {
					curSpeed = this.slipLimitSpeed;
				}
				if (curSpeed < -this.slipLimitSpeed) {
					curSpeed = -this.slipLimitSpeed;
				}
				vector.x = curSpeed * slipLengthRate * num;
				vector.y = 0f;
			}
			else if (arrangement == Arrangement.Vertical)
			{
				float curSpeed = camVelocity.y;
				if (curSpeed > this.slipLimitSpeed) {
					curSpeed = this.slipLimitSpeed;
				}
				if (curSpeed < -this.slipLimitSpeed) {
					curSpeed = -this.slipLimitSpeed;
				}
				vector.x = 0f;
				vector.y = curSpeed * slipLengthRate * num;
			}

			MoveCamera(vector);
			slipMode = true;
		}
		else
		{
			slipMode = false;
		}
	}

	/// <summary>
	/// If an eased correction was running, applies whatever of it remains at once, then restarts
	/// the easing timer.
	/// </summary>
	void resetCorrectionAdjust()
	{
		if (bCorrectionAdjust)
		{
			MoveCamera(correction);
		}
		bCorrectionAdjust = false;
		correctionTimer = 0.0f;
	}

	/// <summary>
	/// Returns this frame's share of the pending correction. x is applied in full; y is scaled by 1
	/// − t/5, clamped to [0.02, 0.2]. For the first 4 seconds the rate stays at 0.2, so a 100-unit
	/// gap closes by 20, then 16, then 12.8. After 5 seconds the rest is returned whole.
	/// </summary>
	Vector2 updateCorrectionAdjust()
	{
		Vector2 vector;

		bCorrectionAdjust = true;
		correctionTimer += Time.deltaTime;
		if (correctionTimer >= correctionTimerMax)
		{
			bCorrectionAdjust = false;
			correctionTimer = correctionTimerMax;
			vector = correction;
		}
		else
		{
			float num = 1f - correctionTimer / correctionTimerMax;
			if (num > correctionRateMax)
			{
				num = correctionRateMax;
			}
			if (num < correctionRateMin)
			{
				num = correctionRateMin;
			}
			vector = correction;
			vector.Scale(new Vector2(1f, num));
		}

		return vector;
	}

	/// <summary>
	/// While pressed, applies any ongoing correction at once and clamps instantly if `bLimit` is
	/// set. While slipping, it only re-measures the overshoot. Otherwise it applies a step and
	/// subtracts it from `correction`, so the pending offset reaches zero.
	/// </summary>
	private void Correction()
	{
		if (objCamera == null)
		{
			return;
		}

		if (pressMode)
		{
			if (bLimit)
			{
				BoxCollider box = GetComponent<BoxCollider>();
				if (box != null)
				{
					MoveCamera(CollisionBox());
				}
			}
			resetCorrectionAdjust();
		}
		else if (slipMode)
		{
			correction = CollisionBox();
			resetCorrectionAdjust();
		}
		else
		{
			Vector2 vector;
			if (bLimit)
			{
				vector = correction;
			}
			else
			{
				vector = updateCorrectionAdjust();
			}
			MoveCamera(vector);
			correction -= vector;
		}
	}

	/// <summary>
	/// On the first press it stops inertia, finds and notifies the touched control, and parks the
	/// pending correction. On release it restores the correction, or after a drag re-measures it
	/// and derives the fling velocity.
	/// </summary>
	void OnAreaPress(GameObject go, bool state)
	{
		if (objCamera == null)
		{
			return;
		}

		if (state && !pressMode)
		{
			camVelocity = Vector2.zero;

			SetHitObject();
			BackupButtonMessage();
			SendPressMessage(true);
			bDrag = false;
			dragLength = Vector2.zero;

			pressMode = true;
			correctionStack = correction;
			correction = Vector2.zero;

			utlUIFrameRateController._isBoost = true;
		}
		else if (!state)
		{
			correction = correctionStack;
			if (bDrag)
			{
				correction = Vector2.zero;

				BoxCollider box = GetComponent<BoxCollider>();
				if (box != null)
					correction  = CollisionBox();

				// Velocity is the last frame's movement divided by the last drag frame's time. An
				// axis that is out of bounds or off the scroll direction gets no fling.
				camVelocity = camMoveTime == 0 ? camMoveOld : camMoveOld / camMoveTime;

				if (correction.x != 0f)
				{
					camVelocity.x = 0f;
				}
				if (correction.y != 0f)
				{
					camVelocity.y = 0f;
				}
				if (arrangement == Arrangement.Horizontal)
				{
					camVelocity.y = 0f;
				}
				if (arrangement == Arrangement.Vertical)
				{
					camVelocity.x = 0f;
				}
			}
			camMove = Vector2.zero;

			ResetHitObject();
			bDrag = false;
			pressMode = false;
		}
	}

	/// <summary>
	/// While a slider under the touch is moving, the raw delta goes to the slider and the scroll
	/// does not move. Otherwise the delta is scaled by the global width rate.
	/// </summary>
	void OnAreaDrag(GameObject go, Vector2 delta)
	{
		if (objCamera == null)
		{
			return;
		}

		if (!pressMode)
		{
			return;
		}

		utlUIFrameRateController._isBoost = true;

		/* 1ライナーの移動処理に関係なく動かす */
		if( selectInObj != null ){
			if( selectObjectType == SelectObjectType.BpSlider ){
				utlUIBpSlider scbpcntrl = selectInObj.GetComponent<utlUIBpSlider>();

				if(scbpcntrl && scbpcntrl.isMoveSlider()){
					camMove = Vector2.zero;
					selectInObj.SendMessage("OnDrag", delta);
					return;
				}
			}
		}
		/* ここまで */

		delta.Scale(new Vector2(utlUIAutoRoot._gWidthRate,utlUIAutoRoot._gWidthRate));

		if (selectInObj != null)
		{
			// Once a sideways drag passes the threshold before any vertical drag starts, the delta
			// is forwarded to the banner or paging list and its y is dropped. This stops
			// `dragLength.y` from growing, so the page does not scroll.
			if (selectObjectType == SelectObjectType.PagingList)
			{
				if (!bDrag && Mathf.Abs(dragLength.x) > dragCheckLength)
				{
					utlUIPagingList ui = selectInObj.GetComponent<utlUIPagingList>();
					if(ui) ui.SendMessage("OnDrag", delta);
					delta.y = 0f;
				}
			}

			if (selectObjectType == SelectObjectType.Banner)
			{
				if (!bDrag && Mathf.Abs(dragLength.x) > dragCheckLength)
				{
					utlUIBanner ui = selectInObj.GetComponent<utlUIBanner>();
					if(ui) ui.SendMessage("OnDrag", delta);
					delta.y = 0f;
				}
			}
		}

		camMove -= delta;
		camMoveTime = Time.deltaTime;
	}

	/// <summary>
	/// Adds the move on free axes. An axis that does not scroll is pinned to the content centre,
	/// e.g. x = scrollPos.x + width/2 when vertical.
	/// </summary>
	private void MoveCamera(Vector2 move)
	{
		if (objCamera == null)
		{
			return;
		}

		Vector3 pos = objCamera.transform.localPosition;
		Vector2 sc = GetAllScrollSize();
		if (arrangement != Arrangement.Vertical)
		{
			pos.x += move.x;
		}
		else
		{
			pos.x = scrollPos.x + sc.x * 0.5f;
		}
		if (arrangement != Arrangement.Horizontal)
		{
			pos.y += move.y;
		}
		else
		{
			pos.y = scrollPos.y - sc.y * 0.5f;
		}

		objCamera.transform.localPosition = pos;
	}

	/// <summary>
	/// Returns the offset that pushes the view rectangle, centred on the camera with half the
	/// collider size, back inside the content. For example, content top at 480 and view half-height
	/// 480 with the camera at 100 puts the view top at 580, giving y −100.
	/// </summary>
	private Vector2 CollisionBox()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			return Vector2.zero;
		}

		if (objCamera == null)
		{
			return Vector2.zero;
		}

		Vector3 center = box.size * 0.5f;
		Vector3 pos = objCamera.transform.localPosition;
		Vector2 sc = GetAllScrollSize();
		Vector2 result = Vector2.zero;

		if (pos.x - center.x < scrollPos.x)
		{
			result.x += scrollPos.x - (pos.x - center.x);
		}
		if (pos.x + center.x > scrollPos.x + sc.x)
		{
			result.x += (scrollPos.x + sc.x) - (pos.x + center.x);
		}

		// When the content is shorter than the scaled screen, the bounds cannot both hold. A view
		// top above the content top brings the view bottom to the content bottom. A view bottom
		// below the content bottom brings the view top to the content top.
		if (sc.y >= utlUICommon._orignalHeight * utlUIAutoRoot._gScaleRatio)
		{
			if (pos.y + center.y > scrollPos.y)
			{
				result.y += scrollPos.y - (pos.y + center.y);
			}
			if (pos.y - center.y < scrollPos.y - sc.y)
			{
				result.y += (scrollPos.y - sc.y) - (pos.y - center.y);
			}
		}
		else
		{
			if (pos.y - center.y < scrollPos.y - sc.y)
			{
				result.y += scrollPos.y - (pos.y + center.y);
			}
			else if (pos.y + center.y > scrollPos.y)
			{
				result.y += scrollPos.y - (sc.y) - (pos.y - center.y);
			}
		}

		return result;
	}

	/// <summary>
	/// The scroll value is the distance scrolled past the content top divided by the scrollable
	/// range. For example, with a top of 480, content 1960 and view 960, a camera at y −1000 gives
	/// 1000/1000 = 1. A zero range gives 0.
	/// </summary>
	private void SetScrollPos()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			return;
		}

		if (objCamera == null)
		{
			return;
		}

		Vector3 center = box.size / 2;
		Vector3 pos = objCamera.transform.localPosition;
		Vector2 sc = GetAllScrollSize();

		if (scrollBarH != null)
		{
			float num = (pos.x - center.x) - scrollPos.x;
			float num2 = sc.x - box.size.x;

			scrollBarH.scrollValue = num2 != 0 ? num / num2 : 0f;
		}

		if (scrollBarV != null)
		{
			float num = scrollPos.y - (pos.y + center.y);
			float num2 = sc.y - box.size.y;
			scrollBarV.scrollValue = num2 != 0 ? num / num2 : 0f;
		}
	}

	/// <summary>
	/// Bar size is the visible share of the content, e.g. 960/1960 ≈ 0.49.
	/// </summary>
	private void SetScrollSize()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			return;
		}

		if (objCamera == null)
		{
			return;
		}

		Vector2 sc = GetAllScrollSize();

		if (scrollBarH != null)
		{
			scrollBarH.barSize = box.size.x / sc.x;
		}

		if (scrollBarV != null)
		{
			scrollBarV.barSize = box.size.y / sc.y;
		}
	}

	/// <summary>
	/// `Always` fades the bars in at 6 per second. Other modes fade in at 6 per second while
	/// `isScrollH/V` holds and out at 3 per second otherwise, so hiding takes about a third of a
	/// second. `bReset` skips the fade.
	/// </summary>
	private void SetScrollAlpha()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			return;
		}

		if (objCamera == null)
		{
			return;
		}

		float delta = Time.deltaTime;
		if (showScrollBar == ShowScrollBar.Always)
		{
			if (scrollBarH != null)
			{
				float num = scrollBarH.alpha;
				if (bReset)
				{
					num = 1f;
				}
				else
				{
					num = num + delta * 6;
				}
				num = Mathf.Clamp01(num);
				scrollBarH.alpha = num;
			}

			if (scrollBarV != null)
			{
				float num = scrollBarV.alpha;
				if (bReset)
				{
					num = 1f;
				}
				else
				{
					num = num + delta * 6;
				}
				num = Mathf.Clamp01(num);
				scrollBarV.alpha = num;
			}
		}
		else
		{
			if (scrollBarH != null)
			{
				float num = scrollBarH.alpha;
				if (bReset)
				{
					num = isScrollH() ? 1f : 0f;
				}
				else
				{
					num = num + ((isScrollH() ? 6 : -3) * delta);
				}
				num = Mathf.Clamp01(num);
				scrollBarH.alpha = num;
			}

			if (scrollBarV != null)
			{
				float num = scrollBarV.alpha;
				if (bReset)
				{
					num = isScrollV() ? 1f : 0f;
				}
				else
				{
					num = num + ((isScrollV() ? 6 : -3) * delta);
				}
				num = Mathf.Clamp01(num);
				scrollBarV.alpha = num;
			}
		}
	}

	/// <summary>
	/// In `WhenDragging` mode it returns false unless dragging or still moving; otherwise it checks
	/// that the content is wider than the view.
	/// </summary>
	bool isScrollH()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			return false;
		}

		if (showScrollBar == ShowScrollBar.WhenDragging)
		{
			if (!bDrag && camVelocity.magnitude <= 0.01f)
			{
				return false;
			}
		}

		Vector2 sc = GetAllScrollSize();
		return box.size.x / sc.x < 1f;
	}

	bool isScrollV()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			return false;
		}

		if (showScrollBar == ShowScrollBar.WhenDragging)
		{
			if (!bDrag && camVelocity.magnitude <= 0.01f)
			{
				return false;
			}
		}

		Vector2 sc = GetAllScrollSize();
		return box.size.y / sc.y < 1f;
	}

	/// <summary>
	/// Only buttons, banners and paging lists get press state; checkboxes, inputs, popups and
	/// sliders do not.
	/// </summary>
	void SendPressMessage(bool state)
	{
		if (selectInObj == null)
		{
			return;
		}

		if (selectObjectType != SelectObjectType.Button
		    && selectObjectType != SelectObjectType.Banner
		    && selectObjectType != SelectObjectType.PagingList)
		{
			return;
		}

		selectInObj.SendMessage("OnPress", state);
	}

	/// <summary>
	/// A release after a drag sends no click, so scrolling never triggers a control.
	/// </summary>
	void SendClickMessage()
	{
		if (selectInObj == null)
		{
			return;
		}

		if (bDrag)
		{
			return;
		}

		if (selectObjectType == SelectObjectType.BpSlider)
		{
			return;
		}

		selectInObj.SendMessage("OnClick");
	}

	/// <summary>
	/// Saves the button message's enabled flag only at the first press, so a later disable is not
	/// saved as the value to restore.
	/// </summary>
	void BackupButtonMessage()
	{
		if (!selectInObj) return;
		if (selectObjectType != SelectObjectType.Button) {
			return;
		}

		if(pressMode) {
			return;
		}

		UIButtonMessage UI = selectInObj.GetComponent<UIButtonMessage>();
		if(UI) {
			selectInObjEnabled = UI.enabled;
		}
	}

	void ResetButtonMessage()
	{
		if (!selectInObj) return;
		if (selectObjectType != SelectObjectType.Button)
		{
			return;
		}

		UIButtonMessage UI = selectInObj.GetComponent<UIButtonMessage>();
		if(UI) {
			UI.enabled = selectInObjEnabled;
		}
	}

	/// <summary>
	/// When a drag starts, it disables the button message and sends it a release, so the button
	/// lets go without firing.
	/// </summary>
	void DisableButtonMessage()
	{
		if (!selectInObj) return;
		if (selectObjectType != SelectObjectType.Button)
		{
			return;
		}

		if(! pressMode ) {
			OnAreaPress(gameObject, true);
		}

		UIButtonMessage UI = selectInObj.GetComponent<UIButtonMessage>();
		if(UI) {
			UI.enabled = false;
			UI.SendMessage("OnPress", false);
		}
	}

	/// <summary>
	/// Casts the touch ray against every box collider in the scene within 200 units, skipping the
	/// hide layer. It takes the first one in array order that has a known control component, not
	/// the nearest hit. Component checks run in the order shown.
	/// </summary>
	bool SetHitObject()
	{
		if (objCamera == null)
		{
			return false;
		}

		//全オブジェクト抜いて当たり判定をする
		selectInObj = null;
		BoxCollider[] boxes = FindObjectsOfType(typeof(BoxCollider)) as BoxCollider[];
		if( boxes == null ) {
			return false;
		}

		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		if(touch == null) {
			return false;
		}
		Ray ray = objCamera.GetComponent<Camera>().ScreenPointToRay(touch.pos);

		for (int i = 0, imax = boxes.Length; i < imax; ++i) {
			BoxCollider box = boxes[i];
			if(box == null) {
				continue;
			}

			GameObject go = box.gameObject;
			if(go == null) {
				continue;
			}

			if (go.layer == utlUICommon._gUIHideLayer)
			{
				continue;
			}
			
			RaycastHit hit;
			if (box.Raycast(ray, out hit, 200f))
			{
				if (go.GetComponent<utlUIButtonColor>() != null)
				{
					selectInObj = go;
					selectObjectType = SelectObjectType.Button;
					return true;
				}
				if (go.GetComponent<UICheckbox>() != null)
				{
					selectInObj = go;
					selectObjectType = SelectObjectType.Checkbox;
					return true;
				}
				if (go.GetComponent<utlUICheckbox>() != null)
				{
					selectInObj = go;
					selectObjectType = SelectObjectType.Checkbox;
					return true;
				}
				if (go.GetComponent<utlUIInput>() != null)
				{
					selectInObj = go;
					selectObjectType = SelectObjectType.Input;
					return true;
				}
				if(go.GetComponent<utlUIBanner>() != null) {
					selectInObj = go;
					selectObjectType = SelectObjectType.Banner;
					return true;
				}

				if(go.GetComponent<utlUIBpSlider>() != null) {
					selectInObj = go;
					selectObjectType = SelectObjectType.BpSlider;
					return true;
				}

				if(go.GetComponent<utlUIPopupList>() != null) {
					selectInObj = go;
					selectObjectType = SelectObjectType.PopupList;
					return true;
				}
				if (go.GetComponent<utlUIPagingList>() != null) {
					selectInObj = go;
					selectObjectType = SelectObjectType.PagingList;
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Runs before `bDrag` is cleared in `OnAreaPress`, so `SendClickMessage` still sees whether
	/// the press was a drag.
	/// </summary>
	void ResetHitObject()
	{
		if (selectInObj == null)
		{
			return;
		}

		ResetButtonMessage();

		SendPressMessage(false);
		SendClickMessage();

		selectInObj = null;
	}

	/// <summary>
	/// Content size is the base size plus each registered close-up list's current change, so
	/// expanding items lengthen the scroll range.
	/// </summary>
	private Vector2 GetAllScrollSize()
	{
		if(uiCloseUpList == null) {
			return scrollSize;
		}

		Vector2 result = scrollSize;
		for(int i = 0; i < uiCloseUpList.Count; i++) {
			result += uiCloseUpList[i].GetChgScrollSize();
		}

		return result;
	}

	public void AddUICloseUpList(utlUICloseUpList _scrollSize) {
		if(uiCloseUpList == null) {
			uiCloseUpList = new List<utlUICloseUpList>();
		}

		uiCloseUpList.Add(_scrollSize);
	}

	/// <summary>
	/// Returns the camera to its start position, clamps it into bounds, and makes the bars snap on
	/// the next frame.
	/// </summary>
	public void Reset()
	{
		if(objCamera) {
			objCamera.transform.localPosition = camPosInit;
			MoveCamera(CollisionBox());
		}
		bReset = true;
	}

	/// <summary>
	/// Turns the collider on for IN and off for OUT, so the scroll area only takes touches while
	/// shown; other types leave it as it is.
	/// </summary>
	public void setAnimationTYPE(utlVirtualAreaAnimation.TYPE type)
	{
		BoxCollider box = GetComponent<BoxCollider> ();
		if (box == null)
		{
			return;
		}

		if (type == utlVirtualAreaAnimation.TYPE.IN)
		{
			box.enabled = true;
		}
		else if (type == utlVirtualAreaAnimation.TYPE.OUT)
		{
			box.enabled = false;
		}
	}
}
