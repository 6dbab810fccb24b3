/*
 * Checks the save file round trip through SystemGlobalData. Each test starts from TestEnv.Clean,
 * fills the sections (cache, option, system, composite, general) and saves. It then replaces the
 * data in memory and calls load or SystemBoot.init to see what comes back. Cache tests also write
 * bundle files into the cache folder to see which of them boot or load delete. One test writes
 * save data with BinaryFormatter directly, as an older system version would.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

#pragma warning disable SYSLIB0011

public class SaveDataTests
{
	[Fact]
	public void SaveAndLoadRestoreEverySection()
	{
		TestEnv.Clean();
		SystemGlobalData data = SystemGlobalData.instance;
		data.cache.clear();
		// fixCache and setCached differ: after load, card_1 checks as cached at version 7, while
		// card_2 does not at version 3, yet its entry is found with fixCount 1.
		data.cache.fixCache("card_1.unity3d", 7);
		data.cache.setCached("card_2.unity3d", 3);
		data.option._data._sound = false;
		data.option._data._bgmVolume = 0.25f;
		// The saved locale matches the current one; a different locale makes boot empty the cache,
		// as a later test shows.
		data.system._data._lastLocale = SystemLocale._gLocaleDirName;
		data.system._data._server_version = "v12";
		data.system._data._logingrade = 2;
		data.composite._data._base_id = 42;
		data.general._data._pvp_reward_popolist_no = 3;
		SystemGlobalData.save();

		data.cache.clear();
		// Fresh section objects mean every value asserted below can only have come from the file.
		data.option._data = new SystemOptionList.OptionData();
		data.system._data = new SystemInfomationData.SystemData();
		data.composite._data = new SystemCompositeData.CompositeData();
		data.general._data = new SystemGeneralData.GeneralData();
		SystemGlobalData.load();

		Assert.True(data.cache.checkCached("card_1.unity3d", 7));
		Assert.False(data.cache.checkCached("card_2.unity3d", 3));
		Assert.Equal(1, data.cache.find("card_2.unity3d").fixCount);
		Assert.False(data.option._data._sound);
		Assert.Equal(0.25f, data.option._data._bgmVolume);
		Assert.Equal("v12", data.system._data._server_version);
		Assert.Equal(2, data.system._data._logingrade);
		Assert.Equal(42, data.composite._data._base_id);
		Assert.Equal(3, data.general._data._pvp_reward_popolist_no);
	}

	[Fact]
	public void NullStringsAndArraysOfNumbersAndStringsAreSavedAndReadBack()
	{
		TestEnv.Clean();
		SystemGlobalData data = SystemGlobalData.instance;
		data.cache.clear();
		data.cache.fixCache("card_1.unity3d", 7);
		data.system._data._lastLocale = SystemLocale._gLocaleDirName;
		data.system._data._server_version = null;
		data.composite._data._base_id = 42;
		SystemGlobalData.save();

		data.cache.clear();
		data.composite._data = new SystemCompositeData.CompositeData();
		SystemGlobalData.load();

		Assert.True(data.cache.checkCached("card_1.unity3d", 7));
		// A null string is written and read back as an empty string.
		Assert.Equal(string.Empty, data.system._data._server_version);
		Assert.Equal(42, data.composite._data._base_id);

		MemoryStream stream = new MemoryStream();
		BinaryFormatter formatter = new BinaryFormatter();
		JSONdeck_info deck = new JSONdeck_info();
		deck.user_card_id_list = new int[] { 5, 6 };
		deck.use_jalsato_audit = 1;
		GeneralTipsMessage.Table table = new GeneralTipsMessage.Table();
		table._actionName = "scn_mypage";
		table._keyName = new string[] { "tip_a", "tip_b" };
		// Both objects go into one stream and are read back in the same order, with the expected
		// type given to each read.
		SystemGlobalBase.serializeObject(stream, formatter, deck);
		SystemGlobalBase.serializeObject(stream, formatter, table);
		// The stream is rewound so the reads start at the first object.
		stream.Position = 0;

		deck = (JSONdeck_info)SystemGlobalBase.deserializeObject(stream, formatter, typeof(JSONdeck_info));
		table = (GeneralTipsMessage.Table)SystemGlobalBase.deserializeObject(stream, formatter, typeof(GeneralTipsMessage.Table));

		Assert.Equal(new int[] { 5, 6 }, deck.user_card_id_list);
		Assert.Equal(1, deck.use_jalsato_audit);
		Assert.Equal(new string[] { "tip_a", "tip_b" }, table._keyName);
		Assert.Equal("scn_mypage", table._actionName);
	}

	[Fact]
	public void BootWithAnotherSavedLocaleEmptiesTheFileCache()
	{
		TestEnv.Clean();
		SystemGlobalData data = SystemGlobalData.instance;
		data.cache.clear();
		data.cache.fixCache("card_1.unity3d", 7);
		// A real file lets the test see boot delete it.
		File.WriteAllText(TestEnv.CacheFile("card_1.unity3d"), "bundle");
		data.system._data._lastLocale = "EN";
		SystemGlobalData.save();

		SystemBoot.init();

		// Boot deletes the cached bundle but not systemdata, drops the entry and stores the
		// current locale.
		Assert.False(File.Exists(TestEnv.CacheFile("card_1.unity3d")));
		Assert.True(File.Exists(TestEnv.CacheFile("systemdata")));
		Assert.False(data.cache.checkCached("card_1.unity3d", 7));
		Assert.Equal(SystemLocale._gLocaleDirName, data.system._data._lastLocale);
	}

	[Fact]
	public void LoadOfAnotherSystemVersionEmptiesTheFileCache()
	{
		TestEnv.Clean();
		SystemGlobalData data = SystemGlobalData.instance;
		data.cache.clear();
		data.cache.fixCache("card_1.unity3d", 7);
		File.WriteAllText(TestEnv.CacheFile("card_1.unity3d"), "bundle");

		// A save file written by an older version: the system section says version 5.
		MemoryStream stream = new MemoryStream();
		BinaryFormatter formatter = new BinaryFormatter();
		// The sections go in file order: cache, option, then the system section as its type name
		// followed by the object.
		data.cache.serialize(stream, formatter);
		data.option.serialize(stream, formatter);
		SystemInfomationData.SystemInfo info = new SystemInfomationData.SystemInfo();
		info._lastLocale = SystemLocale._gLocaleDirName;
		info._server_version = "v1";
		// One below the current _systemVersion marks the file as written by another system
		// version.
		info._lastVersion = SystemInfomationData._systemVersion - 1;
		formatter.Serialize(stream, typeof(SystemInfomationData).ToString());
		SystemGlobalBase.serializeObject(stream, formatter, info);
		File.WriteAllBytes(TestEnv.CacheFile("systemdata"), stream.ToArray());

		// Load sees the other version, deletes the cached bundle and leaves the server version
		// empty.
		SystemGlobalData.load();

		Assert.False(File.Exists(TestEnv.CacheFile("card_1.unity3d")));
		Assert.False(data.cache.checkCached("card_1.unity3d", 7));
		Assert.Equal(string.Empty, data.system._data._server_version);
	}

	[Fact]
	public void BootDropsCacheEntriesUnreadForThirtyDays()
	{
		TestEnv.Clean();
		SystemGlobalData data = SystemGlobalData.instance;
		data.cache.clear();
		data.cache.fixCache("old.unity3d", 1);
		data.cache.fixCache("new.unity3d", 1);
		data.system._data._lastLocale = SystemLocale._gLocaleDirName;
		SystemGlobalData.save();
		File.WriteAllText(TestEnv.CacheFile("old.unity3d"), "bundle");
		File.WriteAllText(TestEnv.CacheFile("new.unity3d"), "bundle");
		// Thirty-one days puts old.unity3d past the thirty-day limit, while new.unity3d keeps the
		// current access time.
		File.SetLastAccessTime(TestEnv.CacheFile("old.unity3d"), System.DateTime.Now.AddDays(-31));

		SystemBoot.init();

		Assert.False(File.Exists(TestEnv.CacheFile("old.unity3d")));
		Assert.True(File.Exists(TestEnv.CacheFile("new.unity3d")));
		// Loading again shows the dropped entry was also removed from the saved data.
		SystemGlobalData.load();
		Assert.False(data.cache.checkCached("old.unity3d", 1));
		Assert.True(data.cache.checkCached("new.unity3d", 1));
	}
}
