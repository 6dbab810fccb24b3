using UnityEngine;
//デバッグメニュー
public class DebugMenu : MonoBehaviour {
}
