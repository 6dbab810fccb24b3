// Stand-in for Unity 4's WWW (UnityEngine): a real HTTP GET through HttpClient that runs in the background, plus the ThreadPriority enum.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// Priority hint for background loading; the stand-in stores it and loads the same way.
	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	// A download that starts as soon as it is made. A coroutine that yields it waits until isDone.
	// It reports done (and its text, bytes and error) only from a frame after the one it was made
	// in: the end of each frame hands the finished downloads made before that frame their results,
	// so no frame sees one finish halfway through.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient _client = new HttpClient();

		// Made and not yet reported done, with the frame each was made in.
		static readonly List<WWW> s_running = new List<WWW>();

		readonly string _url;
		readonly CancellationTokenSource _cancel = new CancellationTokenSource();
		readonly Task _task;
		readonly int _frame;
		bool _done;

		// Written by the background task only; read once the WWW is done.
		byte[] _bytes;
		string _error;
		long _received;
		long _length = -1;

		AssetBundle _assetBundle;
		bool _assetBundleMade;
		ThreadPriority _threadPriority = ThreadPriority.Normal;

		public WWW(string url)
		{
			_url = url;
			_frame = Time.frameCount;
			_task = Task.Run(() => Fetch(url, _cancel.Token));
			s_running.Add(this);
		}

		// At the end of a frame (Engine.Step): downloads made before it that have finished are done.
		internal static void EndFrame()
		{
			foreach (WWW www in s_running.ToArray())
			{
				if (www._frame < Time.frameCount && www._task.IsCompleted)
				{
					www._done = true;
					s_running.Remove(www);
				}
			}
		}

		internal static void Reset()
		{
			s_running.Clear();
		}

		public string url
		{
			get { return _url; }
		}

		// True once the request has finished, with or without an error, and a whole frame has run since.
		public bool isDone
		{
			get { return _done; }
		}

		// Null on success; otherwise e.g. "404 Not Found" or the reason the request failed.
		public string error
		{
			get { return isDone ? _error : null; }
		}

		// The body received; empty until the request is done.
		public byte[] bytes
		{
			get { return isDone && _bytes != null ? _bytes : new byte[0]; }
		}

		// The body as UTF-8 text (a leading byte order mark is dropped).
		public string text
		{
			get
			{
				byte[] data = bytes;
				int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, start, data.Length - start);
			}
		}

		// The body read as an asset bundle in the stand-in's format, made once; null if it is not one.
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone)
				{
					return null;
				}
				if (!_assetBundleMade)
				{
					_assetBundleMade = true;
					if (_error == null && _bytes != null && _bytes.Length > 0)
					{
						_assetBundle = AssetBundle.FromBytes(_bytes);
					}
				}
				return _assetBundle;
			}
		}

		// 0 to 1: the share of the body received so far (0 while the length is unknown).
		public float progress
		{
			get
			{
				if (isDone)
				{
					return 1f;
				}
				long length = Interlocked.Read(ref _length);
				if (length <= 0)
				{
					return 0f;
				}
				return Math.Min(1f, Interlocked.Read(ref _received) / (float)length);
			}
		}

		public ThreadPriority threadPriority
		{
			get { return _threadPriority; }
			set { _threadPriority = value; }
		}

		// Stops a request that is still running; the results of a finished one stay readable.
		public void Dispose()
		{
			if (!_task.IsCompleted)
			{
				_cancel.Cancel();
			}
		}

		// URL-encodes as HTML forms do: UTF-8, letters, digits and "-_.*" kept, space as '+',
		// every other byte as %XX.
		public static string EscapeURL(string s)
		{
			if (s == null)
			{
				return null;
			}
			const string hex = "0123456789ABCDEF";
			StringBuilder sb = new StringBuilder();
			foreach (byte c in Encoding.UTF8.GetBytes(s))
			{
				bool keep = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')
					|| c == '-' || c == '_' || c == '.' || c == '*';
				if (keep)
				{
					sb.Append((char)c);
				}
				else if (c == ' ')
				{
					sb.Append('+');
				}
				else
				{
					sb.Append('%');
					sb.Append(hex[c >> 4]);
					sb.Append(hex[c & 15]);
				}
			}
			return sb.ToString();
		}

		async Task Fetch(string url, CancellationToken token)
		{
			try
			{
				Uri uri;
				if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri))
				{
					_error = "Malformed URL: " + url;
					return;
				}
				if (uri.IsFile)
				{
					// Unity reads file:// URLs from disk.
					string path = uri.LocalPath;
					if (!File.Exists(path))
					{
						_error = "Couldn't open file " + path;
						return;
					}
					_bytes = await File.ReadAllBytesAsync(path, token);
					return;
				}
				using (HttpResponseMessage response = await _client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, token))
				{
					Interlocked.Exchange(ref _length, response.Content.Headers.ContentLength ?? -1);
					using (Stream stream = await response.Content.ReadAsStreamAsync(token))
					using (MemoryStream body = new MemoryStream())
					{
						byte[] buffer = new byte[81920];
						int n;
						while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
						{
							body.Write(buffer, 0, n);
							Interlocked.Add(ref _received, n);
						}
						_bytes = body.ToArray();
					}
					if (!response.IsSuccessStatusCode)
					{
						string reason = response.ReasonPhrase;
						_error = ((int)response.StatusCode).ToString() + (string.IsNullOrEmpty(reason) ? "" : " " + reason);
					}
				}
			}
			catch (OperationCanceledException)
			{
				_error = token.IsCancellationRequested ? "Aborted" : "Request timed out";
				_bytes = null;
			}
			catch (Exception e)
			{
				_error = e.Message;
				_bytes = null;
			}
		}
	}
}
