/*
 * Holds lowercase naming tables for battle animations: a prefix, mode, target and weapon names,
 * and clip names. The helpers return the index list 0..n-1 for each table.
 */
using UnityEngine;

public class utlBattleSystemAnimationNameRules {

	public static readonly string _prefix = "anim";

	public enum MODE
	{
		BATTLE = 0,
		MISSION = 1,
	}
	
	//必ず小文字で
	public static readonly string[] _modeNames =
	{
		"btl",	//MODE.BATTLE
		"mss",	//MODE.MISSION
	};

	/// <summary>
	/// Sized from _modeNames, so with two names it returns {0, 1}; adding a name extends it
	/// automatically.
	/// </summary>
	public static int[] modeIndex()
	{
		int[] index = new int[_modeNames.Length];

		for(int z=0; z<index.Length; z++)
		{
			index[z] = z;
		}

		return index;
	}
	
	//必ず小文字で
	public static readonly string[] _targetNames =
	{
		"human",	//_targetNames[0]
	};

	public static int[] gettargetIndex()
	{
		int[] index = new int[_targetNames.Length];
		
		for(int z=0; z<index.Length; z++)
		{
			index[z] = z;
		}
		
		return index;
	}

	//必ず小文字で
	public static readonly string[] _weaponNames =
	{
		"none",		//_weaponNames[0]
		"ak47",		//_weaponNames[1]
	};

	public static int[] getWeaponIndex()
	{
		int[] index = new int[_weaponNames.Length];
		
		for(int z=0; z<index.Length; z++)
		{
			index[z] = z;
		}
		
		return index;
	}

	/// <summary>
	/// Each value is the index of its name in _battleClipName, for example DIE_LOOP00 (6) gives
	/// "die_loop00"; the two must be kept in step.
	/// </summary>
	public enum BATTLECLIP
	{
		IDLE00 = 0,
		ATTACK00 = 1,
		DAMAGE00 = 2,
		DAMAGE01 = 3,
		BLOW00 = 4,
		DIE00 = 5,
		DIE_LOOP00 = 6,
	}

	public static readonly string[] _battleClipName =
	{
		"idle00",	//_battleClipName[0]
		"attack00",	//_battleClipName[1]
		"damage00",	//_battleClipName[2]
		"damage01",	//_battleClipName[3]
		"blow00",	//_battleClipName[4]
		"die00",	//_battleClipName[5]
		"die_loop00",	//_battleClipName[6]
	};
	
}
