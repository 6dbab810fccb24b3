/*
 * Plays one clip on the model's Animation by setting its state time directly, instead of letting
 * the engine advance it. init binds the state by _name, and setup restarts the track at a given
 * local time. Each update maps the track clock to clip time as time times _scale plus _beginTime,
 * handles running past the clip end, and ramps the state's weight up or down. The blend properties
 * let the caller set the fade direction, current weight and fade rate.
 */
using UnityEngine;

/// <summary>
/// アニメーショントラック (Animation組み込みのものが使いづらかったので作成)
/// </summary>
[System.Serializable()]
public class utlBattleSystemBattleTrack
{
    public string           _name;          // トラック名
    public float            _beginTime;     // このトラックの再生開始位置
    public float            _endTime;       // このトラックの再生終了位置
    /// <summary>
    /// Multiplies track time before _beginTime is added, so 2 plays the clip at double speed.
    /// </summary>
    public float            _scale;
    public bool             _isLoop;

    private AnimationState  _animState      = null;     // アニメーションクリップ
    private float           _time;                      // 現在の全体時間
    /// <summary>
    /// Start time given to setup; it is added back when a track wraps past the clip end.
    /// </summary>
    private float           _setupTime;
    /// <summary>
    /// Time since setup; calcWeightScale uses it.
    /// </summary>
    private float           _totalTime;
    private float           _weight;
    private float           _timeToWeightScale;
    private bool            _blendIn;

    /// <summary>
    /// 初期化コンストラクタ
    /// </summary>
    public utlBattleSystemBattleTrack()
    {
    }

    /// <summary>
    /// 初期化型コンストラクタ
    /// </summary>
    public void     init(Animation animation)
    {
        _animState  = animation[_name];
        if(_animState != null)
        {
            // 最初に停止しておく
            _animState.speed    = 1.0f;
        }

        _time               = 0.0f;

        _blendIn            = true;

    }

    /// <summary>
    /// 追加時に状態とクリップを再設定する
    /// </summary>
    public void     setup(float time)
    {
        _setupTime  = time;
        _time       = time;
        _totalTime  = 0.0f;

        _blendIn    = true;
        _timeToWeightScale  = 1.0f;

        if(_animState != null)
        {
            _animState.enabled    = true;
            // ClampForever holds the last pose if the state's time reaches the clip end.
            _animState.wrapMode   = WrapMode.ClampForever;
            _animState.weight     = 1.0f;
            _animState.speed      = 1.0f;
        }
    }

    /// <summary>
    /// クリップを取得
    /// </summary>
    /// <returns></returns>
    public AnimationClip      getClip()
    {
        return(_animState == null ? null : _animState.clip);
    }


    public float        calcWeightScale()
    {
        // Returns the weight rate that completes a fade within the track's remaining time.
        // Example: _endTime 2.0 with 1.5 s elapsed gives 2 per second, a 0.5 s fade. When the
        // elapsed time equals _endTime, the float division gives infinity.
        return((1.0f)  / (_endTime - _totalTime));
    }

    /// <summary>
    /// トラックの更新
    /// </summary>
    public void     update(float deltaTime)
    {
        _totalTime      += deltaTime;

        // Example: _time 0.5, _scale 2 and _beginTime 1 give clip time 2.0.
        float           animTime    = (_time * _scale) + _beginTime;

        if(_animState == null)
        {
            return;
        }

        // オーバーした時の処理
        if(animTime > _animState.length)
        {
            _animState.speed    = 0.0f;

            // If the track's end lies beyond the clip, both times wrap. Example: clip length 2,
            // _scale 1, _beginTime 0, _setupTime 0 and _time 2.1 give clip time 0.1. Otherwise the
            // track holds just short of the clip end.
            if(_endTime > _animState.length)
            {
                animTime    -= _animState.length;
                _time       -= _animState.length;
                _time       += _setupTime;
            }
            else
            {
                // Staying 0.001 s before the end keeps the time inside the clip.
                animTime    = (_animState.length - 0.001f);
                _time       = _animState.length - _beginTime - 0.001f;
            }
        }

        _animState.time         = animTime;
        // Time advances after the state time is set, so each frame shows the time reached by the
        // previous update.
        _time                   += deltaTime;

        // ブレンド処理
        if(_blendIn == false)
        {
            // Fading tracks move to layer 0 and incoming tracks to layer 1; in legacy Animation
            // the higher layer takes weight first, so the incoming track dominates.
            _animState.layer    = 0;
            if(_weight > 0.0f)
            {
                _weight -= (deltaTime * _timeToWeightScale);
                if(_weight < 0.0f)
                {
                    _weight     = 0.0f;
                    // The state is disabled once it has fully faded out.
                    _animState.enabled    = false;
                }
            }
        }
        else
        {
            _animState.layer    = 1;
            if(_weight < 1.0f)
            {
                _weight += (deltaTime * _timeToWeightScale);
                if(_weight > 1.0f)
                {
                    _weight     = 1.0f;
                }
            }
        }
        _animState.weight       = _weight;
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public void     destroy()
    {
        // Jumps the track to its end and zeroes the weight at once, with no fade.
        _time                   = _endTime;
        _weight                 = 0.0f;

        if(_animState != null)
        {
            _animState.weight       = 0.0f;
            _animState.enabled      = false;
        }
    }

    public bool     _isBlendIn
    {
        get     {   return(_blendIn);   }
        set     {   _blendIn    = value;   }
    }

    public float    _blendWeight
    {
        get     {   return(_weight);    }
        set     {   _weight     = value;    }
    }

    public float    _blendWeightScale
    {
        get     {   return(_timeToWeightScale);    }
        set     {   _timeToWeightScale     = value;    }
    }

    public AnimationClip  _clip
    {
        get     {   return(_animState == null ? null : _animState.clip);  }
    }

    public void     setAnimation(AnimationState state)
    {
        if(state == null)
        {
            return;
        }

        _animState  = state;
        // _name is taken from the state so it matches the bound clip.
        _name       = state.name;
        _animState.enabled    = true;
    }
}
