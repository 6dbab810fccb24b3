/*
 * Draws a value-over-maximum gauge by scaling an attached UISlicedSprite and/or UISlider, plus a
 * trailing bar that shows the gap between the previous value and the new one and closes it over
 * time. Values come in through setStatus or the public fields, but Update does nothing until
 * settingCheck has been called. Each frame, Update clamps the value and settingParameter redraws
 * the main bar only when value, max, width or height changed, recording the old value as the
 * trailing bar's start. updateDefGauge then moves the trailing bar by the current animation mode,
 * and updateCashedAnimate stores that mode for the next frame. On resume after an application
 * pause, the trailing bar is advanced by the time spent paused.
 */
using UnityEngine;

[AddComponentMenu("PJK/UI/UIGauge")]
public class utlUIGauge : MonoBehaviour {

	private enum DefGaugeType {
		Sub,
		Add,
	}

	/// <summary>
	/// Sentinel meaning no value has been recorded yet; settingParameter checks it so the very
	/// first value sets no trailing-bar start or direction.
	/// </summary>
	private static readonly float errorValue = -10000.0f;
	/// <summary>
	/// Trailing-bar speed as a fraction of _max per second: with _max 100 it moves 30 units per
	/// second, so crossing the whole bar takes about 3.3 seconds in the default mode.
	/// </summary>
	private static readonly float gaugeSpeedRate = 0.3f;

	public float _max = 100.0f;
	public float _current = 0;
	public float _width = 160.0f;
	public float _height = 12.0f;
	public UISlicedSprite _forGauge = null;
	public UISlicedSprite _defGauge = null;
	/// <summary>
	/// Units per second, recomputed from _max each frame in settingParameter.
	/// </summary>
	private float _gaugeSpeed = 30.0f;
	/// <summary>
	/// Rising value drawn on _forGauge while the gauge fills, stepped toward _current.
	/// </summary>
	private float _addGauge = 0;
	/// <summary>
	/// Falling value drawn on _defGauge while the gauge drains, stepped toward _current.
	/// </summary>
	private float _subGauge = 0;
	/// <summary>
	/// Values seen by the last redraw; settingParameter compares all four with the live fields to
	/// skip frames where nothing changed.
	/// </summary>
	private float _cachedCurrent = errorValue;
	private float _cachedMax = errorValue;
	private float _cachedWidth = errorValue;
	private float _cachedHeight = errorValue;
	/// <summary>
	/// Copy of the previous value taken when a change is detected; the trailing modes snap
	/// _subGauge to _max when this copy exceeds the current _max.
	/// </summary>
	private float _cachedGaugeCurrent = errorValue;
	private float _spriteDefaultWidth = 0;
	private float _spriteDefaultHeight = 0;
	private float _sliderDefaultWidth = 0;
	private float _sliderDefaultHeight = 0;
	/// <summary>
	/// Set on every detected change and cleared once the trailing value reaches _current.
	/// </summary>
	private bool _isDefGaugeMove = false;
	private UISlicedSprite _sprite = null;
	private UISlider _slider = null;
	private bool _isSetting = false;
	/// <summary>
	/// Direction of the last change; it decides which of the two bars shows the moving value.
	/// </summary>
	private DefGaugeType _defType = DefGaugeType.Sub;

	public bool _disableAnimation = false;

