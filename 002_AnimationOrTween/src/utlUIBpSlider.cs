using UnityEngine;

/// <summary>
/// BPスライダー（JSON slide_bar）: drag sideways to choose how much BP to use, from 0 up to
/// limit (and never above _max). The UISlider shows value / _max, the UILabel the value, and every
/// change is pushed to the link targets as param_name.
/// Inside a utlUIFullScroll the drag comes from the scroll (raw screen pixels) while the slider
/// can move (isMoveSlider), so the page does not scroll then.
/// </summary>
public class utlUIBpSlider : MonoBehaviour
{
	public int _max;					// 目盛りの最大値
	public UISlider _slider;			// 値のバー（未設定ならこのオブジェクトのUISlider）
	public UILabel _label;				// 値の表示（未設定ならこのオブジェクト以下のUILabel）

	private int _limit = 0;				// 選べる上限
	private int _value = 0;				// 今の値
	private float _dragValue = 0.0f;	// ドラッグ中の値（端数あり）
	private string[] _link_target;
	private string _param_name;

	void Awake()
	{
		if (_slider == null)
		{
			_slider = gameObject.GetComponent<UISlider>();
		}
		if (_label == null)
		{
			_label = gameObject.GetComponentInChildren<UILabel>();
		}
	}

	/// <summary>
	/// JSONのデータで初期化する（obj.source = 初期値）
	/// </summary>
	public void setBpSlider(JSONslide_bar bar)
	{
		_limit = bar.limit;
		_link_target = bar.link_target;
		_param_name = bar.param_name;

		if (_label != null)
		{
			JSONtext.replaceLabel(_label, bar.font_type);
			if (bar.font_size != 0) _label.transform.localScale = new Vector3(bar.font_size, bar.font_size, 0.0f);
			if (bar.color != null) _label.color = bar.color;
		}

		int value = 0;
		if (bar.obj != null && !string.IsNullOrEmpty(bar.obj.source))
		{
			value = int.Parse(bar.obj.source);
		}
		// JSONslide_bar pushes obj.source to the links itself; here the value is only shown.
		_value = Mathf.Clamp(value, 0, getTop());
		_dragValue = _value;
		updateView();
	}

	/// <summary>
	/// スライダーを動かせるか（選べる値が2つ以上ある）
	/// </summary>
	public bool isMoveSlider()
	{
		return enabled && getTop() > 0;
	}

	//選べる最大値
	private int getTop()
	{
		return Mathf.Max(Mathf.Min(_limit, _max), 0);
	}

	//ドラッグ（delta は画面のピクセル）
	void OnDrag(Vector2 delta)
	{
		if (!isMoveSlider() || _slider == null || _slider.fullSize.x <= 0.0f)
		{
			return;
		}
		// Pixels to UI units, then the bar's full width is _max.
		float units = delta.x * utlUIAutoRoot._gWidthRate;
		_dragValue = Mathf.Clamp(_dragValue + units * _max / _slider.fullSize.x, 0.0f, getTop());

		int value = Mathf.RoundToInt(_dragValue);
		if (value != _value)
		{
			_value = value;
			updateView();
			JSON_common.setPramToTargetLink(_link_target, _param_name, _value.ToString());
		}
	}

	private void updateView()
	{
		if (_slider != null)
		{
			_slider.sliderValue = (_max > 0) ? (float)_value / _max : 0.0f;
		}
		if (_label != null)
		{
			_label.text = _value.ToString();
		}
	}
}
