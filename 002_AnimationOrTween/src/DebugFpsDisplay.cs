using UnityEngine;

//デバッグ用FPS表示
[AddComponentMenu("Mobile/Debug/FPSDisplay")]
public class DebugFpsDisplay : MonoBehaviour {
}
