/*
 * Sends a signed POST request through the SDK and lets the caller poll for the outcome. The
 * constructor builds the full URL, puts each query parameter into a header dictionary seeded with
 * "cv", and starts the request with the part before '?'. The callbacks set __isDone, onFailure
 * also sets __hasError, and only onSuccess stores __result. Callers wait for _isDone and then
 * check _hasErrro before reading _result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato;

public class SystemJalsatoSDKSignRequest
{
	
	private bool __isDone;
	private bool __hasError;
	private string __result;
	
	
	public SystemJalsatoSDKSignRequest(string url)
	{
		__isDone = false;
		__hasError = false;

		string cURL;
		if (url.Contains ("http://")) {
			cURL = url;
		} else {
			cURL = FileManager._gRequestURL + url;
		}

		string[] urls = cURL.Split('?');

		Dictionary<string, string> headers = new Dictionary<string, string>();

		headers.Add("cv", SystemInfomationData._systemVersion.ToString());

		for (int idx = 0; idx < urls.Length; idx++) {
			if (urls[idx].Contains ("http://")) {
				continue;
			}

			string[] values = urls[idx].Split ('&');
			for (int i = 0; i < values.Length; i++) {
				// The split limit of 2 keeps any later '=' inside the value.
				string[] paramsList = values[i].Split (new char[] { '=' }, 2);
				// A repeated key replaces the earlier entry, so a "cv" in the query overrides the
				// version header.
				if (headers.ContainsKey (paramsList [0])) {
					headers.Remove (paramsList [0]);
				}
				headers.Add (paramsList [0], paramsList [1]);
			}
		}
		Jalsato.Platform.SignRequest(urls[0], "POST", headers, new Action<int, Hashtable, string>(onSuccess), new Action<int, Hashtable, string>(onFailure));

	}

	private void onSuccess(int statusCode, Hashtable headers, string result)
	{
		__isDone = true;
		__result = result;
	}
	
	private void onFailure(int statusCode, Hashtable headers, string error)
	{
		__isDone = true;
		__hasError = true;
	}

	// Get
	public bool _isDone
	{
		get{ return __isDone;}
	}

	public bool _hasErrro
	{
		get{ return __hasError;}
	}

	public string _result
	{
		get{ return __result;}
	}

}
