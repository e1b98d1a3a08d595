/*
 * Wraps the game server's CGI calls: each method appends a script name to Config.NUMB_SERVER and
 * sends it through Http.Post or Http.Get. Request failures propagate as Http's exceptions, except
 * in SendSaveData, which swallows them. GetHttpErrorText turns the code that Http stored for the
 * last request into a message.
 */
using bririlin.common.cfg;
using bririlin.unity.io;
using java.net;

namespace main
{
	public partial class AppData
	{
		public byte[] CgiRegist(string a, string b)
		{
			return Http.Post(Config.NUMB_SERVER + "regist.cgi", new[] { a, b });
		}

		// An error report: failing to send it must not raise a second error.
		public void SendSaveData(string text, bool flag)
		{
			try
			{
				Http.Post(Config.NUMB_SERVER + "report.cgi", new[] { text, flag ? "1" : "0" });
			}
			catch (System.Exception)
			{
			}
		}

		public string GetHttpErrorText()
		{
			int code = Http.GetErrorCode();
			// -1 means no reply came; any other value, such as 500, appears in the text.
			return code == -1 ? "无法连接到服务器。" : "通信错误(" + code + ")";
		}

		// The body holds the file's records, each a 4-byte big-endian length and its bytes.
		public byte[][] PhpDlFile(string dummy, string name)
		{
			byte[] bs = Http.Get(Config.NUMB_SERVER + "dl.cgi?f=" + URLEncoder.Encode(name));
			var recs = new System.Collections.Generic.List<byte[]>();
			for (int pos = 0; pos < bs.Length; )
			{
				if (bs.Length - pos < 4)
				{
					throw new System.IO.InvalidDataException("broken data file " + name);
				}
				// Bytes 00 00 01 02 give 258; a first byte of 0x80 or more makes len negative,
				// which the next check rejects.
				int len = (bs[pos] << 24) | (bs[pos + 1] << 16) | (bs[pos + 2] << 8) | bs[pos + 3];
				pos += 4;
				if (len < 0 || len > bs.Length - pos)
				{
					throw new System.IO.InvalidDataException("broken data file " + name);
				}
				recs.Add(bs[pos..(pos + len)]);
				pos += len;
			}
			return recs.ToArray();
		}

		public byte[] CgiGetScore(string t)
		{
			return Http.Get(Config.NUMB_SERVER + "score.cgi?t=" + URLEncoder.Encode(t));
		}
	}
}
