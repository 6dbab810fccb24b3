using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 置き換え処理の管理: one pending replacer (utlUIReplaceMGSprite / utlUIReplaceSprite) per target
/// object, so when a sprite is replaced twice before the replacers run, only the last one is applied.
/// </summary>
public static class utlUIReplaceManager
{
	// 対象オブジェクト -> 置き換え待ちの処理
	private static Dictionary<GameObject, MonoBehaviour> _replacers = new Dictionary<GameObject, MonoBehaviour>();

	/// <summary>
	/// 置き換え処理を登録する（同じ対象の前の処理は破棄）
	/// </summary>
	/// <param name="target">置き換える対象</param>
	/// <param name="replacer">置き換え処理</param>
	public static void setReplacer(GameObject target, MonoBehaviour replacer)
	{
		MonoBehaviour old;
		if (_replacers.TryGetValue(target, out old) && old != null && old != replacer)
		{
			// The old replacer has not run yet; it is removed at once so its LateUpdate never comes.
			Object.DestroyImmediate(old.gameObject);
		}

		// Entries whose target or replacer is gone are dropped.
		List<GameObject> dead = new List<GameObject>();
		foreach (KeyValuePair<GameObject, MonoBehaviour> pair in _replacers)
		{
			if (pair.Key == null || pair.Value == null)
			{
				dead.Add(pair.Key);
			}
		}
		foreach (GameObject key in dead)
		{
			_replacers.Remove(key);
		}

		_replacers[target] = replacer;
	}
}
