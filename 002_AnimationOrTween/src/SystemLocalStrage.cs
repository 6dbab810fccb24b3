/*
 * Reads and writes files in one base folder, chosen once by the static constructor from the
 * runtime platform. File names are appended directly to that folder path. Most methods catch every
 * exception and return a fallback of false, null or 0 instead of throwing. readBinary and
 * modifiTimeStamp set the last access time to now, and getPassageTime measures the time since that
 * access, so touching a file resets its age.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
/** ローカルストレージ（クラウドと独自区分のため、パスを弄る可能性有り） */

public class SystemLocalStrage
{
private static string _gLocalPath;
static SystemLocalStrage()
{
	_gLocalPath = String.Empty;

	if (Application.platform == RuntimePlatform.Android ||
		Application.platform == RuntimePlatform.IPhonePlayer)
	{
		// On Android and iOS the temporary cache folder is used; on other platforms it is
		// StreamingAssets under the data path.
		_gLocalPath 		= Application.temporaryCachePath + "/";
	}else{
		_gLocalPath 		= Application.dataPath + "/StreamingAssets/";
	}
	
}
/** ローカルチェック */
public static bool exist(string fileName)
{
	return File.Exists(_gLocalPath + fileName);
}
/** ローカルの経過時間 */
public static long getPassageTime(string fileName)
{
	try{
		// A missing file returns 0, the same as a file that was just accessed.
		if (!File.Exists(_gLocalPath + fileName))	return 0L;
		
		System.DateTime date = File.GetLastAccessTime(_gLocalPath + fileName);
		
		// The result is in 100-nanosecond ticks; one second since last access gives 10,000,000.
		return System.DateTime.Now.Ticks - date.Ticks;
	}catch{
		
	}
	return 0L;
}

/** ローカル消去 */
public static void remove(string fileName)
{
	try{
		File.Delete(_gLocalPath + fileName);
	}catch{	
	}
}

/** ディレクトリリスト取得 */
public static string[] getFileList()
{
	// Not wrapped in try, so a missing folder throws to the caller; the loop then strips full
	// paths down to bare file names.
	string[] fullNameList = Directory.GetFiles(_gLocalPath);
	
	// ファイル名だけにする
	if (fullNameList != null)
	{
		for(int i=fullNameList.Length - 1;i>=0;i--)
		{
			fullNameList[i] = Path.GetFileName(fullNameList[i]);
		}
	}
	
	return fullNameList;
}

public static bool writeBinary(string fileName, byte[] data)
{
	try{
		File.WriteAllBytes(_gLocalPath + fileName, data);
		return true;
	}catch{
	}
	return false;
}

public static bool writeText(string fileName, string data)
{
	try{
		File.WriteAllText(_gLocalPath + fileName, data, Encoding.UTF8);
		return true;
	}catch{
	}
	return false;
}

/** 読み込み */
public static byte[] readBinary(string fileName)
{
	string loadPath 	= _gLocalPath + fileName;
	try{
		// The access time is updated first and its failure is ignored, so the read is still
		// attempted.
		File.SetLastAccessTime(loadPath, System.DateTime.Now);
	}catch{
		
	}
	try{
		// ファイル読み込み
		return File.ReadAllBytes(loadPath);
	}catch{
	}
	// Null means the read failed.
	return null;
}

/** 更新日時を今にしておく */
public static void modifiTimeStamp(string fileName)
{
	try{
		string loadPath 	= _gLocalPath + fileName;
		File.SetLastAccessTime(loadPath, System.DateTime.Now);
	}catch{
		
	}
}



} // end of class
