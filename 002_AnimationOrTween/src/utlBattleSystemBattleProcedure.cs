/*
 * Runs a battle scene as a series of cuts. init collects a battle player from each dynamic object
 * and sets up static models, and setCamera, setLight and setEffect supply the scene objects.
 * setCut resets the shared master frame and constraints, switches every player and static model to
 * the named cut, and applies that cut's camera, light and effect settings. Update advances the
 * master frame each frame and, when auto shift is on, calls SystemDataShift once the cut's end
 * time has passed. setTime restores the cut that was just ended and gives it a new end time.
 */
using System;
using UnityEngine;

public class utlBattleSystemBattleProcedure : utlBattleSystemProcedureBase
{
    public StateDirectionData[]         _directions     = null;

    /// <summary>
    /// Holds the cut that Update just ended, so setTime can bring it back; setCut clears it.
    /// </summary>
    private CutData                     _prevCurrentCut = null;
    /// <summary>
    /// Cut name that setForceAceBG passes to the static models in place of a real cut name.
    /// </summary>
    public  static readonly string      _gAceCutForceName   = "##_ace_cut_bg_##";

    /// <summary>
    /// 初期化型コンストラクタ
    /// </summary>
    public override void init()
    {
        utlBattleSystemProcedureBase._lastCameraClip    = null;

        if(_dynamicObjects != null)
        {
            // _players keeps the same indices as _dynamicObjects, with null where an object or its
            // player is missing; the cut data refers to other players by these indices.
            _players    = new utlBattleSystemBattlePlayer[_dynamicObjects.Length];
            for(int i = 0; i < _dynamicObjects.Length; i++ )
            {
                GameObject  obj = _dynamicObjects[i];
                if(obj != null)
                {
                    utlBattleSystemBattlePlayer        player  = obj.GetComponent<utlBattleSystemBattlePlayer>();
                    _players[i] = player;
                    if(player != null)
                    {
                        // Each player loads its model and animations here; if a load fails, that
                        // player disables itself.
                        player.init();
                    }
                }
            }
        }

        if(_staticObjects != null)
        {
            for(int i = 0; i < _staticObjects.Length; i++ )
            {
                if(_staticObjects[i] != null)
                {
                    utlBattleSystemProcedureBase.setupStaticModel(_staticObjects[i]);
                }
            }
        }

        _directionTime      = 0.0f;
    }

    /// <summary>
    /// カメラを設定
    /// </summary>
    /// <param name="camera"></param>
    public void     setCamera(GameObject camera)
    {
        _camera = camera;
        if(_camera != null)
        {
            _cameraFog      = _camera.GetComponent<CameraFog>();
            _cameraFilter   = _camera.GetComponent<ColorFilter>();

            GeneralDelayEnableCamera        cameraComponent     = _camera.GetComponent<GeneralDelayEnableCamera>();
            // Assigns the start-up action only when none is set, so an existing action is kept;
            // the camera is expected to carry a GeneralDelayEnableCamera.
            if(cameraComponent.action == null)
            {
                cameraComponent.action  = startUpCamera;
            }
        }
    }

    /// <summary>
    /// ライトを設定
    /// </summary>
    /// <param name="light"></param>
    public void     setLight(GameObject light)
    {
        _light  = light;
    }

    /// <summary>
    /// エフェクトを設定
    /// </summary>
    /// <param name="effect"></param>
    public void     setEffect(GameObject effect)
    {
        _effect = effect;
    }

    /// <summary>
    /// カメラの起動
    /// </summary>
    private void    startUpCamera()
    {
        if(_startData != null)
        {
            if(_startData._enableFade)
            {
                GeneralFadeGenerater.createFade(50.0f, _startData._fadeColor, _startData._fadeSpeed, CameraFadeInOut.FadeMode.FadeIn, null);
            }
        }
    }

