// Plain stand-in of the Unity engine: WWW (real HTTP through HttpClient, file:// URLs) and WWWForm.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		class Field { public string name, fileName, mime; public byte[] data; public bool binary; }
		readonly List<Field> fields = new List<Field>();
		readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { fields.Add(new Field { name = fieldName, data = e.GetBytes(value ?? "") }); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			fields.Add(new Field { name = fieldName, data = contents, fileName = fileName ?? fieldName + ".dat", mime = mimeType ?? "application/octet-stream", binary = true });
		}
		bool Multipart { get { return fields.Exists(f => f.binary); } }

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = Multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream ms = new MemoryStream();
				if (!Multipart)
				{
					for (int i = 0; i < fields.Count; i++)
					{
						string s = (i > 0 ? "&" : "") + WWW.EscapeURL(fields[i].name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(fields[i].data));
						byte[] b = Encoding.UTF8.GetBytes(s);
						ms.Write(b, 0, b.Length);
					}
					return ms.ToArray();
				}
				foreach (Field f in fields)
				{
					string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" +
						(f.binary ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mime : "\r\nContent-Type: text/plain; charset=\"utf-8\"") + "\r\n\r\n";
					byte[] hb = Encoding.UTF8.GetBytes(head);
					ms.Write(hb, 0, hb.Length);
					ms.Write(f.data, 0, f.data.Length);
					ms.Write(new byte[] { 13, 10 }, 0, 2);
				}
				byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
				ms.Write(end, 0, end.Length);
				return ms.ToArray();
			}
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		static int pending;
		static readonly object signal = new object();

		readonly string requestUrl;
		volatile bool done;
		byte[] body;
		string err;
		Texture2D tex;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, (Hashtable)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, (Hashtable)null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			requestUrl = url;
			Dictionary<string, string> h = new Dictionary<string, string>();
			if (headers != null) foreach (DictionaryEntry e in headers) h[e.Key.ToString()] = e.Value.ToString();
			Start(postData, h);
		}
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			requestUrl = url;
			Start(postData, headers ?? new Dictionary<string, string>());
		}

		/// <summary>
		/// The version argument is ignored and nothing is cached in this stub, so every call makes
		/// a fresh download. Unity instead keeps asset bundles in its cache by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		void Start(byte[] postData, Dictionary<string, string> headers)
		{
			Uri uri;
			if (!Uri.TryCreate(requestUrl, UriKind.Absolute, out uri)) { Finish(null, "Malformed URL"); return; }
			if (uri.IsFile)
			{
				try { Finish(File.ReadAllBytes(uri.LocalPath), null); }
				catch (Exception e) { Finish(null, "Couldn't open file " + uri.LocalPath + ": " + e.Message); }
				return;
			}
			string mapped;
			// Hosts listed in EngineHost.HostMap are redirected to the mapped base address in this
			// stub, while Unity sends the request to the URL's own host.
			if (EngineHost.HostMap.TryGetValue(uri.Host, out mapped))
				uri = new Uri(mapped.TrimEnd('/') + uri.PathAndQuery);
			HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				string type;
				if (!headers.TryGetValue("Content-Type", out type)) type = "application/x-www-form-urlencoded";
				req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
			}
			foreach (KeyValuePair<string, string> p in headers)
				if (p.Key != "Content-Type") req.Headers.TryAddWithoutValidation(p.Key, p.Value);
			Interlocked.Increment(ref pending);
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage res = await client.SendAsync(req))
					{
						byte[] b = await res.Content.ReadAsByteArrayAsync();
						Finish(b, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
					}
				}
				catch (Exception e) { Finish(new byte[0], e.GetBaseException().Message); }
				finally { Interlocked.Decrement(ref pending); }
			});
		}

		void Finish(byte[] b, string error)
		{
			body = b ?? new byte[0];
			err = error;
			done = true;
			lock (signal) Monitor.PulseAll(signal);
		}

		// Called at the end of each frame: while requests are in flight, frames take real time (up to one step each).
		internal static void PaceFrame()
		{
			if (Volatile.Read(ref pending) == 0) return;
			lock (signal) Monitor.Wait(signal, TimeSpan.FromSeconds(EngineHost.FrameStep));
		}

		public string url { get { return requestUrl; } }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 here, whereas Unity reports fractional progress
		/// while the download runs.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? body : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(2, 2); if (done) tex.LoadImage(body); }
				return tex;
			}
		}
		public void LoadImageIntoTexture(Texture2D t) { if (done) t.LoadImage(body); }
		public AssetBundle assetBundle
		{
			get { if (bundle == null && done && err == null) bundle = new AssetBundle(body); return bundle; }
		}
		/// <summary>
		/// The body is empty in this stub, so nothing is aborted or released. Unity's Dispose stops
		/// a running request and frees its data.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			StringBuilder b = new StringBuilder();
			foreach (byte c in e.GetBytes(s))
			{
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') b.Append((char)c);
				else if (c == ' ') b.Append('+');
				else b.Append('%').Append(c.ToString("x2"));
			}
			return b.ToString();
		}
		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '+') bytes.Add((byte)' ');
				else if (c == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
				{
					bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
					i += 2;
				}
				else bytes.AddRange(e.GetBytes(c.ToString()));
			}
			return e.GetString(bytes.ToArray());
		}
	}
}
