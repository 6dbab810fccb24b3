/*
 * Keeps one static master clock, which updateMasterFrame advances and clearMasterFrame resets. In
 * LateUpdate it forces the default clip of this object's Animation to that time, so every object
 * carrying this script shows the same moment. It disables itself at start when the object has no
 * Animation.
 */
using UnityEngine;

public class utlBattleSystemAnimationTimeReference : MonoBehaviour
{
    public static  float    _gMasterFrame       = 0.0f;

    void    Start()
    {
        if(this.gameObject.animation == null)
        {
            this.enabled = false;
        }
    }

    /// <summary>
    /// 強制的に時間に追随スクリプト
    /// </summary>
    void    LateUpdate()
    {
        if(this.gameObject.animation != null)
        {
            if(this.gameObject.animation.clip != null)
            {
                AnimationState                 state   = this.gameObject.animation[this.gameObject.animation.clip.name];

                if (state != null)
                {
                    state.time      = _gMasterFrame;
                }
            }
        }
    }

    public static void updateMasterFrame()
    {
        _gMasterFrame += Time.deltaTime;
    }

    public static void clearMasterFrame()
    {
        _gMasterFrame   = 0.0f;
    }
}
