/** リソース取得用準備 */
public static class SystemResource 
{
public readonly static string _gTextPath;
public readonly static string _gUIPath;
public readonly static string _gSystemPath;

public static string _gTextLocalePath
{
	get{ return __gTextLocalePath;}
}

private static string __gTextLocalePath;

static SystemResource()
{
	_gTextPath 										= "Text/";
	_gUIPath 										= "Prefabs/UI/";
	_gSystemPath 										= "Systems/";
	// Built once when the class is first used; with the "JP" locale this is "Text/JP/".
	__gTextLocalePath									= _gTextPath + SystemLocale._gLocaleDirName + "/";
}

} // end of class
