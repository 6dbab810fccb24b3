using UnityEngine;

/// <summary>
/// カウンター: every _delta_submit_sec seconds the value moves by _step towards _limit (and stops
/// there), and the UILabel on this object shows it. JSONcounter sets the values.
/// </summary>
public class utlUICounter : MonoBehaviour
{
	public float _value;				// 今の値
	public int _limit;					// ここまで増える（_stepが負ならここまで減る）
	public int _step;					// 1回の増減量
	public int _delta_submit_sec = 1;	// 増減の間隔（秒）

	private float _time = 0.0f;
	private UILabel _label;

	void Awake()
	{
		_label = gameObject.GetComponent<UILabel>();
	}

	void Update()
	{
		if (_delta_submit_sec <= 0 || !canStep())
		{
			// The interval starts over once the value can move again.
			_time = 0.0f;
			return;
		}

		_time += Time.deltaTime;
		while (_time >= _delta_submit_sec && canStep())
		{
			_time -= _delta_submit_sec;
			if (_step > 0)
			{
				_value = Mathf.Min(_value + _step, _limit);
			}
			else
			{
				_value = Mathf.Max(_value + _step, _limit);
			}
			if (_label != null)
			{
				_label.text = ((int)_value).ToString();
			}
		}
	}

	private bool canStep()
	{
		return (_step > 0 && _value < _limit) || (_step < 0 && _value > _limit);
	}
}
