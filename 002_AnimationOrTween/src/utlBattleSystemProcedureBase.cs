/*
 * Base MonoBehaviour for battle sequences, built from serialized cut data. Static helpers build
 * the camera, light and effect GameObjects, then apply each cut's camera, light, effect and static
 * model settings to them. Static models are loaded from asset bundles. Their per-cut hide lists
 * are resolved once, in setupStaticModel, into renderer objects so that switching cuts only
 * toggles renderers. Aim and orient constraint components are tracked in static lists shared by
 * all instances and destroyed in bulk. OnDestroy frees effect bundles and instances, then calls
 * the virtual destroy for subclasses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class utlBattleSystemProcedureBase : MonoBehaviour
{
    protected GameObject _camera;
    protected CameraFog _cameraFog;
    protected ColorFilter _cameraFilter;
    protected CutData _currentCut;
    protected float _directionTime;
    public GameObject[] _dynamicObjects;
    protected float _endTime;
    protected bool _autoShift;
    protected GameObject _light;
    /// <summary>
    /// Static, so the most recent camera clip chosen by setCameraParam is shared by every instance.
    /// </summary>
    protected static AnimationClip _lastCameraClip;
    protected GameObject _effect;
    /// <summary>
    /// Shared across all instances; clearAimConst and clearOrientConst destroy every component
    /// these lists hold.
    /// </summary>
    protected static List<AimConstrain> _gAimConst = new List<AimConstrain>();
    protected static List<OrientConstrain> _gOrientConst = new List<OrientConstrain>();
    protected utlBattleSystemBattlePlayer[] _players;
    public StartData _startData;
    public StaticDataList[] _staticObjects;

    /// <summary>
    /// Enables every renderer in the hierarchy, then disables those whose GameObject name is in
    /// hideNames; the name check runs per node, so a hidden parent does not hide its children.
    /// </summary>
    private static void applyObjectHideName(Transform trans, string[] hideNames)
    {
        if (trans.gameObject.renderer != null)
        {
            trans.gameObject.renderer.enabled = true;
            foreach (string str in hideNames)
            {
                if (str.CompareTo(trans.gameObject.name) == 0)
                {
                    trans.gameObject.renderer.enabled = false;
                    break;
                }
            }
        }
        for (int i = trans.GetChildCount() - 1; i >= 0; i--)
        {
            applyObjectHideName(trans.GetChild(i), hideNames);
        }
    }

    /// <summary>
    /// Resets the whole hierarchy to visible first, so renderers hidden by the previous cut come
    /// back before this cut's list is applied.
    /// </summary>
    public static void applyObjectHideObjectList(Transform trans, ref List<GameObject> hideObject)
    {
        showAll(trans);
        foreach (GameObject obj2 in hideObject)
        {
            obj2.renderer.enabled = false;
        }
    }

    public virtual void init()
    {
    }

    /// <summary>
    /// Records the names of renderers that are already disabled in the hierarchy; these become the
    /// default hide list for cuts that give none.
    /// </summary>
    public static void initDefaultHideName(Transform trans, ref List<string> hideNames)
    {
        if ((trans.gameObject.renderer != null) && !trans.gameObject.renderer.enabled)
        {
            hideNames.Add(trans.gameObject.name);
        }
        for (int i = trans.GetChildCount() - 1; i >= 0; i--)
        {
            initDefaultHideName(trans.GetChild(i), ref hideNames);
        }
    }

    public static void initStaticObjectHide(StaticDataList sta)
    {
        foreach (StaticCutData data in sta._cutData)
        {
            List<string> hideList = new List<string>();
            // A cut with a null or empty _hideMeshList falls back to the model's defaults; the
            // names are copied into a new list because setCutObjectHide removes them as it
            // matches.
            string[] strArray = (data._hideMeshList != null && data._hideMeshList.Length > 0) ? data._hideMeshList : sta._defaultHide;
            foreach (string str in strArray)
            {
                hideList.Add(str);
            }
            setCutObjectHide(sta._model.transform, hideList, ref data._hideMeshObjectList);
        }
    }

    /// <summary>
    /// Builds a disabled camera, depth -1, whose culling mask 1 renders only layer 0, with fog
    /// enabled and the animation, aim and filter components the cut setup later drives.
    /// </summary>
    public static GameObject createCamera()
    {
        GameObject obj2 = new GameObject("__Camera");
        obj2.AddComponent<Camera>();
        obj2.AddComponent<GeneralDelayEnableCamera>();
        obj2.AddComponent<Animation>();
        obj2.AddComponent<CameraTargetAim>();
        obj2.AddComponent<AnimationSwingPosition>();
        CameraFog fog = obj2.AddComponent<CameraFog>();
        fog._fogEnable = true;
        obj2.camera.enabled = false;
        obj2.camera.depth = -1f;
        obj2.camera.cullingMask = 1;
        obj2.AddComponent<ColorFilter>();
        obj2.AddComponent<utlBattleSystemAnimationTimeReference>();
        return obj2;
    }

    public static GameObject createEffect()
    {
        GameObject obj2 = new GameObject("__Effect");
        obj2.AddComponent<utlBattleSystemEffectRuntime>();
        obj2.AddComponent<Animation>();
        return obj2;
    }

    public static AnimationClip CreateEffectClip(EffectData[] info)
    {
        AnimationClip clip = new AnimationClip();
        foreach (EffectData data in info)
        {
            AnimationEvent evt = new AnimationEvent();
            // _from counts frames at 60 per second, e.g. 30 gives an event at 0.5 seconds.
            evt.time = data._from / 60f;
            evt.functionName = "generateEffectGlobal";
            // Joint index 0 is written as a placeholder because generateEffectGlobal ignores it;
            // "R" is passed as the format of the position and rotation components.
            evt.stringParameter = data._name + ":0:" + data._position.ToString("R") + ":" + data._rotation.ToString("R");
            clip.AddEvent(evt);
        }
        clip.name = "WorldEffectEvent";
        return clip;
    }

    public static GameObject createLight()
    {
        GameObject obj2 = new GameObject("__Light");
        Light light = obj2.AddComponent<Light>();
        light.type = LightType.Directional;
        obj2.AddComponent<LightAmbientManager>();
        return obj2;
    }

    /// <summary>
    /// Releases the bundles first, then destroys the instances, restarts background camera drawing
    /// and lets subclasses clean up last.
    /// </summary>
    private void OnDestroy()
    {
        utlBattleSystemEffect.freeEffect();
        utlBattleSystemEffectRuntime.destroyInstance();
        GeneralBgCamera.startDraw();
        this.destroy();
    }

    /// <summary>
    /// Destroys each live component immediately, then empties the list so it holds no destroyed
    /// references.
    /// </summary>
    private static void clearConst<T>(List<T> list) where T: baseConstrain
    {
        foreach (T item in list)
        {
            if (item != null)
            {
                UnityEngine.Object.DestroyImmediate(item);
            }
        }
        list.Clear();
    }

    public static void clearAimConst()
    {
        clearConst<AimConstrain>(_gAimConst);
    }

    public static void clearOrientConst()
    {
        clearConst<OrientConstrain>(_gOrientConst);
    }

    public static void setAimConst(GameObject obj, Transform target)
    {
        setConst<AimConstrain>(_gAimConst, obj, target);
    }

    public static void setCameraParam(CutData cutData, ref AnimationClip lastCameraClip, GameObject cameraObject, ref CameraFog cameraFog, ref ColorFilter cameraFilter)
    {
        if (((cutData != null) && (cutData._camera != null)) && (cutData._camera.Length > 0))
        {
            // Random.Range with ints excludes the upper bound, so three cameras give an index of
            // 0, 1 or 2.
            CameraData data = cutData._camera[UnityEngine.Random.Range(0, cutData._camera.Length)];
            if (data != null)
            {
                if (cameraFog != null)
                {
                    cameraFog._fogColor = data._fogColor;
                    cameraFog._fogDensity = data._fogDensity;
                    cameraFog._fogEnable = data._fogEnable;
                    cameraFog._fogEndDistance = data._fogEndDistance;
                    cameraFog._fogMode = data._fogMode;
                    cameraFog._fogStartDistance = data._fogStartDistance;
                }
                if (cameraFilter != null)
                {
                    cameraFilter._color = data._colorFilterColor;
                    cameraFilter._blendMode = data._colorFilterMode;
                }
                // Stored even when null, so a camera entry without a clip clears the last clip.
                lastCameraClip = data._cameraClip;
                if (lastCameraClip != null)
                {
                    lastCameraClip.wrapMode = WrapMode.Once;
                    // Passing a null curve removes any curve on Camera.m_Enabled from the clip, so
                    // the clip cannot switch the camera on or off.
                    lastCameraClip.SetCurve(string.Empty, typeof(Camera), "m_Enabled", null);
                    cameraObject.animation.AddClip(lastCameraClip, lastCameraClip.name);
                    cameraObject.animation.clip = lastCameraClip;
                    // Plays with other clips stopped, then Sample applies the clip's first pose at
                    // once instead of waiting for the next frame.
                    cameraObject.animation.Play(AnimationPlayMode.Stop);
                    cameraObject.animation.Sample();
                }
            }
        }
    }

    /// <summary>
    /// Adds the constraint to obj and records it in the shared list so the clear methods can
    /// destroy it later.
    /// </summary>
    private static void setConst<T>(List<T> list, GameObject obj, Transform target) where T: baseConstrain
    {
        T item = obj.AddComponent<T>();
        item._target = target;
        list.Add(item);
    }

    public static void setEffectParam(CutData cutData, GameObject effectObject)
    {
        if (((cutData != null) && (cutData._effect != null)) && (cutData._effect.Length > 0))
        {
            // A fresh event clip is built on every call, and all of the cut's effects are
            // scheduled in it.
            AnimationClip clip = CreateEffectClip(cutData._effect);
            effectObject.animation.AddClip(clip, clip.name);
            effectObject.animation.clip = clip;
            effectObject.animation.Play(AnimationPlayMode.Stop);
            effectObject.animation.Sample();
        }
    }

    public static void setLightParam(CutData cutData, ref GameObject lightObject)
    {
        if ((cutData != null) && (lightObject != null))
        {
            Light component = lightObject.GetComponent<Light>();
            // The rotation is applied even without a Light component, and the color and ambient
            // changes are skipped when their components are missing.
            lightObject.transform.localRotation = cutData._light._rotation;
            if (component != null)
            {
                component.color = cutData._light._color;
                component.intensity = cutData._light._intensity;
            }
            LightAmbientManager manager = lightObject.GetComponent<LightAmbientManager>();
            if (manager != null)
            {
                manager._ambientColor = cutData._light._ambient;
            }
        }
    }

    public static void setOrientConst(GameObject obj, Transform target)
    {
        setConst<OrientConstrain>(_gOrientConst, obj, target);
    }

    public static void setStaticModelParam(string cutName, StaticDataList dat)
    {
        // The transform is reset first, so when no cut matches cutName the model stays at its
        // local origin with unit scale and its hide state unchanged.
        if (dat._model != null)
        {
            dat._model.transform.localPosition = Vector3.zero;
            dat._model.transform.localRotation = Quaternion.identity;
            dat._model.transform.localScale = Vector3.one;
            foreach (StaticCutData data in dat._cutData)
            {
                // The first cut whose name matches wins; its pose is applied and its hide list
                // shown.
                if (cutName.CompareTo(data._name) == 0)
                {
                    dat._model.transform.localPosition = data._position;
                    dat._model.transform.localRotation = data._rotation;
                    dat._model.transform.localScale = data._scale;
                    applyObjectHideObjectList(dat._model.transform, ref data._hideMeshObjectList);
                    return;
                }
            }
        }
    }

    public static void setupStaticModel(StaticDataList dat)
    {
        FileManager manager = FileManager._instance;
        // The bundle is looked up under the file name plus the asset bundle extension; when it is
        // missing or empty, _model stays unset.
        GeneralResourceFile resource = manager.getResource(dat._fileName + GeneralFileExtInfo._gAssetBundleExtention);
        if ((resource != null) && (resource.assetBundle != null))
        {
            GameObject mainAsset = resource.assetBundle.mainAsset as GameObject;
            if (mainAsset != null)
            {
                dat._model = UnityEngine.Object.Instantiate(mainAsset, dat._position, dat._rotation) as GameObject;
                dat._model.transform.localScale = dat._scale;
                List<string> hideNames = new List<string>();
                // Defaults are read from the fresh instance before initStaticObjectHide runs,
                // because cuts without their own hide list use _defaultHide.
                initDefaultHideName(dat._model.transform, ref hideNames);
                dat._defaultHide = hideNames.ToArray();
                initStaticObjectHide(dat);
            }
        }
    }

    /// <summary>
    /// Each hide name claims one renderer: the first match found removes it from hideList, and
    /// recursion stops once the list is empty.
    /// </summary>
    private static void setCutObjectHide(Transform trans, List<string> hideList, ref List<GameObject> hideObject)
    {
        if (hideList.Count != 0)
        {
            if (trans.gameObject.renderer != null)
            {
                string name = trans.gameObject.name;
                for (int i = hideList.Count - 1; i >= 0; i--)
                {
                    if (name.CompareTo(hideList[i]) == 0)
                    {
                        hideObject.Add(trans.gameObject);
                        hideList.RemoveAt(i);
                        break;
                    }
                }
            }
            for (int j = trans.GetChildCount() - 1; j >= 0; j--)
            {
                setCutObjectHide(trans.GetChild(j), hideList, ref hideObject);
            }
        }
    }

    protected virtual void destroy()
    {
    }

    private static void showAll(Transform trans)
    {
        if (trans.gameObject.renderer != null)
        {
            trans.gameObject.renderer.enabled = true;
        }
        for (int i = trans.GetChildCount() - 1; i >= 0; i--)
        {
            showAll(trans.GetChild(i));
        }
    }

    /// <summary>
    /// Settings for one camera choice of a cut: the camera clip plus fog and color filter values.
    /// </summary>
    [Serializable]
    public class CameraData
    {
        public AnimationClip _cameraClip;
        public ColorFilter.BlendMode _colorFilterMode;
        public Color _colorFilterColor;
        public Color _fogColor;
        public bool _fogEnable;
        public FogMode _fogMode;
        public float _fogDensity;
        public float _fogStartDistance;
        public float _fogEndDistance;
        public float _loopBackTime;
    }

    [Serializable]
    public class CutData
    {
        public string _name;
        /// <summary>
        /// Each cut holds several camera choices, one of which setCameraParam picks at random.
        /// </summary>
        public float _time;
        public utlBattleSystemProcedureBase.CameraData[] _camera;
        public utlBattleSystemProcedureBase.LightData _light;
        public utlBattleSystemProcedureBase.EffectData[] _effect;
    }

    [Serializable]
    public class DirectionData
    {
        public utlBattleSystemProcedureBase.CutData[] _cut;
    }

    /// <summary>
    /// Length comes after the six real values, so its value, 6, is their count.
    /// </summary>
    public enum DIRECTION
    {
        ATTACK,
        DAMAGE00,
        DAMAGE01,
        BLOW00,
        CHANGE,
        WAIT,
        Length
    }

    [Serializable]
    public class EffectData
    {
        public string _name;
        /// <summary>
        /// Start frame at 60 frames per second; CreateEffectClip divides it by 60.
        /// </summary>
        public float _from;
        public float _life;
        public Quaternion _rotation;
        public Vector3 _position;
    }

    [Serializable]
    public class LightData
    {
        public Color _color;
        public float _intensity = 1f;
        public Quaternion _rotation;
        public Color _ambient;
    }

    [Serializable]
    public class StartData
    {
        public bool _enableFade;
        public Color _fadeColor = Color.black;
        public float _fadeSpeed = 0.02f;
    }

    [Serializable]
    public class StateDirectionData
    {
        public float _life;
        public utlBattleSystemProcedureBase.DirectionData[] _direction;
    }

    [Serializable]
    public class StaticCutData
    {
        public string _name;
        /// <summary>
        /// Filled at runtime by setupStaticModel with the renderers to hide for this cut, not from
        /// _hideMeshList directly.
        /// </summary>
        [NonSerialized]
        public List<GameObject> _hideMeshObjectList = new List<GameObject>();
        public string[] _hideMeshList;
        public Vector3 _position;
        public Quaternion _rotation;
        public Vector3 _scale;
    }

    [Serializable]
    public class StaticDataList
    {
        public string _fileName;
        [NonSerialized]
        public string[] _defaultHide;
        public Vector3 _position;
        public Quaternion _rotation;
        public Vector3 _scale = Vector3.one;

        /// <summary>
        /// Frees the bundle by the same name setupStaticModel loaded it under; nothing is freed
        /// when _fileName is empty.
        /// </summary>
        public void removeGameObject()
        {
            if (!string.IsNullOrEmpty(this._fileName))
            {
                FileManager._instance.freeByName(this._fileName + GeneralFileExtInfo._gAssetBundleExtention);
            }
        }

        [NonSerialized]
        public GameObject _model;
        public utlBattleSystemProcedureBase.StaticCutData[] _cutData;
    }
}
