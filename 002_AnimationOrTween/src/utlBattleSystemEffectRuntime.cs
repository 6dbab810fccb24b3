/*
 * Spawns effects from animation events and tracks their instances in static lists shared by every
 * component of this type. New instances go to a temporary list, and upgrade moves them into a
 * capped low or high priority list that evicts the oldest when full. destroyInstance first
 * notifies registered fake effects with "onChangeCut", then destroys every tracked instance and
 * stops all sound effects. Event strings are colon-separated: the effect name, then a joint index,
 * and for global effects a position and a rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class utlBattleSystemEffectRuntime : MonoBehaviour
{
    /// <summary>
    /// Cap on upgraded instances; when the combined low and high count reaches 16, the next upgrade
    /// evicts one.
    /// </summary>
    private static readonly int _gMaxEffectCount = 0x10;
    private static List<GameObject> _instancesHi = new List<GameObject>();
    private static List<GameObject> _instancesLo = new List<GameObject>();
    private static List<GameObject> _tempInstances = new List<GameObject>();
    private static List<GameObject> _fakeEffectPool = new List<GameObject>();

    /// <summary>
    /// Expects "name:index", e.g. "effect_hit:4", which parents the instance to joint 4,
    /// "SKL_002_CHEST", under this GameObject; a missing or non-numeric index throws.
    /// </summary>
    public void generateEffect(string name)
    {
        string[] strArray = name.Split(new char[] { ':' });
        GameObject obj2 = utlBattleSystemEffect.createEffectInstance(strArray[0]);
        if (obj2 != null)
        {
            GeneralParentCommand.parent(base.gameObject.transform, utlBattleSystemParentPoint._gParentJointName[int.Parse(strArray[1])], obj2.transform);
            _tempInstances.Add(obj2);
        }
    }

    public void generateEffectGlobal(string name)
    {
        // The string comes from CreateEffectClip, e.g. "effect_a:0:(1, 2, 3):(0, 0, 0, 1)"; field
        // 1 is not read here.
        string[] strArray = name.Split(new char[] { ':' });
        GameObject obj2 = utlBattleSystemEffect.createEffectInstance(strArray[0]);
        if (obj2 != null)
        {
            // Splitting on brackets and commas with empty entries removed turns "(1, 2, 3)" into
            // "1", " 2", " 3"; float.Parse accepts the leading spaces, and the invariant culture
            // keeps the decimal point.
            string[] strArray2 = strArray[2].Split(new char[] { '(', ',', ')' }, System.StringSplitOptions.RemoveEmptyEntries);
            float x = float.Parse(strArray2[0], System.Globalization.CultureInfo.InvariantCulture);
            float y = float.Parse(strArray2[1], System.Globalization.CultureInfo.InvariantCulture);
            float z = float.Parse(strArray2[2], System.Globalization.CultureInfo.InvariantCulture);
            obj2.transform.position = new Vector3(x, y, z);
            strArray2 = strArray[3].Split(new char[] { '(', ',', ')' }, System.StringSplitOptions.RemoveEmptyEntries);
            float num4 = float.Parse(strArray2[0], System.Globalization.CultureInfo.InvariantCulture);
            float num5 = float.Parse(strArray2[1], System.Globalization.CultureInfo.InvariantCulture);
            float num6 = float.Parse(strArray2[2], System.Globalization.CultureInfo.InvariantCulture);
            float num7 = float.Parse(strArray2[3], System.Globalization.CultureInfo.InvariantCulture);
            obj2.transform.rotation = new Quaternion(num4, num5, num6, num7);
            _tempInstances.Add(obj2);
        }
    }

    /// <summary>
    /// Only an instance still in the temporary list is moved; anything else is ignored.
    /// </summary>
    public static void upgrade(GameObject e)
    {
        for (int i = _tempInstances.Count - 1; i >= 0; i--)
        {
            if (_tempInstances[i] == e)
            {
                ckeckEffectPeek();
                // An instance named exactly "0" is low priority, and every other name is high
                // priority.
                if (e.name.CompareTo(0.ToString()) == 0)
                {
                    _instancesLo.Add(e);
                }
                else
                {
                    _instancesHi.Add(e);
                }
                _tempInstances.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Evicts a single instance when at the cap: the oldest low-priority one if any exist,
    /// otherwise the oldest high-priority one.
    /// </summary>
    private static void ckeckEffectPeek()
    {
        if ((_instancesHi.Count + _instancesLo.Count) >= _gMaxEffectCount)
        {
            if (_instancesLo.Count > 0)
            {
                Object.DestroyImmediate(_instancesLo[0]);
                _instancesLo.RemoveAt(0);
            }
            else
            {
                Object.DestroyImmediate(_instancesHi[0]);
                _instancesHi.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Only removes the object from the high-priority list without destroying it; low and temporary
    /// lists are not searched.
    /// </summary>
    public static void killEffect(GameObject obj)
    {
        for (int i = _instancesHi.Count - 1; i >= 0; i--)
        {
            if (_instancesHi[i] == obj)
            {
                _instancesHi.RemoveAt(i);
                return;
            }
        }
    }

    public static void destroyInstance()
    {
        SystemDebugLog.buffer("utlBattleSystemEffectRuntime:destroyInstance\n");
        sendCallChangeCutToFake();
        foreach (GameObject obj2 in _instancesLo)
        {
            if (obj2 != null)
            {
                Object.DestroyImmediate(obj2);
            }
        }
        _instancesLo.Clear();
        foreach (GameObject obj3 in _instancesHi)
        {
            if (obj3 != null)
            {
                Object.DestroyImmediate(obj3);
            }
        }
        _instancesHi.Clear();
        foreach (GameObject obj4 in _tempInstances)
        {
            if (obj4 != null)
            {
                Object.DestroyImmediate(obj4);
            }
        }
        _tempInstances.Clear();
        SoundSE.forceStopAll();
    }

    public static void sendCallChangeCutToFake()
    {
        // Walks backwards so removing destroyed entries, which compare equal to null in Unity,
        // does not skip the next element.
        for (int i = _fakeEffectPool.Count - 1; i >= 0; i--)
        {
            if (_fakeEffectPool[i] != null)
            {
                _fakeEffectPool[i].BroadcastMessage("onChangeCut", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                _fakeEffectPool.RemoveAt(i);
            }
        }
    }

    public static void registFake(GameObject obj)
    {
        // Null and already registered objects are ignored, so each fake appears once.
        if ((obj == null) || _fakeEffectPool.Contains(obj))
        {
            return;
        }
        _fakeEffectPool.Add(obj);
    }

    public static void removeFake(GameObject obj)
    {
        _fakeEffectPool.Remove(obj);
    }
}
