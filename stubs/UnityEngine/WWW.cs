// Stands in for the Unity engine's WWW: an HTTP GET run on another thread over HttpClient.
// Only loopback hosts are contacted; any other host ends in an error, as a machine without a network would report.
// A coroutine yielding an unfinished WWW blocks its frame until it ends (Engine), so game time never outruns a download.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool done;
		readonly Task task;
		byte[] data;
		string err;
		long received;

		public bool isDone => done;
		public string error => done ? err : null;
		public string text => done && data != null ? new StreamReader(new MemoryStream(data), System.Text.Encoding.UTF8, true).ReadToEnd() : "";
		public int bytesDownloaded => (int)received;

		public WWW(string url)
		{
			task = Task.Run(() => Fetch(url));
		}

		async Task Fetch(string u)
		{
			try
			{
				Uri uri = new Uri(u);
				if (!uri.IsLoopback) { err = "Couldn't resolve host '" + uri.Host + "'"; return; }
				using (HttpResponseMessage r = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
				{
					using (Stream s = await r.Content.ReadAsStreamAsync())
					using (MemoryStream m = new MemoryStream())
					{
						byte[] buf = new byte[16384];
						for (int n; (n = await s.ReadAsync(buf, 0, buf.Length)) > 0;) { m.Write(buf, 0, n); received += n; }
						data = m.ToArray();
					}
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
			finally { done = true; }
		}

		public void LoadImageIntoTexture(Texture2D tex) { if (done && data != null) tex.LoadImage(data); }
		public void Dispose() { }
		internal void Wait() { task.Wait(TimeSpan.FromSeconds(40)); }
	}
}
