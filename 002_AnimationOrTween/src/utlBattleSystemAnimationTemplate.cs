/*
 * Stores target models, a weapon reference, a parent index and a named clip list as serialized
 * data. setClip replaces the clip of an existing name or appends a new entry, removeClip drops an
 * entry by position, and getClip looks up a clip by name. Every change rebuilds the array. A
 * static flag set in Start records that a template has started running, and can be read through
 * _gRunning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class utlBattleSystemAnimationTemplate : MonoBehaviour
{
    /// <summary>
    /// クリップデータ
    /// </summary>
    [Serializable()]
	public class ClipInfo
	{
        public string               _name   = string.Empty;
        public AnimationClip        _clip   = null;
    }

    public GameObject[] _targetModels;
    public GameObject   _targetWeapon;
    public int          _parentWeapon;
    public ClipInfo[]   _sourceClips;

    /// <summary>
    /// 何かに対して実施中であるかない（エディタ上から呼び出した時、キャッシュのロック解除をするかどうかの判定）
    /// </summary>
    private static bool __gRunning = false;

    /// <summary>
    /// バトル中であるかどうか
    /// </summary>
    public static bool _gRunning
    {
        get { return __gRunning; }
    }

    /// <summary>
    /// 初期化型コンストラクタ
    /// </summary>
    void Awake()
    {
        // Awake runs before Start, so the model slots exist before the running flag is set.
        init();
    }

    /// <summary>
    /// 状態管理開始
    /// </summary>
    void    Start()
    {
        // The flag is static, so any template's Start sets it for all; nothing in this class
        // clears it.
        __gRunning   = true;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void init()
    {
        if(_targetModels == null)
        {
            // Creates five empty slots only when no array was assigned; an existing array, even a
            // shorter one, is kept.
            _targetModels   = new GameObject[5];
        }
    }

    /// <summary>
    /// クリップを設定
    /// </summary>
    /// <param name="name"></param>
    /// <param name="clip"></param>
    public void setClip(string name, AnimationClip clip)
    {
        if(_sourceClips == null)
        {
            _sourceClips    = new ClipInfo[0];
        }

        foreach(ClipInfo info in _sourceClips)
        {
            // CompareTo gives 0 for equal names and the first match wins, so a later entry with
            // the same name is never updated; a null stored name compares unequal rather than
            // throwing.
            if(name.CompareTo(info._name) == 0)
            {
                info._clip  = clip;
                return;
            }
        }

        // 見つからなかったので無理やり作る
        addClip(name, clip);
    }

    /// <summary>
    /// クリップを追加
    /// </summary>
    /// <param name="name"></param>
    /// <param name="clip"></param>
    private void    addClip(string name, AnimationClip clip)
    {
        // Arrays cannot grow, so the entries are copied into a list, the new one is appended, and
        // the list is turned back into an array. Because setClip calls this only when no name
        // matched, names added through setClip stay unique.
        List<ClipInfo> list     = new List<ClipInfo>();

        foreach(ClipInfo info in _sourceClips)
        {
            list.Add(info);
        }

        ClipInfo    addInfo     = new ClipInfo();
        addInfo._clip           = clip;
        addInfo._name           = name;
        list.Add(addInfo);

        _sourceClips            = list.ToArray();
    }

    /// <summary>
    /// クリップを削除
    /// </summary>
    /// <param name="index"></param>
    public void    removeClip(int index)
    {
        // Rebuilds the array without the entry at index; an index out of range keeps every entry
        // but still replaces the array with a copy.
        List<ClipInfo> list     = new List<ClipInfo>();
        int             i       = 0;

        foreach(ClipInfo info in _sourceClips)
        {
            if(i != index)
            {
                list.Add(info);
            }

            i++;
        }

        _sourceClips            = list.ToArray();
    }

    /// <summary>
    /// クリップを取得
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public AnimationClip    getClip(string name)
    {
        // Returns null both for an unknown name and for a named entry that has no clip.
        if(_sourceClips == null)
        {
            return(null);
        }

        foreach(ClipInfo info in _sourceClips)
        {
            if(name.CompareTo(info._name) == 0)
            {
                return(info._clip);
            }
        }

        return(null);
    }
}
