// Stand-in for the game's server: a small program on the loopback address.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

namespace server
{
	public class GameServer
	{
		// Data file "dat<k>" holds the store 1 records FILE_HEADS[k] .. FILE_HEADS[k + 1] - 1.
		public static readonly int[] FILE_HEADS = { 0, 10, 20, 30 };

		public string version_ = Environment.GetEnvironmentVariable("GAME_VERSION") ?? "106";
		public Action<string> log_;
		public int regists_, reports_, requests_;
		public List<long> scores_ = new List<long>();

		private HttpListener listener_;
		private string records_, friends_;
		private readonly object lock_ = new object();

		public string Start(int port, string recordsDir, string friendsFile)
		{
			records_ = recordsDir;
			friends_ = friendsFile;
			for (int tries = 0; ; tries++)
			{
				int p = port != 0 ? port : FreePort();
				listener_ = new HttpListener();
				listener_.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try
				{
					listener_.Start();
					new Thread(Loop) { IsBackground = true }.Start();
					return "http://127.0.0.1:" + p + "/";
				}
				catch (HttpListenerException) when (port == 0 && tries < 10)
				{
				}
			}
		}

		public void Stop()
		{
			listener_.Close();
		}

		private static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		private void Loop()
		{
			while (listener_.IsListening)
			{
				HttpListenerContext c;
				try
				{
					c = listener_.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(c));
			}
		}

		private void Serve(HttpListenerContext c)
		{
			int status = 200;
			byte[] body;
			try
			{
				NameValueCollection prm = HttpUtility.ParseQueryString(c.Request.Url.Query);
				if (c.Request.HasEntityBody)
				{
					using var r = new StreamReader(c.Request.InputStream, Encoding.UTF8);
					prm.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
				}
				lock (lock_)
				{
					requests_++;
					body = Handle(c.Request.Url.AbsolutePath.TrimStart('/'), prm);
				}
			}
			catch (HttpError e)
			{
				status = e.status_;
				body = Encoding.UTF8.GetBytes(e.Message + "\n");
			}
			catch (Exception e)
			{
				status = 500;
				body = Encoding.UTF8.GetBytes(e.Message + "\n");
			}
			try
			{
				c.Response.StatusCode = status;
				c.Response.ContentLength64 = body.Length;
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		private byte[] Handle(string path, NameValueCollection prm)
		{
			switch (path)
			{
			case "regist.cgi":
				regists_++;
				Log("regist");
				return Text("OK\n" + version_ + "\n");
			case "report.cgi":
				string text = Need(prm, "p0");
				reports_++;
				Log("report: " + text.Replace("\r", "").Replace("\n", "\\n"));
				return Text("OK");
			case "stat.cgi":
				return Text("regist=" + regists_ + "\nreport=" + reports_);
			case "dl.cgi":
				return Download(Need(prm, "f"));
			case "score.cgi":
				Log("score");
				return Text("OK\n" + string.Join(",", scores_) + "\n");
			case "getEncKeyOpenSSL.php":
				string value = Need(prm, "p0"), kind = Need(prm, "p1");
				if (kind.Length != 1 || kind[0] < '1' || kind[0] > '4')
				{
					throw new HttpError(400, "bad kind");
				}
				Log("enc " + kind);
				byte[] mac = HMACSHA256.HashData(Encoding.UTF8.GetBytes("kind" + kind), Encoding.UTF8.GetBytes(value));
				return Text(Convert.ToHexString(mac).ToLowerInvariant().Substring(0, 32));
			case "ranking/accessRankData.php":
				Need(prm, "p0");
				Need(prm, "p1");
				string type = Need(prm, "p2");
				if (!long.TryParse(Need(prm, "p3"), out long score))
				{
					throw new HttpError(400, "bad value");
				}
				scores_.Add(score);
				Log("rank " + type + " " + score);
				return Text("rank:" + scores_.Count + ":" + score);
			case "friend/list.cgi":
				Log("friends");
				var sb = new StringBuilder();
				if (friends_ != null && File.Exists(friends_))
				{
					foreach (string line in File.ReadAllLines(friends_))
					{
						if (line.Trim().Length > 0)
						{
							sb.Append(line.Trim()).Append('\n');
						}
					}
				}
				return Text(sb.ToString());
			}
			throw new HttpError(404, "not found");
		}

		// Body: for each record a 4-byte big-endian length and the record's bytes.
		private byte[] Download(string name)
		{
			int k;
			if (!name.StartsWith("dat") || !int.TryParse(name.Substring(3), out k) || k < 0 || k >= FILE_HEADS.Length - 1)
			{
				throw new HttpError(404, "no data file " + name);
			}
			var ms = new MemoryStream();
			for (int i = FILE_HEADS[k]; i < FILE_HEADS[k + 1]; i++)
			{
				byte[] rec = File.ReadAllBytes(Path.Combine(records_, i.ToString()));
				ms.Write(new[] { (byte)(rec.Length >> 24), (byte)(rec.Length >> 16), (byte)(rec.Length >> 8), (byte)rec.Length });
				ms.Write(rec);
			}
			Log("dl " + name);
			return ms.ToArray();
		}

		private static string Need(NameValueCollection prm, string key)
		{
			string v = prm[key];
			if (string.IsNullOrEmpty(v))
			{
				throw new HttpError(400, "missing " + key);
			}
			return v;
		}

		private static byte[] Text(string s)
		{
			return Encoding.UTF8.GetBytes(s);
		}

		private void Log(string line)
		{
			log_?.Invoke(line);
		}

		private class HttpError : Exception
		{
			public int status_;

			public HttpError(int status, string message) : base(message)
			{
				status_ = status;
			}
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 0;
			string records = "records", friends = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
				case "--port": port = int.Parse(args[i + 1]); break;
				case "--records": records = args[i + 1]; break;
				case "--friends": friends = args[i + 1]; break;
				}
			}
			var server = new GameServer();
			server.log_ = Console.WriteLine;
			Console.WriteLine("listening " + server.Start(port, records, friends));
			var done = new ManualResetEventSlim();
			using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
			new Thread(() => { Console.In.ReadToEnd(); done.Set(); }) { IsBackground = true }.Start();
			done.Wait();
			server.Stop();
		}
	}
}
