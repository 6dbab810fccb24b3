/*
 * Keeps the UIAtlas components found in "UIr_" bundles in a static list and remembers the version
 * last set up. Setup appends the bundle's atlases and records the version without clearing the
 * list. Remove empties the list, unloads unused assets and resets the version.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// 常駐UIアトラス: resident_load で受け取る "UIr_" バンドルのアトラスをシーンをまたいで保持する
/// </summary>
public static class utlUIResidentAtras
{
	private static readonly Regex _gNamePattern = new Regex( "^UIr_" );

	//セットアップ済みバージョン
	private static int _setupedVersion = int.MinValue;

	//保持しているアトラス
	private static List<UIAtlas> _gAtlasList = new List<UIAtlas>();

	//常駐アトラスのバンドル名かどうか
	public static bool checkIsResidentAtrasName( string name )
	{
		return _gNamePattern.IsMatch( name );
	}

	//セットアップ済みバージョンより新しい場合はセットアップが必要
	public static bool checkNeedSetup( int ver )
	{
		// Because the stored version starts and resets at int.MinValue, this is true for every
		// version except int.MinValue itself.
		return _setupedVersion < ver;
	}

	//保持しているアトラスを手放す
	public static void remove()
	{
		_gAtlasList.Clear();
		Resources.UnloadUnusedAssets();
		_setupedVersion = int.MinValue;
	}

	//バンドル内のアトラスを保持する (バンドルを解放してもアトラスは残る)
	public static void setup( GeneralResourceFile resource, int ver )
	{
		if( resource == null || resource.assetBundle == null )
		{
			return;
		}

		foreach( Object o in resource.assetBundle.LoadAll( typeof( GameObject ) ) )
		{
			GameObject obj = o as GameObject;
			UIAtlas atlas = ( obj != null ) ? obj.GetComponent<UIAtlas>() : null;
			if( atlas != null )
			{
				_gAtlasList.Add( atlas );
			}
		}
		_setupedVersion = ver;
	}
}