	private enum enmAnimateMode{
		GAUGE_ANM_ERROR = -1,
		GAUGE_ANM_NORMAL = 0,
		GAUGE_ANM_EFFECT = 1,
		GAUGE_ANM_ANIMATE = 2,
	};
	/// <summary>
	/// Set through setStatus as an int: 0 steps at _gaugeSpeed, 1 holds the bars still, 2
	/// interpolates over a set time; any other value takes the default branch of updateDefGauge.
	/// </summary>
	enmAnimateMode _eAnimateMode = enmAnimateMode.GAUGE_ANM_NORMAL;
	/// <summary>
	/// Mode of the previous frame, written last in Update; IsSettingStop compares it with
	/// _eAnimateMode.
	/// </summary>
	enmAnimateMode _eCashedAnimageMode = enmAnimateMode.GAUGE_ANM_ERROR;
	private float _AnimateTimeCounter = 0.0f;
	private float _AnimateTimeMax = 0.0f;
	/// <summary>
	/// Trailing value at the moment of the change; the timed mode interpolates from here to
	/// _current.
	/// </summary>
	private float _AnimateValueBegin = 0.0f;
	public float _AnimWaitFrame = 100.0f;	// 演出開始のウェイト時間（１００フレーム を標準）
	public bool _isAnimWait = false;
	private float _AnimWaitTimer = 0.0f;

    /// <summary>
    /// Guards OnApplicationPause so only one pause start is recorded and the resume catch-up runs
    /// once.
    /// </summary>
    private bool m_bResetTime = false;
    System.DateTime _systemFrom;

    void Awake(){
		// With every cache at the sentinel, the first working Update always differs and redraws.
		_cachedMax = errorValue;
		_cachedWidth = errorValue;
		_cachedHeight = errorValue;
		_cachedCurrent = errorValue;
		_cachedGaugeCurrent = errorValue;

		_spriteDefaultWidth = 0.0f;
		_spriteDefaultHeight = 0.0f;
		_sliderDefaultWidth = 0.0f;
		_sliderDefaultHeight = 0.0f;

		_isSetting = false;
	}
	// Use this for initialization
	void Start () {
		_slider = gameObject.GetComponent<UISlider>();
		_sprite =  gameObject.GetComponent<UISlicedSprite>();
		// With neither component there is nothing to scale, so the component turns itself off.
		if(!_sprite && !_slider){
			enabled = false;
		}

		if(_sprite){
			// The scale serves as the size here; these become the fallbacks when _width or _height
			// is not positive.
			_spriteDefaultWidth = _sprite.transform.localScale.x;
			_spriteDefaultHeight = _sprite.transform.localScale.y;

		}
		else{
			_spriteDefaultWidth = 0.0f;
			_spriteDefaultHeight = 0.0f;
		}

		if(_slider){
			// fullSize.x scales every trailing-bar width, so without a UISlider those widths are
			// 0.
			_sliderDefaultWidth = _slider.fullSize.x;
			_sliderDefaultHeight = _slider.fullSize.y;
		}
		else{
			_sliderDefaultWidth = 0.0f;
			_sliderDefaultHeight = 0.0f;
		}

		// With animation disabled the trailing bar is hidden here, and Update hides it again every
		// frame.
		if(_defGauge && _disableAnimation){
			_defGauge.gameObject.active = false;
		}

		// This resets the mode to normal, so a mode given through setStatus before Start does not
		// survive.
		initCashedAnimate();

	}

	// Update is called once per frame
	void Update () {

		if(!isSetting()){
			return;
		}

		// With _max 100, an input of 120 becomes 100 and -5 becomes 0.
		if(_current > _max){
			_current = _max;
		}
		else if(_current <= 0){
			_current = 0;
		}
		settingParameter();
		// settingParameter must run first so that a change in this frame has already set the
		// trailing start and direction.
		updateDefGauge();

		if(_disableAnimation && _defGauge){
				_defGauge.gameObject.active = false;
		}

		// Must stay last so that IsSettingStop on the next frame sees this frame's mode.
		updateCashedAnimate();

	}

