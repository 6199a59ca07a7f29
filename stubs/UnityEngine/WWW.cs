// Stands in for UnityEngine.WWW: a real HTTP GET on a background task (5 s timeout); a coroutine
// that yields it waits until it is done.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		volatile bool m_done;
		string m_error;

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				try
				{
					using HttpResponseMessage response = await s_client.GetAsync(url);
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					m_error = e.GetBaseException().Message;
				}
				m_done = true;
			});
		}

		public string error => m_done ? m_error : null;

		public override bool keepWaiting => !m_done;

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