    void    Update()
    {
        // Update runs before every LateUpdate, so each player's step for this frame includes this
        // advance.
        utlBattleSystemAnimationTimeReference.updateMasterFrame();

        if(_currentCut == null)
        {
            return;
        }

        _directionTime  += Time.deltaTime;

        // 端に来たら次のネタに行きたい
        if(_autoShift && _directionTime > _endTime)
        {
            _prevCurrentCut = _currentCut;
            _currentCut     = null;
            SystemDataShift.doShiftBattle();
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    protected override void destroy()
    {
        utlBattleSystemProcedureBase.clearAimConst();
        utlBattleSystemProcedureBase.clearOrientConst();

        utlBattleSystemProcedureBase._lastCameraClip    = null;
    }

    /// <summary>
    /// With a positive endTime the restored cut runs that long from now. Otherwise _directionTime
    /// resumes from the master frame, which setCut cleared, and the end becomes the cut's own
    /// _time.
    /// </summary>
    public void setTime(float endTime)
    {
        _currentCut     = _prevCurrentCut;

        if (_currentCut == null)
        {
            // When there is no ended cut to restore, it shifts straight on.
            SystemDataShift.doShiftBattle();
            return;
        }

        _directionTime  = 0.0f;
        if(endTime > 0.0f)
        {
            _endTime        = endTime;
        }
        else
        {
            _directionTime  = utlBattleSystemAnimationTimeReference._gMasterFrame;
            _endTime        = _currentCut._time;
        }
        _autoShift      = true;
    }

    /// <summary>
    /// カットを設定
    /// </summary>
    /// <param name="cutName"></param>
    public void setCut(string cutName)
    {
        // A negative end time makes setCut use the found cut's own _time as its length.
        setCut(cutName, -1.0f, true);
    }

    /// <summary>
    /// カットを設定
    /// </summary>
    /// <param name="cutName"></param>
    public void     setCut(string cutName, float endTime, bool autoShift)
    {
        utlBattleSystemEffectRuntime.destroyInstance();
        setVisiblePlayer(true);

        _autoShift      = autoShift;
        _directionTime  = 0.0f;
        _endTime        = endTime;
        _prevCurrentCut = null;
        // The master frame and constraints are reset before the players change cut, so each
        // changeCut records a zero master frame and builds its constraints on a clean slate.
        utlBattleSystemAnimationTimeReference.clearMasterFrame();
        utlBattleSystemProcedureBase.clearAimConst();
        utlBattleSystemProcedureBase.clearOrientConst();

        foreach(utlBattleSystemBattlePlayer player in _players)
        {
            if(player != null)
            {
                player.changeCut(cutName, _players);
            }
        }

        bool isFindCut  = false;
        // The first cut with a matching name across all states and directions wins; if none
        // matches, _currentCut keeps the previous cut.
        foreach(StateDirectionData stateData in _directions)
        {
            isFindCut   = false;
            foreach(DirectionData direc in stateData._direction)
            {
                foreach(CutData cut in direc._cut)
                {
                    if(cutName.CompareTo(cut._name) == 0)
        {
                        _currentCut = cut;
                        if(endTime <= 0.0f)
                        {
                        // Example: setCut(name) passes -1, so a cut whose _time is 4.0 ends after
                        // 4.0 s.
                        _endTime    = _currentCut._time;
                        }
                        isFindCut   = true;
                        break;
                    }
                }

                if(isFindCut)
                {
                    break;
                }
            }

            if(isFindCut)
            {
                break;
            }
        }

        if(_staticObjects != null)
        {
            foreach(StaticDataList staticList in _staticObjects)
            {
                if(staticList != null)
                {
                    utlBattleSystemProcedureBase.setStaticModelParam(cutName, staticList);
                }
            }
        }

        // クリップ後始末
        if(utlBattleSystemProcedureBase._lastCameraClip != null)
        {
            // The previous camera clip is stopped and removed before setCameraParam, which
            // receives this field by ref and may store the new clip in it.
            _camera.animation.Stop();
            _camera.animation.clip      = null;
            _camera.animation.RemoveClip(utlBattleSystemProcedureBase._lastCameraClip);
            utlBattleSystemProcedureBase._lastCameraClip     = null;
        }

        utlBattleSystemProcedureBase.setCameraParam(_currentCut, ref utlBattleSystemProcedureBase._lastCameraClip, _camera, ref _cameraFog, ref _cameraFilter);
        utlBattleSystemProcedureBase.setLightParam(_currentCut, ref _light);

        if(_effect != null && _effect.animation != null && _effect.animation.clip != null)
        {
            _effect.animation.Stop();
            // The effect's current clip is stopped and removed before the new cut's effect
            // settings are applied.
            _effect.animation.RemoveClip(_effect.animation.clip);
            _effect.animation.clip  = null;
        }
        utlBattleSystemProcedureBase.setEffectParam(_currentCut, _effect);
    }

    /// <summary>
    /// 表示調整用
    /// </summary>
    /// <param name="active"></param>
    public void setVisiblePlayer(bool active)
    {
        foreach(utlBattleSystemBattlePlayer player in _players)
        {
            if(player != null && player._instanceRootObject != null)
            {
                // Shows or hides each player's whole root hierarchy; setCut calls this with true,
                // so every cut starts with all players visible.
                player._instanceRootObject.SetActiveRecursively(active);
            }
        }
    }

    /// <summary>
    /// エースカットかどうか(強制)
    /// </summary>
    public void setForceAceBG()
    {
        if(_staticObjects != null)
        {
            foreach(StaticDataList staticList in _staticObjects)
            {
                // Applies the forced name to every static model list, so they take the settings
                // stored under that name.
                utlBattleSystemProcedureBase.setStaticModelParam(_gAceCutForceName, staticList);
            }
        }
    }
}
