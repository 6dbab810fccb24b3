using UnityEngine;

/// <summary>
/// 呼び出し表示: the message of a call-out (JSONCall plays the IN animations and hands the text
/// over with Reset).
/// </summary>
public class utlUICall : MonoBehaviour
{
	// メッセージを出すラベル（未設定ならこのオブジェクト以下の最初のUILabel）
	public UILabel _label;

	/// <summary>
	/// メッセージを差し替える
	/// </summary>
	public void Reset(string msg)
	{
		if (_label == null)
		{
			// The call-out may still be hidden, so hidden labels count too.
			UILabel[] labels = GetComponentsInChildren<UILabel>(true);
			if (labels.Length > 0)
			{
				_label = labels[0];
			}
		}
		if (_label != null)
		{
			_label.text = msg;
		}
	}
}
