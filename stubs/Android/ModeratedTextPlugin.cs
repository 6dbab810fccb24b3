// Stand-in for the SDK's Java class net.jalsato.asdk.unity.ModeratedTextPlugin: the platform's
// store of user-typed texts under moderation. A text is kept under a new id and the answer
// {"textId": id} reaches the receiver on the next frame ("guid:json" on OnSuccess); an empty text
// is refused (OnFailure), and so is the next text after a test's own call to failNext.
using System.Collections.Generic;
using System.Text.Json;
using com.unity3d.player;

namespace net.jalsato.asdk.unity
{
	public class ModeratedTextPlugin
	{
		private static readonly ModeratedTextPlugin _instance = new ModeratedTextPlugin();

		private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
		private int _lastId;
		private bool _failNext;

		public static ModeratedTextPlugin getInstance()
		{
			return _instance;
		}

		/// <summary>
		/// Stand-in entry point for tests only: the platform refuses the next text.
		/// </summary>
		public static void failNext()
		{
			_instance._failNext = true;
		}

		public void create(string receiverName, string guid, string text)
		{
			int generation = UnityPlayer.listen();
			if (string.IsNullOrEmpty(text) || _failNext)
			{
				_failNext = false;
				UnityPlayer.send(generation, receiverName, "OnFailure", guid + ":" + JsonSerializer.Serialize("refused text"), 1);
				return;
			}
			_lastId++;
			string textId = _lastId.ToString();
			_texts[textId] = text;
			Dictionary<string, string> answer = new Dictionary<string, string>();
			answer["textId"] = textId;
			UnityPlayer.send(generation, receiverName, "OnSuccess", guid + ":" + JsonSerializer.Serialize(answer), 1);
		}

		/// <summary>
		/// Stand-in entry point: the text kept under the id, or null.
		/// </summary>
		public string getText(string textId)
		{
			string text;
			return _texts.TryGetValue(textId, out text) ? text : null;
		}
	}
}
