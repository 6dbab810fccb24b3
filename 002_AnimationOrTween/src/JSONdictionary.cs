/*
 * When parsing ends, replaces a process-wide key/value table with param_list and keeps key order
 * in DataBaseKey; getValue returns null for absent keys.
 */
using System.Collections.Generic;

[System.Serializable]
public class JSONdictionary : JSONbase
{
	public static Dictionary<string, string> DataBase = new Dictionary<string, string>();

	public static List<string> DataBaseKey = new List<string>();

	public JSONparams[] param_list;

	public override void onParseEnd()
	{
		// A null param_list leaves the previous table untouched.
		if (param_list != null)
		{
			DataBase.Clear();
			DataBaseKey.Clear();
			JSONparams[] array = param_list;
			foreach (JSONparams jSONparams in array)
			{
				if (jSONparams != null)
				{
					DataBaseKey.Add(jSONparams.key);
					DataBase.Add(jSONparams.key, jSONparams.value);
				}
			}
		}
	}

	public static string getValue(string key)
	{
		string value = null;
		if (DataBase != null)
		{
			DataBase.TryGetValue(key, out value);
		}
		return value;
	}
}
