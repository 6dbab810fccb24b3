using UnityEngine;

/// <summary>
/// フレームレート制御: the rate is _gCurrentRate, raised for the frame whenever _isBoost was set
/// (by a scroll being dragged).
/// </summary>
public class utlUIFrameRateController : MonoBehaviour
{
	public enum FrameRate
	{
		Default = 30,
	}

	private static readonly int _gBoostRate = 60;

	public static FrameRate _gCurrentRate = FrameRate.Default;
	public static bool _isBoost = false;

	void LateUpdate()
	{
		Application.targetFrameRate = _isBoost ? _gBoostRate : (int)_gCurrentRate;
		_isBoost = false;
	}
}
