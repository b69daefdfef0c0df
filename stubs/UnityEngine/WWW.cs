// Stands in for the engine's WWW: fetches a URL through .NET's HttpClient (GET, or POST with a form or
// bytes). A coroutine that yields it waits until isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool bDone;
		byte[] aBytes;
		string strError;

		public readonly string url;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		WWW(string url, byte[] postData, Dictionary<string, string> dicHeaders)
		{
			this.url = url;
			Fetch(postData, dicHeaders);
		}

		async void Fetch(byte[] postData, Dictionary<string, string> dicHeaders)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (dicHeaders != null)
					foreach (KeyValuePair<string, string> pair in dicHeaders)
						if (!request.Headers.TryAddWithoutValidation(pair.Key, pair.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(pair.Key);
							request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
						}
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					aBytes = await response.Content.ReadAsByteArrayAsync(cancel.Token);
					if (!response.IsSuccessStatusCode)
						strError = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				strError = e.Message;
			}
			bDone = true;
		}

		public bool isDone { get { return bDone; } }
		/// <summary>
		/// progress stays 0 until the fetch ends and then reads 1, while Unity's WWW reports the
		/// fraction downloaded along the way.
		/// </summary>
		public float progress { get { return bDone ? 1f : 0f; } }

		/// <summary>Null unless the fetch failed.</summary>
		public string error { get { return bDone ? strError : null; } }

		public byte[] bytes { get { return bDone && aBytes != null ? aBytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		/// <summary>The fetched image decoded into a new texture at each call.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		public void Dispose()
		{
			if (!bDone)
				cancel.Cancel();
		}
	}
}
