/*
 * Plays named clips on the object's legacy Animation component when triggers arrive. doTrigger
 * restarts a clip from zero. doTriggerEx jumps to a given time and sets a speed factor. While
 * forcing is on, LateUpdate then overrides the default clip's time each frame from its own scaled
 * clock and wraps it at the clip length. Clips come in through addClip, which the pack's initPack
 * calls after adding this component.
 */
using System;
using UnityEngine;

public class utlBattleSystemAnimationPlayer : MonoBehaviour
{
    private float           _time       = 0.0f;
    /// <summary>
    /// Holds the previous frame's scaled delta; it is added to _time before being refreshed, so
    /// after a trigger the first frame samples time 0 and the second samples one frame's delta.
    /// </summary>
    private float           _addTime    = 0.0f;
    private bool            _isInit     = true;
    private bool            _isForceMotion = true;
    private float           _timeScale  = 1.0f;

    public utlBattleSystemAnimationPlayer()
	{
	}

    /// <summary>
    /// クリップを追加
    /// </summary>
    /// <param name="key"></param>
    /// <param name="clip"></param>
    public void     addClip(string key, AnimationClip clip)
	{
        // The Animation component is created before the null-clip check, so even a null clip
        // leaves the object with one.
        if(this.gameObject.animation == null)
        {
            this.gameObject.AddComponent<Animation>();
        }

        if(clip == null)
        {
            return;
        }
        this.gameObject.animation.AddClip(clip, key);
    }

    void    LateUpdate()
    {
        // Only the component's default clip is driven; doTrigger and doTriggerEx set that clip.
        if(_isForceMotion && this.gameObject.animation.clip)
        {
            AnimationState                 state   = this.gameObject.animation[this.gameObject.animation.clip.name];

            _time       += _addTime;
            _addTime     = Time.deltaTime * _timeScale;
            // Wraps by one length per frame: with a 2.0 s clip and _time 2.1, the state time
            // becomes 0.1.
            if (state.length < _time)
            {
                _time   -= state.length;
            }

            
            state.time      = _time;
            // Sample applies the time set above at once; LateUpdate runs after the engine's own
            // animation update for the frame.
            this.gameObject.animation.Sample();
        }
    }

    /// <summary>
    /// トリガー初期化
    /// </summary>
    public void     initTrigger()
    {
        _isInit = true;
    }

    /// <summary>
    /// トリガーを実行
    /// </summary>
    public void doTrigger(string trigger)
    {
        _addTime        = 0.0f;
        _time           = 0.0f;
        this.gameObject.animation.Stop();
        // The default clip set here is the one LateUpdate looks up to pick the state it drives.
        this.gameObject.animation.clip  = this.gameObject.animation.GetClip(trigger);
        this.gameObject.animation[trigger].time = 0.0f;
        this.gameObject.animation.Play(trigger, PlayMode.StopAll);

        if (_isForceMotion)
        {
            // AlwaysAnimate keeps the clip evaluated while the object is off screen.
            this.gameObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;
        }
        _timeScale      = 1.0f;
    }

    /// <summary>
    /// トリガーを実行(拡張用) messageを用いたいときはこちら。
    /// </summary>
    /// <param name="arg"></param>
    public void doTriggerEx(string arg)
    {
        _addTime    = 0.0f;
        _time       = 0.0f;
        this.gameObject.animation.playAutomatically = false;

        // arg has the form name:startTime:timeScale. For example, "attack:0.5:2" starts the clip
        // at 0.5 s and makes LateUpdate advance it at twice real time; the numbers are parsed with
        // the invariant culture, so they use a dot as the decimal point.
        string[]    args    = arg.Split(':');

        this.gameObject.animation.clip  = this.gameObject.animation.GetClip( args[0]);
        if(this.gameObject.animation[args[0]] != null)
        {
            _time           = float.Parse( args[1], System.Globalization.CultureInfo.InvariantCulture);
            this.gameObject.animation[args[0]].time = _time;

            this.gameObject.animation[args[0]].speed = 1.0f;
        }
        // The first trigger after initTrigger plays directly; later ones cross-fade from the clip
        // already playing.
        if(!_isInit)
        {
            this.gameObject.animation.CrossFade(args[0]);
        }
        else
        {
            _isInit     = false;
            this.gameObject.animation.Play();
        }

        _timeScale      = float.Parse(args[2], System.Globalization.CultureInfo.InvariantCulture);
    }
}