	void settingParameter(){
		// Nothing is drawn while _max is 0 or less, which also keeps the divisions below from
		// dividing by zero.
		if(_max <= 0){
			return;
		}
		_gaugeSpeed = _max * gaugeSpeedRate;

		// セッティングがストップしている場合
		if(IsSettingStop()){
			return;
		}

		if(_cachedCurrent == _current && _cachedWidth == _width && _cachedMax == _max && _cachedHeight == _height){
			return;
		}

		// Example: _current 30, _max 120, _width 160 gives rate 0.25 and width 40; with _width 0
		// the helpers fall back to rate times their default width.
		float rate = _current/_max;
		float width = (_width > 0.0f) ? rate * _width: 0.0f;

		UpdateSlicedSprite(rate, width);
		UpdateSlider(rate, width);

		if(_width > 0.0f){
			_cachedWidth = _width;
		}
		if(_height > 0.0f){
			_cachedHeight = _height;
		}
		_cachedMax = _max;

		if(_current < 0){
			return;
		}
		// Brings the previous value into the new range, e.g. a previous 150 after _max drops to
		// 100 starts the trailing bar from 100.
		if(_cachedCurrent > _max){
			_cachedCurrent = _max;
		}else if(_cachedCurrent <= 0 && _cachedCurrent != errorValue){
			_cachedCurrent = 0;
		}

		_cachedGaugeCurrent = _cachedCurrent;
		_isDefGaugeMove = true;
		// A drop from 80 to 50 selects Sub with start 80; a rise from 50 to 80 selects Add with
		// start 50; an unchanged value, when only the size changed, keeps the previous direction.
		if(_cachedCurrent > _current && _cachedCurrent != errorValue){
			_defType = DefGaugeType.Sub;
			_subGauge = _cachedCurrent;
			_AnimateValueBegin = _cachedCurrent;

		}else if(_cachedCurrent < _current && _cachedCurrent != errorValue){
			_defType = DefGaugeType.Add;
			_addGauge = _cachedCurrent;
			_AnimateValueBegin = _cachedCurrent;
		}

		_cachedCurrent = _current;

	}
	void UpdateSlicedSprite(float gauge_rate, float width){
		if(!_sprite){
			return;
		}

		if(width <= 0.0f){
			// Example: rate 0.5 with a default scale of 200 gives width 100.
			width = (gauge_rate * _spriteDefaultWidth);
		}

		float height = (_height > 0.0f) ? _height : _spriteDefaultHeight;
		_sprite.cachedTransform.localScale = new Vector3(width, height, transform.localScale.z);
	}


	void UpdateSlider(float gauge_rate, float width){
		if(!_slider){
			return;
		}
		float fullsize = (_width > 0.0f) ? _width : _sliderDefaultWidth;
		if(width <= 0.0f){
			width = (gauge_rate * _sliderDefaultWidth);
		}

		float height = (_height > 0.0f) ? _height : _sliderDefaultHeight;

		// Every UISlicedSprite under this object, itself included, is set to full width; the
		// foreground is then narrowed to the value.
		UISlicedSprite[] sprites = gameObject.GetComponentsInChildren<UISlicedSprite>();

		foreach(UISlicedSprite s in sprites) {
			s.gameObject.transform.localScale = new Vector3(fullsize, height,  s.gameObject.transform.localScale.z);
		}

		_slider.sliderValue= gauge_rate;
		if(_slider.foreground != null){
			_slider.foreground.localScale = new Vector3(width, height, _slider.foreground.localScale.z);
		}
	}

	void updateDefGauge(){
		if(_disableAnimation){
			return;
		}

		if(!_defGauge){
			return;
		}

		// The trailing bars fall back to the slider's default height, not the sprite's.
		float height = (_height > 0.0f) ? _height : _sliderDefaultHeight;

		switch(_eAnimateMode){
			case	enmAnimateMode.GAUGE_ANM_EFFECT:
				_updateDefGaugeEffect(height);
				break;
			case	enmAnimateMode.GAUGE_ANM_ANIMATE:
					_updateDefGaugeAnimation(height);
				break;
			default:
				_updateDefGauge(height);
				break;
		}

	}

