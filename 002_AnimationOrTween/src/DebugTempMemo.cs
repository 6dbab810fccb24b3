/*
 * Keeps a free-text memo string in a public field and defines no methods.
 */
using UnityEngine;

/// <summary>
/// デバッグ用臨時メモ
/// </summary>
[AddComponentMenu("PJK/Debug/Memo")]
public class DebugTempMemo : MonoBehaviour
{
	public string _memos	= string.Empty;
}
