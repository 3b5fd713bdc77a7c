// Stand-in for Unity's WWW: a real HTTP GET through HttpClient, using the http_proxy setting when it is set.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly Task task;

		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string url)
		{
			task = Get(url);
		}

		async Task Get(string url)
		{
			var handler = new HttpClientHandler();
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			if (!string.IsNullOrEmpty(proxy)) handler.Proxy = new WebProxy(proxy);
			else handler.UseProxy = false;
			try
			{
				using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
				using (var answer = await client.GetAsync(url).ConfigureAwait(false))
				{
					if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message;
			}
		}

		// The request's client is released when it answers; nothing else is held.
		public void Dispose() { }

		internal bool Wait(float seconds) { return task.Wait(TimeSpan.FromSeconds(seconds)); }
	}
}