	void _updateDefGauge(float height){
		// In Sub the trailing _defGauge shows _subGauge and _forGauge shows _current; in Add the
		// roles swap. Each width is taken before the step, so the drawn trailing value lags one
		// frame.
		float rate = 0;
		float width = 0;

		if(isSubGauge){
			rate = (_subGauge <= 0 || _max <= 0.0f) ? 0.0f : _subGauge / _max;
			width = rate * _sliderDefaultWidth;
			if(_isDefGaugeMove){
				if(_subGauge <= _current){
					_isDefGaugeMove = false;
					_subGauge = _current;

				}else{
					if(_cachedGaugeCurrent > _max){
						_subGauge = _max;
					}
					// Example: _max 100 gives 30 per second; at 60 fps a drop from 80 to 50 moves
					// 0.5 per frame and arrives after about one second, clamped at _current.
					_subGauge -= Time.deltaTime * _gaugeSpeed;
					if(_subGauge <= _current){
						_subGauge = _current;
					}
				}
			}
			_defGauge.gameObject.transform.localScale = new Vector3(width, height, transform.localScale.z);

			rate = (_current <= 0 || _max <= 0.0f) ? 0.0f: _current / _max;
			width = rate * _sliderDefaultWidth;
			_forGauge.cachedTransform.localScale = new Vector3(width, height, transform.localScale.z);
		}else if(isAddGauge){
			rate = (_addGauge <= 0 || _max <= 0.0f) ? 0.0f : _addGauge / _max;
			width = rate * _sliderDefaultWidth;
			if(_isDefGaugeMove){
				if(_addGauge >= _current){
					_isDefGaugeMove = false;
					_addGauge = _current;
				}else{
					_addGauge += Time.deltaTime * _gaugeSpeed;
					if(_addGauge >= _current){
						_addGauge = _current;
					}
				}
			}

			_forGauge.cachedTransform.localScale = new Vector3(width, height, transform.localScale.z);

			rate = (_current <= 0 || _max <= 0.0f) ? 0.0f: _current / _max;
			width = rate * _sliderDefaultWidth;
			_defGauge.gameObject.transform.localScale = new Vector3(width, height, transform.localScale.z);
		}
	}
	bool isSubGauge {
		get{
			return _defType == DefGaugeType.Sub;
		}
	}
	bool isAddGauge {
		get{
			return _defType == DefGaugeType.Add;
		}
	}
	public bool isSetting(){
		return _isSetting;
	}

	/// <summary>
	/// Until this is called, Update ignores all values.
	/// </summary>
	public void settingCheck(){
		_isSetting = true;
	}

	public void setStatus(int i_current,int i_max, int i_width, int i_height, int i_g_mode, int m_sec)
	{
		_current = i_current;
		_max = i_max;
		// Only positive sizes are taken; 0 keeps the previous width or height.
		if ( i_width > 0 )
		{
			_width = i_width;
		}
		if ( i_height > 0 )
		{
			_height = i_height;
		}

		_eAnimateMode = (enmAnimateMode)i_g_mode;
		_AnimateTimeCounter = 0;
		// Milliseconds to seconds, e.g. 1500 becomes 1.5.
		_AnimateTimeMax = (float)m_sec * 0.001f;
		// Each new status begins its wait and timed movement from zero.
		_AnimWaitTimer = 0.0f;
	}

	// キャッシュした演出を初期化
	void initCashedAnimate(){
		_eAnimateMode = enmAnimateMode.GAUGE_ANM_NORMAL;
		_eCashedAnimageMode = enmAnimateMode.GAUGE_ANM_ERROR;
		_AnimateTimeCounter = 0.0f;
		_AnimateTimeMax = 0.0f;
		_AnimateValueBegin = 0.0f;
		_AnimWaitTimer = 0.0f;
	}

	// キャッシュした演出内容を更新
	void updateCashedAnimate(){
		_eCashedAnimageMode = _eAnimateMode;
	}

