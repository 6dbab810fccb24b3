/*
 * Holds layout values as inspector fields: a 480 by 640 base area, top offsets, and button and
 * text spacing. Also provides the static addUI and removeUI entry points that SystemDummyUI calls
 * from Awake and OnDestroy.
 */
using UnityEngine;

public class SystemDummyUIManager : MonoBehaviour {
	public float TextBaseTop = 0f;
	public float BaseWidth = 480f;
	public float BaseHeight = 640f;
	public float ButtonSpace = -2f;
	public float TextSpace = -6f;
	public float BaseTop = 320f;
	
	// static method
	public static void addUI(GameObject obj) {
	}
	public static void removeUI(GameObject obj) {
	}
	// handler
	void OnDestroy() {
	}
	void OnGUI() {
	}
	
	// add method
	private void addUILocal(GameObject obj) {
	}
	private void removeUILocal(GameObject obj) {
	}
}
