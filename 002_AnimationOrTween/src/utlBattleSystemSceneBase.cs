/*
 * Holds the serializable description of a multi-cut scene and the helpers that move it between
 * stored data and live scene objects. Static objects keep one placement and hidden-renderer list
 * per cut name, and dynamic objects keep one animation timeline per cut name. Cuts carry camera,
 * light, effect and duration settings, and StartInfo carries fade settings. The name-keyed wrapper
 * classes turn plain arrays into ordered maps that Unity can serialize. The apply helpers push
 * stored light and camera values onto GameObjects, the feedback helpers copy live transforms,
 * renderer visibility, light and camera component values back into the data, and the convert
 * helpers upgrade older data in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class utlBattleSystemSceneBase : MonoBehaviour
{
    #region Safety type collection

    /// <summary>
    /// Pairs a cut name with its CutInfo; a pair built by the constructor has the empty name and a
    /// fresh CutInfo.
    /// </summary>
    [System.Serializable]
    public class NamePairCutInfo
    {
        public string _name = string.Empty;
        public CutInfo _value = new CutInfo();

        public NamePairCutInfo()
        {
        }

        /// <summary>
        /// Uses reflection to find a public method named destroy on the value's runtime type and
        /// calls it with no arguments when it exists; otherwise nothing happens. _value must be
        /// non-null because GetType is called on it.
        /// </summary>
        public void destroy()
        {
            MethodInfo m = _value.GetType().GetMethod("destroy");
            if(m != null)
                m.Invoke(_value, null);
        }

        /// <summary>
        /// Stores the given reference as is, without copying, so the caller and this pair share the
        /// same CutInfo.
        /// </summary>
        public void set(string name, CutInfo source)
        {
            _name = name;
            _value = source;
        }
    }

    /// <summary>
    /// Ordered map from cut name to CutInfo, kept as a plain array so it serializes; every lookup
    /// is a linear scan, and add keeps names unique.
    /// </summary>
    [System.Serializable]
    public class NamePairArrayCutInfo
    {
        public NamePairCutInfo[] _data = new NamePairCutInfo[0];

        public NamePairArrayCutInfo()
        {
        }

        /// <summary>
        /// Returns the first entry whose name compares equal under string.CompareTo, or null. A
        /// null name argument throws, and an entry with a null name never matches because
        /// CompareTo(null) returns 1. The result is typed as object, so callers cast it back with
        /// as.
        /// </summary>
        private System.Object find(string name)
        {
            foreach (NamePairCutInfo nptmp in _data)
            {
                if (name.CompareTo(nptmp._name) == 0)
                    return nptmp;
            }
            return null;
        }

        /// <summary>
        /// Appends only when the name is absent, growing the array by exactly one and copying the
        /// old entries each time. For example, with entries [A, B], add("C") allocates three slots,
        /// copies A and B, and puts the new pair at index 2.
        /// </summary>
        public void add(string name)
        {
            if (find(name) != null)
                return;

            NamePairCutInfo[] nparr = new NamePairCutInfo[_data.Length + 1];
            System.Array.Copy(_data, nparr, _data.Length);
            _data = nparr;

            _data[_data.Length - 1] = new NamePairCutInfo();
            _data[_data.Length - 1].set(name, new CutInfo());
        }

        /// <summary>
        /// Overwrites the value of an existing entry, or appends a new one and then replaces the
        /// placeholder CutInfo that add created.
        /// </summary>
        public void set(string name, CutInfo value)
        {
            NamePairCutInfo nptmp = find(name) as NamePairCutInfo;
            if (nptmp != null)
            {
                nptmp._value = value;
            }
            else
            {
                add(name);
                // This works only because add always places the new pair at the last index and the
                // name was just shown to be absent, so the append cannot be skipped.
                _data[_data.Length - 1]._value = value;
            }
        }

        /// <summary>
        /// Returns the stored reference, not a copy. Null means either that no entry has the name
        /// or that the entry's value is null; callers cannot tell the two apart.
        /// </summary>
        public CutInfo get(string name)
        {
            NamePairCutInfo nptmp = find(name) as NamePairCutInfo;
            if (nptmp != null)
                return nptmp._value;
            return null;
        }

        /// <summary>
        /// Rebuilds the array without the entry at index; for example, [A, B, C] with index 1
        /// becomes [A, C]. A negative or too-large index keeps every entry but still replaces the
        /// array with a new one.
        /// </summary>
        public void remove(int index)
        {
            List<NamePairCutInfo> nplis = new List<NamePairCutInfo>();
            for (int i = 0; i < _data.Length; i++)
            {
                if (i != index)
                    nplis.Add(_data[i]);
            }
            _data = nplis.ToArray();
        }

        /// <summary>
        /// Drops every entry with the name, not just the first; entries edited directly in _data
        /// can repeat a name even though add prevents it.
        /// </summary>
        public void remove(string name)
        {
            List<NamePairCutInfo> nplis = new List<NamePairCutInfo>();
            foreach (NamePairCutInfo nptmp in _data)
            {
                if (name.CompareTo(nptmp._name) != 0)
                    nplis.Add(nptmp);
            }
            _data = nplis.ToArray();
        }

        /// <summary>
        /// Assigns the same LightInfo reference to every non-null cut, so afterwards all cuts share
        /// one object and an edit through any cut shows in all of them. A null value is ignored,
        /// while a value whose _lightInfo is null clears the light of every cut.
        /// </summary>
        public void setAllLight(CutInfo value)
        {
            if (value != null)
            {
                foreach (NamePairCutInfo nptmp in _data)
                {
                    if (nptmp._value != null)
                    {
                        nptmp._value._lightInfo = value._lightInfo;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Same name-and-value pairing as NamePairCutInfo, for TimelineInfo. TimelineInfo declares a
    /// public destroy, so the reflective call below finds and runs it.
    /// </summary>
    [System.Serializable]
    public class NamePairTimelineInfo
    {
        public string _name = string.Empty;
        public TimelineInfo _value = new TimelineInfo();

        public NamePairTimelineInfo()
        {
        }

        public void destroy()
        {
            MethodInfo m = _value.GetType().GetMethod("destroy");
            if (m != null)
                m.Invoke(_value, null);
        }

        public void set(string name, TimelineInfo source)
        {
            _name = name;
            _value = source;
        }
    }

    /// <summary>
    /// Ordered name-to-TimelineInfo map with the same find, add, set, get and remove rules as
    /// NamePairArrayCutInfo, including appending at the end and removing every entry with a
    /// matching name.
    /// </summary>
    [System.Serializable]
    public class NamePairArrayTimelineInfo
    {
        public NamePairTimelineInfo[] _data = new NamePairTimelineInfo[0];

        public NamePairArrayTimelineInfo()
        {
        }

        private System.Object find(string name)
        {
            foreach (NamePairTimelineInfo nptmp in _data)
            {
                if (name.CompareTo(nptmp._name) == 0)
                    return nptmp;
            }
            return null;
        }

        public void add(string name)
        {
            if (find(name) != null)
                return;

            NamePairTimelineInfo[] nparr = new NamePairTimelineInfo[_data.Length + 1];
            System.Array.Copy(_data, nparr, _data.Length);
            _data = nparr;

            _data[_data.Length - 1] = new NamePairTimelineInfo();
            _data[_data.Length - 1].set(name, new TimelineInfo());
        }

        public void set(string name, TimelineInfo value)
        {
            NamePairTimelineInfo nptmp = find(name) as NamePairTimelineInfo;
            if (nptmp != null)
            {
                nptmp._value = value;
            }
            else
            {
                // After add the new pair is the last element, so its fresh TimelineInfo is
                // replaced here by the caller's value.
                add(name);
                _data[_data.Length - 1]._value = value;
            }
        }

        public TimelineInfo get(string name)
        {
            NamePairTimelineInfo nptmp = find(name) as NamePairTimelineInfo;
            if (nptmp != null)
                return nptmp._value;
            return null;
        }

        public void remove(int index)
        {
            List<NamePairTimelineInfo> nplis = new List<NamePairTimelineInfo>();
            for (int i = 0; i < _data.Length; i++)
            {
                if (i != index)
                    nplis.Add(_data[i]);
            }
            _data = nplis.ToArray();
        }

        public void remove(string name)
        {
            List<NamePairTimelineInfo> nplis = new List<NamePairTimelineInfo>();
            foreach (NamePairTimelineInfo nptmp in _data)
            {
                if (name.CompareTo(nptmp._name) != 0)
                    nplis.Add(nptmp);
            }
            _data = nplis.ToArray();
        }
    }



    /// <summary>
    /// Same name-and-value pairing for AnyLocationInfo; AnyLocationInfo has no destroy method of
    /// its own, so destroy finds nothing to call.
    /// </summary>
    [System.Serializable]
    public class NamePairAnyLocationInfo
    {
        public string _name = string.Empty;
        public AnyLocationInfo _value = new AnyLocationInfo();

        public NamePairAnyLocationInfo()
        {
        }

        public void destroy()
        {
            MethodInfo m = _value.GetType().GetMethod("destroy");
            if (m != null)
                m.Invoke(_value, null);
        }

        public void set(string name, AnyLocationInfo source)
        {
            _name = name;
            _value = source;
        }
    }

    /// <summary>
    /// Ordered name-to-AnyLocationInfo map with the same lookup, append and removal rules as the
    /// other two wrapper arrays.
    /// </summary>
    [System.Serializable]
    public class NamePairArrayAnyLocationInfo
    {
        public NamePairAnyLocationInfo[] _data = new NamePairAnyLocationInfo[0];

        public NamePairArrayAnyLocationInfo()
        {
        }

        private System.Object find(string name)
        {
            foreach (NamePairAnyLocationInfo nptmp in _data)
            {
                if (name.CompareTo(nptmp._name) == 0)
                    return nptmp;
            }
            return null;
        }

        public void add(string name)
        {
            if (find(name) != null)
                return;

            NamePairAnyLocationInfo[] nparr = new NamePairAnyLocationInfo[_data.Length + 1];
            System.Array.Copy(_data, nparr, _data.Length);
            _data = nparr;

            _data[_data.Length - 1] = new NamePairAnyLocationInfo();
            _data[_data.Length - 1].set(name, new AnyLocationInfo());
        }

        public void set(string name, AnyLocationInfo value)
        {
            NamePairAnyLocationInfo nptmp = find(name) as NamePairAnyLocationInfo;
            if (nptmp != null)
            {
                nptmp._value = value;
            }
            else
            {
                add(name);
                _data[_data.Length - 1]._value = value;
            }
        }

        public AnyLocationInfo get(string name)
        {
            NamePairAnyLocationInfo nptmp = find(name) as NamePairAnyLocationInfo;
            if (nptmp != null)
                return nptmp._value;
            return null;
        }

        public void remove(int index)
        {
            List<NamePairAnyLocationInfo> nplis = new List<NamePairAnyLocationInfo>();
            for (int i = 0; i < _data.Length; i++)
            {
                if (i != index)
                    nplis.Add(_data[i]);
            }
            _data = nplis.ToArray();
        }

        public void remove(string name)
        {
            List<NamePairAnyLocationInfo> nplis = new List<NamePairAnyLocationInfo>();
            foreach (NamePairAnyLocationInfo nptmp in _data)
            {
                if (name.CompareTo(nptmp._name) != 0)
                    nplis.Add(nptmp);
            }
            _data = nplis.ToArray();
        }

        /// <summary>
        /// Writes one position, rotation and scale into every non-null entry while leaving each
        /// entry's hidden-mesh list untouched; on an empty array it does nothing.
        /// </summary>
        public void setPRS(Vector3 pos, Quaternion rot, Vector3 scale)
        {
            foreach (NamePairAnyLocationInfo nptmp in _data)
            {
                if (nptmp._value != null)
                {
                    nptmp._value._position = pos;
                    nptmp._value._rotation = rot;
                    nptmp._value._scale = scale;
                }
            }
        }
    }

    #endregion
    #region Static data

    /// <summary>
    /// A local transform snapshot plus the names of renderers that are hidden. Scale defaults to
    /// one, but rotation defaults to the all-zero quaternion rather than identity.
    /// </summary>
    [System.Serializable]
    public class AnyLocationInfo
    {
        public Vector3 _position;
        public Quaternion _rotation;
        public Vector3 _scale = Vector3.one;
        public string[] _hideMeshList;

        public AnyLocationInfo()
        {
        }

        /// <summary>
        /// Copies the value fields and gives the copy its own hide-list array. A null list stays
        /// null in the copy.
        /// </summary>
        public AnyLocationInfo duplicate()
        {
            AnyLocationInfo anytmp = new AnyLocationInfo();

            anytmp._position = this._position;
            anytmp._rotation = this._rotation;
            anytmp._scale = this._scale;

            if (this._hideMeshList != null)
            {
                anytmp._hideMeshList = new string[this._hideMeshList.Length];
                System.Array.Copy(this._hideMeshList, anytmp._hideMeshList, this._hideMeshList.Length);
            }
            return anytmp;
        }
    }

    /// <summary>
    /// Playback window for one clip; loops at normal speed by default.
    /// </summary>
    [System.Serializable]
    public class TrackInfo
    {
        public float _beginTime;
        public float _baseTime;
        public float _killTime;
        public string _name = string.Empty;
        public float _timeScale = 1.0f;
        public bool _isLoop = true;

        public TrackInfo()
        {
        }

        /// <summary>
        /// The clip must be non-null because its length is read. For example, a 2.5 second clip
        /// sets both _baseTime and _killTime to 2.5, while _beginTime, _timeScale and _isLoop keep
        /// their values.
        /// </summary>
        public void setupByClip(AnimationClip clip, string name)
        {
            _name = name;
            _baseTime = clip.length;
            _killTime = _baseTime;
        }
    }
    /// <summary>
    /// Places one track at _time on a timeline; each instance creates its own TrackInfo.
    /// </summary>
    [System.Serializable]
    public class ArrangeInfo
    {
        public float _time;
        public bool _isBlend;
        public TrackInfo _trackInfo = new TrackInfo();

        public ArrangeInfo()
        {
        }
    }


    [System.Serializable]
    public class DynamicParent
    {
        public string _parentJoint;
        public int _parentModel = -1;
        public DynamicParent()
        {
        }
    }

    /// <summary>
    /// _axis starts at 0 and _targetModel at -1 until they are assigned.
    /// </summary>
    [System.Serializable]
    public class AimConstrainData
    {
        public string _constrainJoint;
        public int _axis = 0;

        public int _targetModel = -1;
        public AimConstrainData()
        {

        }
    }

    [System.Serializable]
    public class OrientConstrainData
    {
        public string _constrainJoint;

        public int _targetModel = -1;
        public OrientConstrainData()
        {

        }
    }


    /// <summary>
    /// One dynamic object's data for a single cut: the arranged clips, a root animation, placement,
    /// visibility flags and optional parent and constraint links. Scale defaults to one while
    /// rotation defaults to the all-zero quaternion; convertDynamicData repairs data where both
    /// were left zero.
    /// </summary>
    [System.Serializable]
    public class TimelineInfo
    {
        public ArrangeInfo[] _info;
        public AnimationClip _rootAnimation;
        public bool _isTarget = false;
        public float _loopBackTime;
        public Vector3 _position;
        public Vector3 _scale = Vector3.one;
        public Quaternion _rotation;
        public bool _hideModel = false;
        public bool _hideWeapon = false;
        public DynamicParent _parent;
        public AimConstrainData _aimConst;
        public OrientConstrainData _orientConst;
        public TimelineInfo()
        {
        }

        /// <summary>
        /// Rebuilds _info with the new entry appended, so entries stay in insertion order rather
        /// than time order, and a null _info counts as empty. For example, starting from null,
        /// addClip(1.0f, a 3-second clip, "run") gives one entry with _time 1 and a track whose
        /// _baseTime is 3. The clip must be non-null.
        /// </summary>
        public void addClip(float time, AnimationClip clip, string name)
        {
            List<ArrangeInfo> lisInfo = new List<ArrangeInfo>();
            if (_info != null)
            {
                foreach (ArrangeInfo info in _info)
                    lisInfo.Add(info);
            }
            ArrangeInfo infotmp = new ArrangeInfo();
            infotmp._time = time;
            infotmp._trackInfo.setupByClip(clip, name);
            lisInfo.Add(infotmp);

            _info = lisInfo.ToArray();
        }


        /// <summary>
        /// An out-of-range index keeps every entry; a null _info becomes an empty array rather than
        /// staying null.
        /// </summary>
        public void removeClip(int index)
        {
            List<ArrangeInfo> lisInfo = new List<ArrangeInfo>();
            if (_info != null)
            {
                for (int i = 0; i < _info.Length; i++)
                {
                    ArrangeInfo info = _info[i];
                    if (i != index)
                        lisInfo.Add(info);
                }
            }
            _info = lisInfo.ToArray();
        }


        public void destroy()
        {
            if (_rootAnimation != null)
            {
            }
        }
    }

    /// <summary>
    /// An animated object: its prefabs, the instances created from them, one timeline per cut name
    /// in _tracData, and the clip name and index lists that setup builds from the animation
    /// package.
    /// </summary>
    [System.Serializable]
    public class DynamicObjectInfo
    {
        public GameObject _prefabObject;
        public GameObject _prefabPackage;
        public GameObject _prefabWeapon;
        public int _parentWeapon;
        public Vector3 _position;
        public Vector3 _scale = Vector3.one;
        public Quaternion _rotation;
        public GameObject _instanceObject;
        public GameObject _instanceWeapon;
        public NamePairArrayTimelineInfo _tracData;
        public List<string> _nameList;
        public List<int> _indexList;

        public DynamicObjectInfo()
        {
        }

        /// <summary>
        /// Rebuilds both lists from scratch on each call. Slot 0 always holds the "--select--"
        /// placeholder paired with -1, and clip k follows at slot k+1 paired with k. For example, a
        /// package with clips idle and hit gives names [--select--, idle, hit] and indexes [-1, 0,
        /// 1]. The package prefab is expected to carry utlBattleSystemAnimationPack.
        /// </summary>
        public void setup()
        {
            _nameList = new List<string>();
            _indexList = new List<int>();
            _nameList.Add("--select--");
            _indexList.Add(-1);

            if (_prefabPackage != null)
            {
                utlBattleSystemAnimationPack aniPack = _prefabPackage.GetComponent<utlBattleSystemAnimationPack>();
                if (aniPack._clips != null)
                {
                    for (int i = 0; i < aniPack._clips.Length; i++)
                    {
                        _nameList.Add(aniPack._clips[i]._name);
                        _indexList.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the clip of the first package entry whose name matches. It returns null when
        /// there is no package, no clip array or no match; name must be non-null.
        /// </summary>
        public AnimationClip getClip(string name)
        {
            if (_prefabPackage != null)
            {
                utlBattleSystemAnimationPack aniPack = _prefabPackage.GetComponent<utlBattleSystemAnimationPack>();
                if (aniPack._clips != null)
                {
                    for (int i = 0; i < aniPack._clips.Length; i++)
                    {
                        if (name.CompareTo(aniPack._clips[i]._name) == 0)
                            return aniPack._clips[i]._clip;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A non-animated object whose per-cut placement and hidden renderer names live in _cutData,
    /// keyed by cut name.
    /// </summary>
    [System.Serializable]
    public class StaticObjectInfo
    {
        public Vector3 _position;
        public Vector3 _scale = Vector3.one;
        public Quaternion _rotation;
        public GameObject _prefabObject;
        public GameObject _instanceObject;
        public string[] _defaultHide;

        public NamePairArrayAnyLocationInfo _cutData;

        public StaticObjectInfo()
        {
        }
    }
    #endregion
    #region Scene data

    /// <summary>
    /// Light settings for one cut. Intensity defaults to 1, while the colours and the rotation
    /// default to all zeros.
    /// </summary>
    [System.Serializable]
    public class LightInfo
    {
        public Color _color;
        public Quaternion _rotation;
        public Color _ambient;
        public Vector3 _position;
        public float _intensity = 1.0f;

        public LightInfo()
        {
        }
    }

    /// <summary>
    /// Settings for one camera in a cut. applyCameraData copies the clip, fog and colour filter
    /// values onto a camera, and feedbackSceneData reads them back from it.
    /// </summary>
    [System.Serializable]
    public class CameraInfo
    {
        public AnimationClip _cameraClip;
        public ColorFilter.BlendMode _colorFilterMode;
        public Color _colorFilterColor;
        public Color _fogColor;
        public bool _fogEnable = false;
        public FogMode _fogMode;
        public float _fogDensity;
        public float _fogStartDistance;
        public float _fogEndDistance;
        public float _loopBackTime;
        public CameraInfo()
        {
        }
    }

    [System.Serializable]
    public class EffectInfo
    {
        public bool _debugdisp = false;
        public string _name;
        public float _from;
        public float _life;
        public Quaternion _rotation;
        public Vector3 _position;
        public EffectInfo()
        {
        }
    }

    /// <summary>
    /// One cut's cameras, effects, light and length in seconds, which defaults to 1. Older data
    /// keeps bare clips in _cameraClips until convertCameraData moves them into _cameraData.
    /// </summary>
    [System.Serializable]
    public class CutInfo
    {
        public AnimationClip[] _cameraClips;	//obsolute
        public CameraInfo[] _cameraData;
        public EffectInfo[] _effectData;
        public LightInfo _lightInfo;
        public float _totalTime = 1.0f;

        public CutInfo()
        {
        }

        /// <summary>
        /// Arrays are copied shallowly: the new cut has its own arrays but shares the CameraInfo
        /// and EffectInfo objects and the clips, so editing one entry changes both cuts. The light
        /// is copied field by field into a new LightInfo.
        /// </summary>
        public CutInfo duplicate()
        {
            CutInfo cuttmp = new CutInfo();

            cuttmp._totalTime = this._totalTime;

            if (this._cameraClips != null)
            {
                cuttmp._cameraClips = new AnimationClip[this._cameraClips.Length];
                System.Array.Copy(this._cameraClips, cuttmp._cameraClips, this._cameraClips.Length);
            }
            if (this._cameraData != null)
            {
                cuttmp._cameraData = new CameraInfo[this._cameraData.Length];
                System.Array.Copy(this._cameraData, cuttmp._cameraData, this._cameraData.Length);
            }

            if (this._lightInfo != null)
            {
                cuttmp._lightInfo = new LightInfo();
                cuttmp._lightInfo._ambient = this._lightInfo._ambient;
                cuttmp._lightInfo._color = this._lightInfo._color;
                cuttmp._lightInfo._rotation = this._lightInfo._rotation;
                cuttmp._lightInfo._intensity = this._lightInfo._intensity;
                cuttmp._lightInfo._position = this._lightInfo._position;

            }
            if (this._effectData != null)
            {
                cuttmp._effectData = new EffectInfo[this._effectData.Length];
                System.Array.Copy(this._effectData, cuttmp._effectData, this._effectData.Length);
            }
            return cuttmp;
        }
    }


    /// <summary>
    /// The cut map array has six slots, each of which starts null when constructed in code.
    /// </summary>
    [System.Serializable]
    public class DirectInfo
    {
        public float _changeLife = 0.0f;
        public NamePairArrayCutInfo[] _cutInfo = new NamePairArrayCutInfo[6];

        public DirectInfo()
        {
        }
    }
    #endregion
    #region Start

    /// <summary>
    /// Fade settings: fading is off by default, and the fade colour is black with a speed of 0.02.
    /// </summary>
    [System.Serializable]
    public class StartInfo
    {
        public bool _enableFade = false;
        public bool _isEveryFadeChek = false;
        public Color _fadeColor = Color.black;
        public float _fadeSpeed = 0.02f;

        public StartInfo()
        {
        }
    }
    #endregion

    public GameObject[] _editCamera = null;
    public GameObject _editEffect = null;

    /// <summary>
    /// These start as empty arrays rather than null, so loops over a freshly created component need
    /// no null check.
    /// </summary>
    public StaticObjectInfo[] _staticData = new StaticObjectInfo[0];
    public DynamicObjectInfo[] _dynamicData = new DynamicObjectInfo[0];
    public StartInfo _startData = new StartInfo();

    /// <summary>
    /// The flag is static, so it is shared by every instance. The class only ever sets it to true,
    /// so after one commonInit call it reads true everywhere.
    /// </summary>
    private static bool __gRunning = false;
    public static bool _gRunning { get { return __gRunning; } }

    protected void commonInit()
    {
        __gRunning = true;
    }

    /// <summary>
    /// Drops every entry whose name is the empty string, which is the name a pair has straight from
    /// its constructor. The wrapper must be non-null.
    /// </summary>
    public void removeEmpty(ref NamePairArrayCutInfo cutInfo)
    {
        cutInfo.remove(string.Empty);
    }

    public void removeEmpty(ref StaticObjectInfo staInfo)
    {
        // _cutData must be non-null, or the call throws.
        staInfo._cutData.remove(string.Empty);
    }

    public void removeEmpty(ref DynamicObjectInfo dynInfo)
    {
        dynInfo._tracData.remove(string.Empty);
    }

    /// <summary>
    /// Upgrades older cut data in place, and only when _cameraData is null or empty and
    /// _cameraClips is non-null. Each clip becomes a CameraInfo with default fog and filter values,
    /// and _cameraClips is then set to null so the conversion cannot run twice. For example, two
    /// clips with a null _cameraData give two CameraInfo entries holding clip 0 and clip 1. When
    /// _cameraData already has entries, nothing changes even if _cameraClips is set.
    /// </summary>
    public void convertCameraData(CutInfo cut)
    {
        if (cut._cameraData == null || cut._cameraData.Length == 0)
        {
            if (cut._cameraClips != null)
            {
                // An empty clip array still ends as an empty, non-null _cameraData with
                // _cameraClips cleared.
                if (cut._cameraClips.Length == 0)
                {
                    cut._cameraData = new CameraInfo[0];
                    cut._cameraClips = null;
                }
                else
                {
                    cut._cameraData = new CameraInfo[cut._cameraClips.Length];
                    for (int i = 0; i < cut._cameraData.Length; i++)
                    {
                        cut._cameraData[i] = new CameraInfo();
                        cut._cameraData[i]._cameraClip = cut._cameraClips[i];
                    }
                    cut._cameraClips = null;
                }
            }
        }
    }

    /// <summary>
    /// Repairs a timeline only when both its rotation is the all-zero quaternion and its scale
    /// equals zero, which is the state of fields that were never set. A zero rotation with a
    /// non-zero scale is left as it is. Vector3 equality in Unity compares approximately, so a
    /// scale very close to zero also counts as zero.
    /// </summary>
    public void convertDynamicData(TimelineInfo tim)
    {
        if (tim._rotation.x == 0 && tim._rotation.y == 0 && tim._rotation.z == 0 && tim._rotation.w == 0 &&
            tim._scale == Vector3.zero)
        {
            tim._rotation = Quaternion.identity;
            tim._scale = Vector3.one;
        }
    }

    /// <summary>
    /// Sets the local rotation and position first, then the colour and intensity when a Light is
    /// present, and the ambient colour when a LightAmbientManager is present. light and info must
    /// be non-null.
    /// </summary>
    public static void applyLightData(GameObject light, LightInfo info)
    {
        light.transform.localRotation = info._rotation;
        light.transform.localPosition = info._position;
        Light l = light.GetComponent<Light>();
        if (l != null)
        {
            l.color = info._color;
            l.intensity = info._intensity;
        }
        LightAmbientManager lam = light.GetComponent<LightAmbientManager>();
        if (lam != null)
        {
            lam._ambientColor = info._ambient;
        }
    }

    /// <summary>
    /// Adds a new component of each type on every call without looking for existing ones. It leaves
    /// the Camera component disabled, so the camera renders nothing until it is enabled again.
    /// info._cameraClip must be non-null because its name is read.
    /// </summary>
    public static void applyCameraData(GameObject camera, CameraInfo info)
    {
        camera.AddComponent<Animation>();
        camera.AddComponent<CameraTargetAim>();
        camera.AddComponent<AnimationSwingPosition>();

        CameraFog cf = camera.AddComponent<CameraFog>();
        cf._fogColor = info._fogColor;
        cf._fogDensity = info._fogDensity;
        cf._fogEnable = info._fogEnable;
        cf._fogEndDistance = info._fogEndDistance;
        cf._fogMode = info._fogMode;
        cf._fogStartDistance = info._fogStartDistance;

        ColorFilter colf = camera.AddComponent<ColorFilter>();
        colf._blendMode = info._colorFilterMode;
        colf._color = info._colorFilterColor;

        // Registers the clip under its own name and makes it the default clip, so a Play call
        // without a name plays it.
        camera.animation.AddClip(info._cameraClip, info._cameraClip.name);
        camera.animation.clip = info._cameraClip;
        camera.camera.enabled = false;
    }

    public static AnimationClip CreateEffectClip(EffectInfo[] info)
    {
        return null;
    }

    public static void applyEffectData(GameObject effect, EffectInfo[] info)
    {
    }

    public static void applyStaticObjectInfo(StaticObjectInfo sta, string cutName)
    {
    }

    private static void applyObjectHideName(Transform trans, string[] hideNames)
    {
    }

    public static void applyDynamicObjectInfo(DynamicObjectInfo dyn, string cutName, DynamicObjectInfo[] dyns)
    {
    }

    /// <summary>
    /// Records the live instance's state as the entry for cutName and replaces any earlier entry.
    /// It does nothing when there is no prefab, and it creates _cutData on first use. Without an
    /// instance it stores a default snapshot: zero position, all-zero rotation, scale one and a
    /// null hide list.
    /// </summary>
    public static void feedbackStaticObjectInfot(StaticObjectInfo sta, string cutName)
    {
        if (sta._prefabObject != null)
        {
            if (sta._cutData == null)
                sta._cutData = new NamePairArrayAnyLocationInfo();

            AnyLocationInfo anyInfo = new AnyLocationInfo();
            if(sta._instanceObject != null)
            {
                List<string> lisname = new List<string>();
                // The hide list includes the instance root itself when its renderer is disabled,
                // plus every disabled renderer below it.
                collectObjectHideName(sta._instanceObject.transform, lisname);
                anyInfo._hideMeshList = lisname.ToArray();
                anyInfo._position = sta._instanceObject.transform.localPosition;
                anyInfo._rotation = sta._instanceObject.transform.localRotation;
                anyInfo._scale = sta._instanceObject.transform.localScale;
            }
            sta._cutData.set(cutName, anyInfo);
        }
    }

    /// <summary>
    /// Walks the hierarchy depth first, checking each node before its children and visiting
    /// children from last to first. For example, a root with an enabled renderer and children A and
    /// B whose renderers are both disabled gives [B, A]. Nodes without a renderer add nothing, but
    /// their children are still visited. Only names are stored, so objects that share a name cannot
    /// be told apart.
    /// </summary>
    private static void collectObjectHideName(Transform trans, List<string> hideNames)
    {
        if (trans.gameObject.renderer != null)
        {
            if (!trans.gameObject.renderer.enabled)
            {
                hideNames.Add(trans.name);
            }
        }

        for (int i = trans.GetChildCount() - 1; i >= 0; i--)
        {
            collectObjectHideName(trans.GetChild(i), hideNames);
        }
    }

    /// <summary>
    /// Makes sure a timeline exists for cutName, then copies the transform of the instance's
    /// parent, not of the instance itself. It needs a non-null _tracData and, when a prefab is set,
    /// an instance that has a parent.
    /// </summary>
    public static void feedbackDynamicObjectInfo(DynamicObjectInfo dyn, string cutName)
    {
        TimelineInfo time = dyn._tracData.get(cutName);
        if (time == null)
        {
            dyn._tracData.add(cutName);
            // Read again after add, because add stores a new TimelineInfo under the name.
            time = dyn._tracData.get(cutName);
        }

        if (dyn._prefabObject != null)
        {
            // Without a root animation, the parent's transform also becomes the object's base
            // placement as well as the cut's placement.
            if (time._rootAnimation == null)
            {
                dyn._position = dyn._instanceObject.transform.parent.localPosition;
                dyn._rotation = dyn._instanceObject.transform.parent.localRotation;
                dyn._scale = dyn._instanceObject.transform.parent.localScale;
            }
                time._position = dyn._instanceObject.transform.parent.localPosition;
                time._rotation = dyn._instanceObject.transform.parent.localRotation;
                time._scale = dyn._instanceObject.transform.parent.localScale;
        }
    }

    /// <summary>
    /// Reverses the apply helpers by copying live light and camera values into the cut. When light
    /// is non-null, cut._lightInfo must be non-null. Cameras are matched to CameraInfo entries by
    /// reference equality between the entry's clip and the camera's default animation clip. A
    /// camera with no matching entry changes nothing, and several entries sharing one clip all
    /// receive the same values.
    /// </summary>
    public static void feedbackSceneData(CutInfo cut, Light light, Camera[] camera)
    {
        if (light != null)
        {
            cut._lightInfo._rotation = light.transform.localRotation;
            cut._lightInfo._position = light.transform.localPosition;
            Light l = light.GetComponent<Light>();
            if (l != null)
            {
                cut._lightInfo._color = l.color;
                cut._lightInfo._intensity = l.intensity;
            }
            LightAmbientManager lam = light.gameObject.GetComponent<LightAmbientManager>();
            if (lam != null)
            {
                cut._lightInfo._ambient = lam._ambientColor;
            }
        }

        // The camera loop runs whenever the cut has _cameraData, where the values are written.
        if (cut._cameraData != null)
        {
            // camera must be non-null here; cameras without an Animation component are skipped.
            foreach (Camera cam in camera)
            {
                if (cam.gameObject.animation != null)
                {
                    foreach (CameraInfo cinfo in cut._cameraData)
                    {
                        if (cinfo._cameraClip == cam.gameObject.animation.clip)
                        {
                            CameraFog cf = cam.gameObject.GetComponent<CameraFog>();
                            if (cf != null)
                            {
                                cinfo._fogColor = cf._fogColor;
                                cinfo._fogDensity = cf._fogDensity;
                                cinfo._fogEnable = cf._fogEnable;
                                cinfo._fogEndDistance = cf._fogEndDistance;
                                cinfo._fogMode = cf._fogMode;
                                cinfo._fogStartDistance = cf._fogStartDistance;
                            }

                            ColorFilter colf = cam.gameObject.GetComponent<ColorFilter>();
                            if (colf != null)
                            {
                                cinfo._colorFilterMode = colf._blendMode;
                                cinfo._colorFilterColor = colf._color;
                            }
                        }
                    }
                }
            }
        }
    }
}