	// セッティングを止めるかどうか
	bool IsSettingStop(){

		// エフェクトから切り替わった直後はセッティングを止める
		if(_eCashedAnimageMode == enmAnimateMode.GAUGE_ANM_EFFECT){
			// True only on the frame right after leaving effect mode, so that frame skips the
			// redraw; the caches stay unchanged, so the change is picked up on the next frame.
			if(_eCashedAnimageMode != _eAnimateMode){
				return true;
			}
		}
		return false;
	}

	// 値をアップデート
	void _updateDefGaugeEffect(float height){

		// Effect mode never moves the trailing bar: _subGauge stays at the value before the drop
		// but not below _current, and _addGauge is only capped at _current, so the difference
		// stays visible.
		float rate = 0;
		float width = 0;

		if(isSubGauge){
			if(_cachedGaugeCurrent > _max){
				_subGauge = _max;
			}
			if(_subGauge <= _current){
				_subGauge = _current;
			}

			rate = (_subGauge <= 0 || _max <= 0.0f) ? 0.0f : _subGauge / _max;
			width = rate * _sliderDefaultWidth;
			_defGauge.gameObject.transform.localScale = new Vector3(width, height, transform.localScale.z);

			rate = (_current <= 0 || _max <= 0.0f) ? 0.0f : _current / _max;
			width = rate * _sliderDefaultWidth;
			_forGauge.cachedTransform.localScale = new Vector3(width, height, transform.localScale.z);
		}else if(isAddGauge){
			if(_addGauge >= _current){
				_addGauge = _current;
			}

			rate = (_addGauge <= 0 || _max <= 0.0f) ? 0.0f : _addGauge / _max;
			width = rate * _sliderDefaultWidth;

			_forGauge.cachedTransform.localScale = new Vector3(width, height, transform.localScale.z);

			rate = (_current <= 0 || _max <= 0.0f) ? 0.0f : _current / _max;
			width = rate * _sliderDefaultWidth;
			_defGauge.gameObject.transform.localScale = new Vector3(width, height, transform.localScale.z);
		}
	}
	// アニメーションタイマー 更新
	float _updateAnimTimer(){
		// Example: with _AnimateTimeMax 0.5 and 0.25 s elapsed it returns 0.5; past the end the
		// counter is held at the maximum and 1 is returned.
		float ret = 0;
		_AnimateTimeCounter += Time.deltaTime;
		ret = _AnimateTimeCounter / _AnimateTimeMax;
		if(ret > 1.0f){
			ret = 1.0f;
			_AnimateTimeCounter = _AnimateTimeMax;
		}
		return ret;
	}
	// アニメーションをアップデート
	void _updateDefGaugeAnimation(float height){
		// The timer only counts here, while a change is pending.
		if(!_isDefGaugeMove){
			return;
		}

		float progress = 0.0f;
		if (_AnimateTimeMax > 0.0f){
			if(_isAnimWait){
				_AnimWaitTimer += Time.deltaTime;
				// 100 waits 100/60, about 1.67 s; progress stays 0 meanwhile, holding the bar at
				// its start.
				if(_AnimWaitTimer >= (_AnimWaitFrame / 60.0f)){
					progress = _updateAnimTimer();
				}
			}else{
				progress = _updateAnimTimer();
			}
		}else
		{
			// A zero duration completes the move on the first frame.
			progress = 1.0f;
		}
		float rate = 0;
		float width = 0;
		if(isSubGauge){
			if(progress >= 1.0f){
				_isDefGaugeMove = false;
				_subGauge = _current;
			}else{
				// Linear interpolation: begin 80, _current 50 and progress 0.4 give 80 + (-30 ×
				// 0.4) = 68.
				_subGauge = _AnimateValueBegin + ( (_current - _AnimateValueBegin) * progress );
			}

			rate = (_subGauge <= 0 || _max <= 0.0f) ? 0.0f : _subGauge / _max;
			width = rate * _sliderDefaultWidth;
			_defGauge.gameObject.transform.localScale = new Vector3(width, height, transform.localScale.z);

			rate = (_current <= 0 || _max <= 0.0f) ? 0.0f: _current / _max;
			width = rate * _sliderDefaultWidth;
			_forGauge.cachedTransform.localScale = new Vector3(width, height, transform.localScale.z);
		}else if(isAddGauge){
			if(progress >= 1.0f){
				_isDefGaugeMove = false;
				_addGauge = _current;
			}else{
				_addGauge = _AnimateValueBegin + ((_current - _AnimateValueBegin) * progress );
			}

			rate = (_addGauge <= 0 || _max <= 0.0f) ? 0.0f : _addGauge / _max;
			width = rate * _sliderDefaultWidth;
			_forGauge.cachedTransform.localScale = new Vector3(width, height, transform.localScale.z);

			rate = (_current <= 0 || _max <= 0.0f) ? 0.0f : _current / _max;
			width = rate * _sliderDefaultWidth;
			_defGauge.gameObject.transform.localScale = new Vector3(width, height, transform.localScale.z);
		}
	}

