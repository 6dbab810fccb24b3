/// <summary>
/// オプション画面: while it is open, its working copy of the options is what the option getters
/// of SystemGlobalData read.
/// </summary>
public static class utlUIOption
{
	private static SystemOptionList _gSettingData = null;

	public static bool IsSettingDataEnable()
	{
		return _gSettingData != null;
	}

	public static SystemOptionList getSettingData()
	{
		return _gSettingData;
	}
}
