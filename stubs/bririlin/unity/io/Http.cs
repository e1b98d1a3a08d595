// Stand-in for the framework's HTTP access: form POST (fields p0..pN) and GET, 10 s timeout.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace bririlin.unity.io
{
	public static class Http
	{
		private static readonly HttpClient client_ = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private static int errorCode_;

		public static byte[] Post(string url, string[] prm)
		{
			List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
			for (int i = 0; i < prm.Length; i++)
			{
				fields.Add(new KeyValuePair<string, string>("p" + i, prm[i] ?? string.Empty));
			}
			return Send(() => client_.PostAsync(url, new FormUrlEncodedContent(fields)));
		}
		public static byte[] Get(string url)
		{
			return Send(() => client_.GetAsync(url));
		}
		// -1 when the server was unreachable, else the HTTP status of the last request.
		public static int GetErrorCode()
		{
			return errorCode_;
		}

		private static byte[] Send(Func<Task<HttpResponseMessage>> request)
		{
			HttpResponseMessage res;
			try
			{
				res = request().GetAwaiter().GetResult();
			}
			catch (Exception)
			{
				errorCode_ = -1;
				throw;
			}
			using (res)
			{
				errorCode_ = (int)res.StatusCode;
				if (res.StatusCode != HttpStatusCode.OK)
				{
					throw new HttpRequestException("HTTP status " + errorCode_);
				}
				return res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
			}
		}
	}
}
