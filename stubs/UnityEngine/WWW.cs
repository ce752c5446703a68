// Stand-in for UnityEngine.WWW/WWWForm: a real HTTP request on a background task (loopback only here) or a file:// read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<(string name, byte[] data, string file, string mime)> fields = new List<(string, byte[], string, string)>();
		public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
		public void AddField(string fieldName, string value, Encoding e) => fields.Add((fieldName, e.GetBytes(value ?? ""), null, null));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, "application/octet-stream");
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => fields.Add((fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType));
		/// <summary>
		/// The multipart type carries no boundary parameter here, while Unity's header includes the
		/// boundary.
		/// </summary>
		public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = Multipart ? "multipart/form-data" : "application/x-www-form-urlencoded" };
		bool Multipart => fields.Any(f => f.file != null);
		public byte[] data => Content().ReadAsByteArrayAsync().Result;
		internal HttpContent Content()
		{
			if (!Multipart) return new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.name, Encoding.UTF8.GetString(f.data))));
			var m = new MultipartFormDataContent();
			foreach (var f in fields)
			{
				var c = new ByteArrayContent(f.data);
				if (f.mime != null) c.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.mime);
				if (f.file != null) m.Add(c, f.name, f.file); else m.Add(c, f.name);
			}
			return m;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		volatile bool done;
		byte[] data;
		string err;
		Texture2D tex;
		AssetBundle bundle;
		public string url { get; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, (HttpContent)null, null) { }
		public WWW(string url, WWWForm form) : this(url, form?.Content(), null) { }
		public WWW(string url, byte[] postData) : this(url, postData == null ? null : new ByteArrayContent(postData), null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData == null ? null : new ByteArrayContent(postData), headers) { }
		WWW(string url, HttpContent body, Dictionary<string, string> headers)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try { data = await Fetch(url, body, headers); }
				catch (Exception e) { err = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message; data = new byte[0]; }
				finally { done = true; }
			});
		}

		async Task<byte[]> Fetch(string u, HttpContent body, Dictionary<string, string> headers)
		{
			if (!Uri.TryCreate(u, UriKind.Absolute, out var uri)) throw new Exception("Invalid URL: " + u);
			if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
			if (uri.Scheme != "http" && uri.Scheme != "https") throw new Exception("Unsupported protocol: " + uri.Scheme);
			// Only servers on this machine are reachable here.
			if (!uri.IsLoopback) throw new Exception("Cannot resolve destination host: " + uri.Host);
			var req = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, uri) { Content = body };
			if (headers != null) foreach (var h in headers) if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
			using var resp = await client.SendAsync(req);
			var bytes = await resp.Content.ReadAsByteArrayAsync();
			responseHeaders = resp.Headers.Concat(resp.Content.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(",", h.Value));
			responseHeaders["STATUS"] = $"HTTP/1.1 {(int)resp.StatusCode} {resp.ReasonPhrase}";
			if (!resp.IsSuccessStatusCode) err = $"{(int)resp.StatusCode} {resp.ReasonPhrase}";
			return bytes;
		}

		public bool isDone => done;
		public override bool keepWaiting => !done;
		/// <summary>
		/// Progress jumps from 0 to 1 when the request ends, whereas Unity reports values in
		/// between.
		/// </summary>
		public float progress => done ? 1f : 0f;
		public float uploadProgress => done ? 1f : 0f;
		public int bytesDownloaded => done ? data.Length : 0;
		public string error => done ? err : null;
		public byte[] bytes => done ? data : new byte[0];
		public int size => bytes.Length;
		public string text
		{
			get
			{
				if (!done) return "";
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public Texture2D texture
		{
			get
			{
				if (!done) return null;
				if (tex == null) { tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) }; if (!tex.LoadImage(data)) tex.Resize(8, 8); }
				return tex;
			}
		}
		public Texture2D textureNonReadable => texture;
		public void LoadImageIntoTexture(Texture2D t) { if (done) t.LoadImage(data); }
		public AssetBundle assetBundle => done && err == null ? bundle ??= AssetBundle.LoadFromMemory(data) : null;
		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
		public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
		/// <summary>
		/// The body is empty, while Unity's Dispose aborts a running request and frees its data.
		/// </summary>
		public void Dispose() { }
	}
}
