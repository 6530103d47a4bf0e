// Stand-in for Unity's WWW: real HTTP through one shared HttpClient, which honours the standard
// http_proxy setting. The request runs in a Task started at construction; a coroutine waits on it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = true });
		static readonly List<Task> pending = new List<Task>();

		readonly Task task;
		volatile bool done;
		byte[] data;
		string err;
		Texture2D tex;

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null)
		{
		}

		// A non-null postData makes it a POST, as in Unity.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Task.Run(() => Fetch(postData, headers));
			lock (pending)
			{
				pending.Add(task);
			}
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
				}
				if (headers != null)
				{
					foreach (var h in headers)
					{
						if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else
						{
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				using (var response = await client.SendAsync(request))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
					{
						err = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
			finally
			{
				done = true;
			}
		}

		public override bool keepWaiting
		{
			get { return !done; }
		}

		// null while running or when the request succeeded.
		public string error
		{
			get { return done ? err : null; }
		}

		public byte[] bytes
		{
			get { return done && data != null ? data : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		// A blank texture of the PNG's size (read from its IHDR header); 8x8 when the data is no PNG.
		public Texture2D texture
		{
			get
			{
				if (!done || err != null)
				{
					return null;
				}
				if (tex == null)
				{
					byte[] b = bytes;
					int w = 8, h = 8;
					if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R')
					{
						w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
						h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
						if (w <= 0 || h <= 0 || w > 16384 || h > 16384)
						{
							w = h = 8;
						}
					}
					tex = new Texture2D(w, h);
				}
				return tex;
			}
		}

		public void Dispose()
		{
		}

		// Host side (not Unity's): blocks until every request started so far has ended, or the time is up.
		internal static bool WaitAll(float seconds)
		{
			Task[] tasks;
			lock (pending)
			{
				pending.RemoveAll(t => t.IsCompleted);
				tasks = pending.ToArray();
			}
			return Task.WaitAll(tasks, TimeSpan.FromSeconds(seconds));
		}
	}
}
