// Stand-in for UnityEngine.WWW, WWWForm and JsonUtility. WWW does real HTTP with HttpClient,
// which honours the http_proxy setting.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public class WWW : IDisposable
	{
		static HttpClient client;
		volatile bool done;
		long received, total;
		byte[] data;

		readonly string url;
		public string error { get; private set; }
		public bool isDone => done;
		public byte[] bytes => data;
		public string text => data == null ? null : Encoding.UTF8.GetString(data);
		public float progress => done ? 1f : total > 0 ? (float)received / total : 0f;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			client = client ?? new HttpClient();
			HttpContent content = form == null ? null : new FormUrlEncodedContent(form.fields);
			Task.Run(() => Fetch(content));
		}

		async Task Fetch(HttpContent content)
		{
			try
			{
				var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
				using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
				{
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					total = response.Content.Headers.ContentLength ?? 0;
					var buffer = new System.IO.MemoryStream();
					using (var stream = await response.Content.ReadAsStreamAsync())
					{
						var chunk = new byte[16384];
						int n;
						while ((n = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
						{
							buffer.Write(chunk, 0, n);
							received += n;
						}
					}
					data = buffer.ToArray();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			finally
			{
				done = true;
			}
		}

		/// <summary>
		/// Does nothing here, so the fetch keeps running; Unity's Dispose aborts an unfinished
		/// download.
		/// </summary>
		public void Dispose() { }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// Also fills public properties, but not private fields; Unity's JsonUtility ignores
		/// properties and fills SerializeField private fields.
		/// </summary>
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}
}
