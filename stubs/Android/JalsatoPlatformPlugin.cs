// Stand-in for the SDK's Java class net.jalsato.asdk.unity.JalsatoPlatformPlugin: the signed-in
// user, and signed requests sent for real over HTTP. A request's answer reaches the receiver on a
// frame after the reply came ("guid:" + the JSON text {responseCode, headers, guid} as a JSON
// string, on OnSuccess for a 2xx status, else OnFailure); its body is kept for getResponse(guid).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using com.unity3d.player;

namespace net.jalsato.asdk.unity
{
	public class JalsatoPlatformPlugin
	{
		private static readonly JalsatoPlatformPlugin _instance = new JalsatoPlatformPlugin();
		private static readonly HttpClient _http = new HttpClient();

		private readonly Dictionary<string, string> _responses = new Dictionary<string, string>();

		public static JalsatoPlatformPlugin getInstance()
		{
			return _instance;
		}

		/// <summary>
		/// The signed-in user's JSON, or null.
		/// </summary>
		public string getLocalUser()
		{
			return AuthorizerPlugin._localUser;
		}

		/// <summary>
		/// Sends the request (the url may lack its "http://"); body is the JSON body of a method
		/// that has one, headers a JSON object of extra headers or empty.
		/// </summary>
		public void signRequest(string receiverName, string guid, string url, string method, string body, string headers)
		{
			int generation = UnityPlayer.listen();
			HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url.Contains("://") ? url : "http://" + url);
			if (method.ToUpper() != "GET" && method.ToUpper() != "DELETE")
			{
				request.Content = new StringContent(body ?? "", Encoding.UTF8, "application/json");
			}
			if (!string.IsNullOrEmpty(headers))
			{
				using (JsonDocument doc = JsonDocument.Parse(headers))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						request.Headers.TryAddWithoutValidation(p.Name, p.Value.ToString());
					}
				}
			}
			Task.Run(async delegate
			{
				int code = 0;
				Dictionary<string, string> replyHeaders = new Dictionary<string, string>();
				string text;
				try
				{
					using (HttpResponseMessage response = await _http.SendAsync(request))
					{
						code = (int)response.StatusCode;
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						{
							replyHeaders[h.Key] = string.Join(", ", h.Value);
						}
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
						{
							replyHeaders[h.Key] = string.Join(", ", h.Value);
						}
						text = await response.Content.ReadAsStringAsync();
					}
				}
				catch (Exception e)
				{
					text = e.Message;
				}
				lock (_responses)
				{
					_responses[guid] = text;
				}
				Dictionary<string, object> reply = new Dictionary<string, object>();
				reply["responseCode"] = code;
				reply["headers"] = replyHeaders;
				reply["guid"] = guid;
				string json = JsonSerializer.Serialize(JsonSerializer.Serialize(reply));
				UnityPlayer.send(generation, receiverName, code >= 200 && code < 300 ? "OnSuccess" : "OnFailure", guid + ":" + json, 1);
			});
		}

		/// <summary>
		/// The body of the answered request (once), or null.
		/// </summary>
		public string getResponse(string guid)
		{
			lock (_responses)
			{
				string text;
				if (_responses.TryGetValue(guid, out text))
				{
					_responses.Remove(guid);
				}
				return text;
			}
		}
	}
}
