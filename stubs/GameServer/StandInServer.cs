// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that answers each action from
// <data>/actions/<action>.json and serves other files (asset bundles) from <data>/<path>. No game rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class StandInServer
	{
		public List<string> Log = new List<string>();
		public int Port { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

		private readonly string _dataFolder;
		private HttpListener _listener;
		private Thread _thread;

		public StandInServer(string dataFolder)
		{
			_dataFolder = Path.GetFullPath(dataFolder);
		}

		public void Start()
		{
			for (int attempt = 0; ; attempt++)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				_listener = new HttpListener();
				_listener.Prefixes.Add(BaseUrl);
				try
				{
					_listener.Start();
					break;
				}
				catch (HttpListenerException)
				{
					_listener.Close();
					if (attempt >= 4)
					{
						throw;
					}
				}
			}
			_thread = new Thread(acceptLoop) { IsBackground = true, Name = "StandInServer" };
			_thread.Start();
		}

		public void Stop()
		{
			if (_listener != null)
			{
				_listener.Close();
				_listener = null;
				_thread.Join(2000);
			}
		}

		private void acceptLoop()
		{
			HttpListener listener = _listener;
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = listener.GetContext();
				}
				catch (Exception)
				{
					return;	// stopped
				}
				ThreadPool.QueueUserWorkItem(_ => answer(ctx));
			}
		}

		private void answer(HttpListenerContext ctx)
		{
			try
			{
				string raw = ctx.Request.RawUrl ?? "/";
				string line = ctx.Request.HttpMethod + " " + raw;
				lock (Log)
				{
					Log.Add(line);
				}
				Console.Error.WriteLine("[server] " + line);

				string path = raw.TrimStart('/');
				int q = path.IndexOf('?');
				string filePart = Uri.UnescapeDataString(q < 0 ? path : path.Substring(0, q));
				int end = path.IndexOfAny(new char[] { '/', '=', '&', '?' });
				string action = Uri.UnescapeDataString(end < 0 ? path : path.Substring(0, end));

				string actionFile = inside(Path.Combine(_dataFolder, "actions", action + ".json"));
				string plainFile = inside(Path.Combine(_dataFolder, filePart));
				if (action.Length > 0 && actionFile != null && File.Exists(actionFile))
				{
					reply(ctx, 200, "application/json; charset=utf-8", File.ReadAllBytes(actionFile));
				}
				else if (filePart.Length > 0 && plainFile != null && File.Exists(plainFile))
				{
					reply(ctx, 200, "application/octet-stream", File.ReadAllBytes(plainFile));
				}
				else
				{
					reply(ctx, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("not found: /" + filePart));
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("[server] error: " + e.Message);
				ctx.Response.Abort();
			}
		}

		// the full path if it lies inside the data folder, else null
		private string inside(string path)
		{
			string full = Path.GetFullPath(path);
			return full.StartsWith(_dataFolder + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? full : null;
		}

		private static void reply(HttpListenerContext ctx, int status, string contentType, byte[] body)
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.OutputStream.Close();
		}
	}
}