    //バックグラウンド復帰時の対応
    void OnApplicationPause(bool pause)
    {
        // Pause records the wall-clock time once; the matching resume applies the elapsed time and
        // clears the flag.
        if (pause && !m_bResetTime)
        {
            //停止
            _systemFrom = System.DateTime.Now;
            m_bResetTime = true;
        }
        else if (!pause && m_bResetTime)
        {   
            //再開
            resetCurrentTime();  //HPメーターを復帰時点の位置ヘ持ってくる
            m_bResetTime = false;
        }
    }
    //止まっていた処理の反映
    void resetCurrentTime()
    {
        System.TimeSpan Span = System.DateTime.Now - _systemFrom;

        // The trailing bar catches up by its mode (held in effect mode), and the bars are redrawn
        // right after.
        updateDefGaugePause((float)Span.TotalSeconds);
        updateDefGauge();
    }

    void updateDefGaugePause(float fProgressTime)
    {
        if (_disableAnimation || _defGauge == null)
        {
            return;
        }
        switch (_eAnimateMode)
        {
            // Effect mode holds the bars still, so paused time changes nothing.
            case enmAnimateMode.GAUGE_ANM_EFFECT:
                break;
            case enmAnimateMode.GAUGE_ANM_ANIMATE:
                _updateDefGaugeAnimationPause(fProgressTime);
                break;
            default:
                _updateDefGaugePause(fProgressTime);
                break;
        }
    }

    void _updateDefGaugePause(float fProgressTime)
    {
        if (!_isDefGaugeMove)
        {
            return;
        }

        if (isSubGauge)
        {
            // Example: 2 s paused, _gaugeSpeed 30 and a frame of 0.02 s move 59.4 here and 0.6 in
            // the following updateDefGauge, 60 in total.
            if (_subGauge > _current)
            {
                //*****_updateDefGauge()で移動処理した分を差し引いて、再度移動処理を行う
                _subGauge -= (fProgressTime-Time.deltaTime) * _gaugeSpeed;
                if (_subGauge <= _current)
                {
                    _subGauge = _current;
                }
            }
        }
        else if (isAddGauge)
        {
            if (_addGauge < _current)
            {
                //*****_updateDefGauge()で移動処理した分を差し引いて、再度移動処理を行う
                _addGauge += (fProgressTime-Time.deltaTime) * _gaugeSpeed;
                if (_addGauge >= _current)
                {
                    _addGauge = _current;
                }
            }
        }
    }

    void _updateDefGaugeAnimationPause(float fProgressTime)
    {
        if (!_isDefGaugeMove)
        {
            return;
        }
        if (_AnimateTimeMax > 0.0f)
        {
            // Only the interpolation counter advances; the wait timer does not, so a pending wait
            // continues after resuming. _updateAnimTimer clamps any excess on the next step.
            _AnimateTimeCounter += fProgressTime-Time.deltaTime;
        }
    }

}
