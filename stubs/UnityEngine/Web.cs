// Stand-in for the Unity engine, written for this project: WWW, WWWForm, UnityWebRequest and AssetBundle.
// Real reads of file:// paths and real HTTP (the runs only name 127.0.0.1), done on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class WebFetch
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		internal class Result { public byte[] bytes = new byte[0]; public string error; public long code; public bool network_error; }
		/// <summary>A file:// url is read at once (the file is opened when the request is made); http runs on a task.</summary>
		internal static Task<Result> Run(string url, WWWForm form)
		{
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				// "file:///" + a path, as the scripts write it, whatever the number of slashes
				var r = new Result();
				string rest = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
				string path = rest.Length > 1 && rest[1] == ':' ? rest : "/" + rest;
				if (File.Exists(path)) { r.bytes = File.ReadAllBytes(path); r.code = 200; }
				else { r.error = "Couldn't open file " + path; r.network_error = true; }
				return Task.FromResult(r);
			}
			return Task.Run(async () =>
			{
				var r = new Result();
				try
				{
					HttpResponseMessage resp = form == null ? await client.GetAsync(new Uri(url)) : await client.PostAsync(new Uri(url), form.Content());
					r.code = (long)resp.StatusCode;
					r.bytes = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode) r.error = r.code + " " + resp.ReasonPhrase;
				}
				catch (Exception e) { r.error = e.Message; r.network_error = true; }
				return r;
			});
		}
	}

	public class WWWForm
	{
		readonly List<(string field, byte[] data, string file, string mime)> files = new List<(string, byte[], string, string)>();
		readonly List<(string field, string value)> fields = new List<(string, string)>();
		public void AddField(string fieldName, string value) { fields.Add((fieldName, value)); }
		public void AddField(string fieldName, int i) { fields.Add((fieldName, i.ToString())); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { files.Add((fieldName, contents, fileName, mimeType)); }
		internal HttpContent Content()
		{
			// The body is always multipart in this stub, while Unity's WWWForm sends url-encoded
			// fields when no binary data was added.
			var mp = new MultipartFormDataContent();
			foreach (var f in fields) mp.Add(new StringContent(f.value), f.field);
			foreach (var f in files)
			{
				var bc = new ByteArrayContent(f.data);
				bc.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.mime);
				mp.Add(bc, f.field, f.file);
			}
			return mp;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly Task<WebFetch.Result> task;
		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form) { this.url = url; task = WebFetch.Run(url, form); }
		public string url { get; }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// While pending, progress stays at 0.5 in this stub instead of following the transfer as
		/// in Unity.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.5f; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { task.Wait(); return task.Result.error; } }
		public byte[] bytes { get { task.Wait(); return task.Result.bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		/// <summary>
		/// Dispose does nothing here; in Unity it aborts the download and frees its resources.
		/// </summary>
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal byte[] data = new byte[0];
		public byte[] data_bytes { get { return data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}
	public class DownloadHandlerBuffer : DownloadHandler { }
	public class DownloadHandlerTexture : DownloadHandler
	{
		public static Texture2D GetContent(UnityWebRequest www) { var t = new Texture2D(2, 2); t.LoadImage(www.downloadHandler.data); return t; }
	}
	public class DownloadHandlerAssetBundle : DownloadHandler
	{
		public static AssetBundle GetContent(UnityWebRequest www) { return AssetBundle.FromBytes(www.downloadHandler.data); }
	}
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequest request;
		public UnityWebRequest webRequest { get { return request; } }
		public override float progress { get { return isDone ? 1f : 0.5f; } }
	}
	public class UnityWebRequest : IDisposable
	{
		readonly WWWForm form;
		public UnityWebRequest(string url) { this.url = url; }
		UnityWebRequest(string url, WWWForm form) { this.url = url; this.form = form; }
		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
		public string error { get; private set; }
		public long responseCode { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public bool isDone { get; private set; }
		/// <summary>
		/// This stays at 0.5 until the request is done, unlike Unity, which reports how much of the
		/// download has arrived.
		/// </summary>
		public float downloadProgress { get { return isDone ? 1f : 0.5f; } }
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
		public static UnityWebRequest Post(string uri, WWWForm form) { return new UnityWebRequest(uri, form); }
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var op = new UnityWebRequestAsyncOperation { request = this };
			WebFetch.Run(url, form).ContinueWith(t =>
			{
				WebFetch.Result r = t.Result;
				downloadHandler.data = r.bytes; responseCode = r.code; error = r.error;
				isNetworkError = r.network_error; isHttpError = !r.network_error && r.error != null;
				isDone = true;
				op.done = true;
			});
			return op;
		}
		public void Dispose() { }
	}
	public static class UnityWebRequestAssetBundle
	{
		public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAssetBundle() }; }
		/// <summary>
		/// The crc is ignored in this stub; Unity checks the downloaded bundle against it and fails
		/// on a mismatch.
		/// </summary>
		public static UnityWebRequest GetAssetBundle(string uri, uint crc) { return GetAssetBundle(uri); }
	}
	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() }; }
	}
}

namespace UnityEngine
{
	/// <summary>An asset bundle of this stand-in is a text file: one scene path a line (the scenes themselves are
	/// built by the host's registered builders, as every scene is).</summary>
	public class AssetBundle : Object
	{
		string[] scenes = new string[0];
		static readonly List<AssetBundle> loaded_bundles = new List<AssetBundle>();
		internal static AssetBundle FromBytes(byte[] data)
		{
			var b = new AssetBundle { scenes = System.Text.Encoding.UTF8.GetString(data).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray() };
			loaded_bundles.Add(b);
			return b;
		}
		public string[] GetAllScenePaths() { return (string[])scenes.Clone(); }
		public bool isStreamedSceneAssetBundle { get { return scenes.Length > 0; } }
		public void Unload(bool unloadAllLoadedObjects) { loaded_bundles.Remove(this); destroyed = true; }
		public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (AssetBundle b in loaded_bundles.ToList()) b.Unload(unloadAllObjects); }
	}

	public static class Resources
	{
		/// <summary>Assets the host registers by path, as the project's Resources folders would hold them.</summary>
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		public static Object Load(string path) { return Assets.TryGetValue(path, out var o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		/// <summary>
		/// Nothing is unloaded and the operation is already done on return, unlike Unity, which
		/// frees unused assets asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
	}
}
