/*
 * Static registry of loaded effect asset bundles, keyed by effect name, from which effects are
 * instantiated. addEffect registers a bundle, createEffectInstance clones its main asset, and
 * freeEffect releases every bundle through FileManager and empties the registry.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class utlBattleSystemEffect : MonoBehaviour
{
    /// <summary>
    /// Starts at int.MinValue, so checkNeedSetup returns true for every version except int.MinValue
    /// itself.
    /// </summary>
    private static int _setupedVersion = -2147483648;
    public static readonly string _bundleName = "battleEffect";
    public static readonly string _bundleFileName = (_bundleName + GeneralFileExtInfo._gAssetBundleExtention);
    private static Dictionary<string, GeneralResourceFile> _gBundles = new Dictionary<string, GeneralResourceFile>();
    private static Regex pattern = new Regex("^effect_");

    public static GameObject createEffectInstance(string name)
    {
        GeneralResourceFile file = null;
        // An unknown name only logs the name and returns null, so callers must check the result.
        if (_gBundles.TryGetValue(name, out file))
        {
            GameObject obj2 = Object.Instantiate(file.assetBundle.mainAsset) as GameObject;
            return obj2;
        }
        Debug.Log(name);
        return null;
    }

    public static void remove()
    {
        Resources.UnloadUnusedAssets();
    }

    public static bool checkNeedSetup(int ver)
    {
        return (_setupedVersion < ver);
    }

    public static void addEffect(GeneralResourceFile resource, string name)
    {
        if ((resource == null) || string.IsNullOrEmpty(name))
        {
            return;
        }
        // The first registration under a name is kept and a duplicate is logged and dropped, not
        // replaced.
        if (_gBundles.ContainsKey(name))
        {
            Debug.LogError("同名エフェクトの多重読み込み:" + name);
            return;
        }
        _gBundles.Add(name, resource);
    }

    public static void freeEffect()
    {
        // Bundles are freed by the name FileManager loaded them under: the registry key plus the
        // bundle extension.
        foreach (KeyValuePair<string, GeneralResourceFile> pair in _gBundles)
        {
            if (pair.Value != null)
            {
                FileManager._instance.freeByName(pair.Key + GeneralFileExtInfo._gAssetBundleExtention);
            }
        }
        _gBundles.Clear();
    }

    public static bool checkIsResidentEffectName(string name)
    {
        // True only for the exact resident bundle name "battleEffect".
        return (name.CompareTo(_bundleName) == 0);
    }

    public static bool checkIsEffectName(string name)
    {
        // True for any name starting with "effect_".
        return pattern.IsMatch(name);
    }
}
