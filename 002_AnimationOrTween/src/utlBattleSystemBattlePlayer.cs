/*
 * Drives one battle model through named cuts. init loads the model, its animation pack and an
 * optional weapon through the file manager, places the model under a new root object, and prepares
 * every track of every cut. changeCut is called for all players together. It resets the track
 * manager, attaches the root to another player's joint or aims joints at other players, starts the
 * cut's root animation or fixed pose, and forces the first track in. LateUpdate then moves its own
 * clock by the change in the shared master frame, hands later tracks to the manager as their start
 * times pass, and loops back once the motion ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class utlBattleSystemBattlePlayer : MonoBehaviour
{
    /// <summary>
    /// トラック定義
    /// </summary>
    [Serializable()]
	public class TrackData
    {
        /// <summary>
        /// Start time of the track on the cut clock; LateUpdate adds the track once the clock
        /// reaches it.
        /// </summary>
        public float _time = 0.0f;
        public utlBattleSystemBattleTrack   _trackData;
    }

    [Serializable()]
	public class DynamicParent
    {
        /// <summary>
        /// Index into the player array passed to changeCut; -1 or any out-of-range index means no
        /// dynamic parent.
        /// </summary>
        public int      _parentModel    = -1;
        public string   _parentJoint;
    }

    [Serializable()]
	public class AimConstrain
    {
        /// <summary>
        /// Same index rule as DynamicParent; _joint is a Transform.Find path under this player's
        /// own model, and that joint is aimed at the indexed player's root.
        /// </summary>
        public int      _targetModel    = -1;
        public string   _joint;
    }

    [Serializable()]
	public class OrientConstrain
    {
        /// <summary>
        /// Same index rule; the joint found under this player's model is given an orient constraint
        /// toward the indexed player's root.
        /// </summary>
        public int      _targetModel    = -1;
        public string   _joint;
    }

    /// <summary>
    /// カットデータ
    /// </summary>
    [Serializable()]
	public class CutData
    {
        public string           _name;
        public TrackData[]      _tracks         = null;
        public AnimationClip    _rootAnimation  = null;
        public bool             _isTarget       = false;        // 自分に対応しているかどうかのフラグ
        /// <summary>
        /// Once the cut clock passes the motion end, it jumps back to this time plus the overshoot.
        /// </summary>
        public float            _loopBackTime   = 0.0f;         // ループバックする時間
        public Vector3          _position       = new Vector3();
        public Quaternion       _rotation       = new Quaternion();
        public Vector3          _scale          = new Vector3(1.0f, 1.0f, 1.0f);
        public bool             _hideModel      = false;
        public bool             _hideWeapon     = false;
        public DynamicParent    _parent         = null;
        public AimConstrain     _aimConst       = null;
        public OrientConstrain  _oriConst       = null;
    }

    // 初期化用
    public Vector3          _position   = new Vector3();
    public Quaternion       _rotation   = new Quaternion();
    public Vector3          _scale      = new Vector3(1.0f, 1.0f, 1.0f);

    public CutData[]        _cutData    = null;
    public string           _modelName  = null;
    public string           _weaponName = null;
    public string           _animName   = null;
    public string           _weaponParent   = null;

    /// <summary>
    /// Built in init from _cutData and keyed by cut name; a duplicate name makes Dictionary.Add
    /// throw.
    /// </summary>
    private Dictionary<string, CutData> _cutTable    = null;

    private utlBattleSystemBattleTrackManager   _manager;
    /// <summary>
    /// Cut clock; changeCut resets it to zero.
    /// </summary>
    private float                               _time;      // 管理時間
    /// <summary>
    /// Index of the next track LateUpdate will consider.
    /// </summary>
    private int                                 _lastEval;  // 最終チェック場所

    private CutData         _currentCut     = null;         // 現在のカット
    private GameObject      _root = null;
    private GameObject      _target = null;
    private GameObject      _weapon = null;

    private Animation       _targetAnimation        = null; // アニメーションコントロール
    private AnimationState  _targetRootAnimation    = null;

    /// <summary>
    /// The largest track start time plus track _endTime over the cut's tracks.
    /// </summary>
    private float           _motionEnd          = 0.0f;     // モーションの終了位置
    private int             _loopTrackIndex     = 0;        // ループする位置のトラック
    /// <summary>
    /// Master frame value at the previous LateUpdate or changeCut; the difference gives this
    /// player's step.
    /// </summary>
    private float           _lastMasterTime;

    /// <summary>
    /// 初期化型コンストラクタ
    /// </summary>
    public void     init()
    {
        // The root is created before anything is loaded, so it exists even when init disables the
        // component early.
        _root   = new GameObject(_modelName + "_root");

        FileManager         manager     = FileManager._instance;
        // Bundle names are formed by appending the shared asset bundle extension to the configured
        // name.
        GeneralResourceFile resource    = manager.getResource(_modelName + GeneralFileExtInfo._gAssetBundleExtention);

        if(resource == null
        || resource.assetBundle == null)
        {
            // A disabled behaviour receives no LateUpdate, so a half-built player is never
            // updated.
            base.enabled = false;
            return;
        }

        GameObject  obj = resource.assetBundle.mainAsset as GameObject;
        if(obj == null)
        {
            base.enabled = false;
            return;
        }

        _target  = UnityEngine.Object.Instantiate(obj) as GameObject;
        // The model may come without an Animation component; one is added so the pack's clips have
        // somewhere to go.
        if(_target.animation == null)
        {
            _targetAnimation    = _target.AddComponent<Animation>();
        }
        else
        {
            _targetAnimation    = _target.animation;
        }

        //--- パラメータ設定
        _target.transform.parent        = _root.transform;
        // AlwaysAnimate keeps the model's animation evaluated while it is off screen.
        _target.animation.cullingType   = AnimationCullingType.AlwaysAnimate;

        // The root takes the configured pose and the model sits at the root's origin, so moving or
        // parenting the root moves the model.
        _root.transform.localPosition   = _position;
        _root.transform.localRotation   = _rotation;
        _root.transform.localScale      = _scale;

        _target.transform.localPosition = Vector3.zero;
        _target.transform.localRotation = Quaternion.identity;
        _target.transform.localScale    = Vector3.one;
        
        //--- エフェクト改変スクリプトの追加
        if(_target.GetComponent<utlBattleSystemEffectRuntime>() == null)
        {
            // Added only when the model prefab does not already carry it.
            _target.AddComponent<utlBattleSystemEffectRuntime>();
        }

        // A missing animation bundle ends init early and disables the component, which leaves
        // _manager and _cutTable null; changeCut then does nothing.
        resource    = manager.getResource(_animName + GeneralFileExtInfo._gAssetBundleExtention);
        if(resource == null
        || resource.assetBundle == null)
        {
            base.enabled = false;
            return;
        }
        
        obj = resource.assetBundle.mainAsset as GameObject;
        if(obj != null)
        {
            GameObject  anim    = UnityEngine.Object.Instantiate(obj) as GameObject;
            if(anim != null)
            {
                utlBattleSystemAnimationPack     pack    = anim.GetComponent<utlBattleSystemAnimationPack>();
                if(pack == null)
                {
                    base.enabled = false;
                    return;
                }

                // The pack calls addClip on this player for each clip, which needs
                // _targetAnimation to be set above, and then destroys the instantiated pack
                // object. If the bundle's main asset is not a GameObject, init goes on without
                // clips.
                pack.initBattlePack(base.gameObject);
            }
        }

        // The weapon is optional: if its bundle or asset is missing, nothing is reported and
        // _weapon stays null.
        if(_weaponName != null && _weaponName.Length > 0)
        {
            resource    = manager.getResource(_weaponName + GeneralFileExtInfo._gAssetBundleExtention);
            if(resource != null
            && resource.assetBundle != null)
            {
                obj         = resource.assetBundle.mainAsset as GameObject;
                if(obj != null)
                {
                    _weapon     = UnityEngine.Object.Instantiate(obj) as GameObject;
                    if(_weapon != null)
                    {
                        GeneralParentCommand.parent(_target.transform, _weaponParent, _weapon.transform);
                    }
                }
            }
        }

        _manager    = new utlBattleSystemBattleTrackManager();
        // At this point _target.animation is the same component as _targetAnimation.
        _manager.init(_target.animation);

        _cutTable   = new Dictionary<string, utlBattleSystemBattlePlayer.CutData>();
        if(_cutData != null)
        {
            foreach(CutData data in _cutData)
            {
                // Each track binds its state by name against the model's Animation, so the pack
                // must have added the clips above for a track to find its state.
                _cutTable.Add(data._name, data);

                foreach(TrackData track in data._tracks)
                {
                    track._trackData.init(_targetAnimation);
                }
            }
        }
    }

    /// <summary>
    /// ゲームオブジェクトの破棄
    /// </summary>
    public void removeGameObject()
    {
        // Frees the model and weapon bundles by the same names init used to load them.
        if(string.IsNullOrEmpty(_modelName) == false)
        {
            FileManager._instance.freeByName(_modelName + GeneralFileExtInfo._gAssetBundleExtention);
        }

        if(string.IsNullOrEmpty(_weaponName) == false)
        {
            FileManager._instance.freeByName(_weaponName + GeneralFileExtInfo._gAssetBundleExtention);
        }
    }

    /// <summary>
    /// クリップを追加
    /// </summary>
    /// <param name="key"></param>
    /// <param name="clip"></param>
    public void     addClip(string key, AnimationClip clip)
    {
        // Null clips are ignored; the animation pack calls this during init.
        if (clip != null)
        {
            _targetAnimation.AddClip(clip, key);
        }
    }

    void Awake()
    {
    }

    void    Start()
    {
    }

    void    LateUpdate()
    {
        // The step is the change in the shared master frame, so all players follow the procedure's
        // clock. Because changeCut records the current master frame, the first step after a cut
        // counts only time since the cut began.
        float   deltaTime       = utlBattleSystemAnimationTimeReference._gMasterFrame - _lastMasterTime;

        _time   += deltaTime;

        // カットの時間チェック
        if(_currentCut != null)
        {
            // Once the cut clock reaches the end of the latest-finishing track, play jumps back
            // into the loop track.
            if(_motionEnd <= _time && _currentCut._tracks != null && _currentCut._tracks.Length > 0)
            {
                // ループ処理
                float       restTime    = _time - _motionEnd;
                // Example: loopBackTime 2.0, a loop track starting at 1.5, _motionEnd 4.0 and
                // _time 4.1 give restTime 0.1. The loop track is forced at local time 0.6, and the
                // cut clock becomes 2.1.
                _manager.setForceTrackAndTime(_currentCut._tracks[_loopTrackIndex]._trackData, (_currentCut._loopBackTime - _currentCut._tracks[_loopTrackIndex]._time) + restTime);
                _time       = _currentCut._loopBackTime + restTime;
                // Tracks after the loop track are added again as the clock passes their start
                // times.
                _lastEval   = _loopTrackIndex + 1;
            }
            else
            {
                TrackData[] tracks  = _currentCut._tracks;
                // Starts at _lastEval, so each track is added once per pass; track 0 is forced in by
                // changeCut, which is why _lastEval starts at 1, and a loop forces the loop track
                // and starts again after it.
                for (int i = _lastEval; i < tracks.Length; i++)
                {
                    if (_time >= tracks[i]._time)
                    {
                        _manager.addTrack(tracks[i]._trackData, false);
                        _lastEval = i+1;
                    }
                }
            }
        }

        _manager.update(deltaTime);
        _lastMasterTime = utlBattleSystemAnimationTimeReference._gMasterFrame;
    }

    /// <summary>
    /// カットを切り替える
    /// </summary>
    /// <param name="cutName"></param>
    /// <param name="otherPlayer"></param>
    public void     changeCut(string cutName, utlBattleSystemBattlePlayer[] otherPlayer)
    {
        if(_manager == null)
        {
            return;
        }

        // Syncing to the master frame here makes the next LateUpdate step start from the moment of
        // this cut change.
        _lastMasterTime     = utlBattleSystemAnimationTimeReference._gMasterFrame;
        _targetRootAnimation = null;

        _manager.clearTrack();
        _time           = 0.0f;
        _lastEval       = 1;

        try
        {
            // For an unknown name the lookup throws and the method returns here. The tracks have
            // already been cleared and the clock reset, and _currentCut still holds the previous
            // cut.
            _currentCut  = _cutTable[cutName];
        }
        catch
        {
            return;
        }

        // The root is detached first, so a cut without a usable dynamic parent leaves it at the
        // top level.
        _root.transform.parent          = null;

        if (_currentCut != null)
        {
            // ----- setup動的親
            if(_currentCut._parent != null)
            {
                if(_currentCut._parent._parentModel >= 0
                && _currentCut._parent._parentModel < otherPlayer.Length)
                {
                    utlBattleSystemBattlePlayer target  = otherPlayer[_currentCut._parent._parentModel];
                    if(target != null && target._target != null)
                    {
                        // The joint path is searched under the other player's model, not under its
                        // root.
                        Transform   joint       = target._target.transform.Find(_currentCut._parent._parentJoint);
                        if(joint != null)
                        {
                            _root.transform.parent  = joint;
                        }
                    }
                }
            }

            // ----- setup注視定数
            if(_currentCut._aimConst != null)
            {
                if(_currentCut._aimConst._targetModel >= 0
                && _currentCut._aimConst._targetModel < otherPlayer.Length)
                {
                    utlBattleSystemBattlePlayer target  = otherPlayer[_currentCut._aimConst._targetModel];
                    if(target != null && target._root != null)
                    {
                        Transform   joint   = _target.transform.Find(_currentCut._aimConst._joint);
                        if(joint != null)
                        {
                            // The procedure clears aim and orient constraints in setCut before
                            // calling changeCut, so each cut builds its constraints fresh.
                            utlBattleSystemProcedureBase.setAimConst(joint.gameObject, target._root.transform);
                        }
                    }
                }
            }

            // ----- setup補間定数
            if(_currentCut._oriConst != null)
            {
                if(_currentCut._oriConst._targetModel >= 0
                && _currentCut._oriConst._targetModel < otherPlayer.Length)
                {
                    utlBattleSystemBattlePlayer target  = otherPlayer[_currentCut._oriConst._targetModel];
                    if(target != null && target._root != null)
                    {
                        Transform   joint   = _target.transform.Find(_currentCut._oriConst._joint);
                        if(joint != null)
                        {
                            utlBattleSystemProcedureBase.setOrientConst(joint.gameObject, target._root.transform);
                        }
                    }
                }
            }


            // ----- 指定されているルート向けのアニメーション
            if(_currentCut._rootAnimation != null)
            {
                if(_targetRootAnimation != null)
                {
                    _targetRootAnimation.enabled    = false;
                }

                // Any previous root clip is stopped and removed, so the root's Animation holds
                // only this cut's clip.
                if(_root.animation != null)
                {
                    _root.animation.Stop();
                    if(_root.animation.clip != null)
                    {
                        AnimationClip     clip    = _root.animation.clip;
                        _root.animation.clip      = null;
                        _root.animation.RemoveClip(clip);
                    }
                }
                if(_root.animation == null)
                {
                    _root.AddComponent<Animation>();
                }

                _root.animation.AddClip(_currentCut._rootAnimation, (_currentCut._rootAnimation).name);
                _root.animation.clip        = _currentCut._rootAnimation;
                _root.animation.Play();

                _targetRootAnimation        = _root.animation[(_currentCut._rootAnimation).name];
                _targetRootAnimation.speed  = 1.0f;
                _targetRootAnimation.time   = -Time.deltaTime;
                _targetRootAnimation.enabled   = true;

                // The time reference then sets the root clip's time to the master frame every
                // LateUpdate, so the root motion follows the shared clock.
                if(_root.GetComponent<utlBattleSystemAnimationTimeReference>() == null)
                {
                    _root.AddComponent<utlBattleSystemAnimationTimeReference>();
                }
            }
            else
            {
                if(_root.animation != null)
                {
                    _root.animation.Stop();
                }

                // Without a root clip the root takes the cut's fixed position and rotation,
                // relative to the dynamic parent if one was attached.
                _root.transform.localPosition   = _currentCut._position;
                _root.transform.localRotation   = _currentCut._rotation;
            }
            _root.transform.localScale      = _currentCut._scale;




            // Both values are recomputed from the tracks of the new cut.
            _motionEnd      = 0.0f;
            _loopTrackIndex = 0;

            if(_currentCut._tracks != null)
            {
                foreach(TrackData track in _currentCut._tracks)
                {
                    // The loop track is the last track that starts at or before loopBackTime, so
                    // it is playing at that time; track 0 if no later track does.
                    if(track != _currentCut._tracks[0] && track._time <= _currentCut._loopBackTime)
                    {
                        // Example: tracks starting at 0, 1 and 3 with loopBackTime 2 give index 1;
                        // the decrement keeps the index inside the array.
                        _loopTrackIndex++;
                        if(_currentCut._tracks.Length == _loopTrackIndex)
                        {
                            _loopTrackIndex--;
                        }
                    }

                    // Example: a track starting at 1.0 with _endTime 2.5 ends at 3.5 on the cut
                    // clock.
                    if(_motionEnd < track._time + track._trackData._endTime)
                    {
                        _motionEnd  = track._time + track._trackData._endTime;
                    }
                }
            }

            // ----- モデルの表示・拒否設定
            _target.SetActiveRecursively(_currentCut._hideModel == false);
            // The weapon is only changed when the cut hides it, and then it is deactivated.
            if(_currentCut._hideWeapon && _weapon != null)
            {
                _weapon.SetActiveRecursively(_currentCut._hideWeapon == false);
            }

            // ------ 最初のトラックは強制
            if (_currentCut._tracks.Length > 0)
            {
                // Passing true forces the first track in at once; LateUpdate adds the rest without
                // forcing.
                _manager.addTrack(_currentCut._tracks[0]._trackData, true);
            }
        }
        else
        {
            _root.transform.localPosition   = _position;
            _root.transform.localRotation   = _rotation;
        }

    }

    /// <summary>
    /// Exposes the root so that the procedure can show or hide the whole player.
    /// </summary>
    public GameObject    _instanceRootObject
    {
        get { return(_root); }
    }
}
