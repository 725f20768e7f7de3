using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// The client's HTTP helper. Every routine is a coroutine for the caller to run; it ends by calling
/// NAsyncCallback(success, data, extra), where data is the decoded JSON reply (Hashtable/ArrayList,
/// null when the reply is not JSON) and extra is the NWWW itself (text, texture, sizes).
/// </summary>
public class NWWW
{
	public delegate void NAsyncCallback(bool success, object data, object extra);

	static readonly HttpClient http = new HttpClient();

	WWW www;
	public string error;
	/// <summary>Size of the file being downloaded (0 while unknown) and the bytes received so far.</summary>
	public long dataSize;
	public long downloadedSize;

	public string text { get { return www == null ? null : www.text; } }
	public Texture2D texture { get { return www == null ? null : www.texture; } }

	static string CacheFolder { get { return Application.temporaryCachePath + "/NWWW"; } }

	/// <summary>Creates the object that keeps the downloads (it lives across scenes) and the cache folder.</summary>
	public static void Init()
	{
		if (WWWDisposer.host)
			return;
		GameObject go = new GameObject("NWWW");
		UnityEngine.Object.DontDestroyOnLoad(go);
		WWWDisposer.host = go.AddComponent<WWWDisposer>();
		Directory.CreateDirectory(CacheFolder);
	}

	/// <summary>GET url, or POST the post table as JSON when it is given.</summary>
	public static IEnumerator doWebAsyncAccess(string url, NAsyncCallback callback, Hashtable post, MonoBehaviour owner)
	{
		NWWW w = new NWWW();
		if (post == null)
		{
			w.www = new WWW(url);
		}
		else
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Content-Type"] = "application/json";
			w.www = new WWW(url, Encoding.UTF8.GetBytes(JSON.JsonEncode(post)), headers);
		}
		while (!w.www.isDone)
			yield return null;
		w.Finish(string.IsNullOrEmpty(w.www.error), callback);
	}

	/// <summary>
	/// Loads url from the disk cache when this version of it is there; otherwise downloads it and
	/// keeps it there. A crc other than 0 must match the data.
	/// </summary>
	public static IEnumerator LoadFromCacheOrDownload(string url, int version, uint crc, NAsyncCallback callback, MonoBehaviour owner)
	{
		string path = CachePath(url, version);
		bool cached = File.Exists(path);
		NWWW w = new NWWW();
		w.www = new WWW(cached ? new Uri(path).AbsoluteUri : url);
		while (!w.www.isDone)
			yield return null;
		bool success = string.IsNullOrEmpty(w.www.error);
		if (success && crc != 0)
		{
			ICSharpCode.SharpZipLib.Checksum.Crc32 c = new ICSharpCode.SharpZipLib.Checksum.Crc32();
			c.Update(w.www.bytes);
			success = (uint)c.Value == crc;
			if (!success)
				w.error = "CRC mismatch";
		}
		if (success && !cached)
		{
			Directory.CreateDirectory(CacheFolder);
			File.WriteAllBytes(path, w.www.bytes);
		}
		else if (!success && cached)
		{
			File.Delete(path);
		}
		w.Finish(success, callback);
	}

	public static bool URLCached(string url, int version)
	{
		return File.Exists(CachePath(url, version));
	}

	/// <summary>The file:// URL of the cached copy of url.</summary>
	public static string GetCacheURL(string url, int version)
	{
		return new Uri(CachePath(url, version)).AbsoluteUri;
	}

	/// <summary>
	/// Downloads url (http or file) into toFile, calling onDownload every frame with the sizes so
	/// far. The data goes to a side file first, so toFile only ever holds a whole download.
	/// </summary>
	public static IEnumerator Download(string url, string toFile, NAsyncCallback callback, MonoBehaviour owner, WWWDisposer.OnDownload onDownload)
	{
		Init();
		NWWW w = new NWWW();
		CancellationTokenSource cancel = new CancellationTokenSource();
		Task task = w.Fetch(url, toFile, cancel.Token);
		WWWDisposer.host.Keep(owner, task, cancel);
		// As with a WWW, the answer comes in a later frame, a failure too.
		do
		{
			if (onDownload != null)
				onDownload(w);
			yield return null;
		} while (!task.IsCompleted);
		if (onDownload != null)
			onDownload(w);
		w.Finish(w.error == null, callback);
	}

	async Task Fetch(string url, string toFile, CancellationToken cancel)
	{
		string part = toFile + ".download";
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(toFile)));
			Uri uri = new Uri(url);
			HttpResponseMessage response = null;
			Stream source;
			if (uri.IsFile)
			{
				source = File.OpenRead(uri.LocalPath);
				dataSize = source.Length;
			}
			else
			{
				response = await http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, cancel).ConfigureAwait(false);
				response.EnsureSuccessStatusCode();
				dataSize = response.Content.Headers.ContentLength ?? 0;
				source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
			}
			using (response)
			using (source)
			using (FileStream target = File.Create(part))
			{
				byte[] buffer = new byte[81920];
				int n;
				while ((n = await source.ReadAsync(buffer, 0, buffer.Length, cancel).ConfigureAwait(false)) > 0)
				{
					await target.WriteAsync(buffer, 0, n, cancel).ConfigureAwait(false);
					Interlocked.Add(ref downloadedSize, n);
				}
			}
			if (dataSize == 0)
				dataSize = downloadedSize;
			File.Move(part, toFile, true);
		}
		catch (Exception e)
		{
			error = e.Message;
			if (File.Exists(part))
				File.Delete(part);
		}
	}

	void Finish(bool success, NAsyncCallback callback)
	{
		if (!success && error == null)
			error = www != null ? www.error : "failed";
		object data = null;
		if (success && www != null && LooksLikeJson(www.bytes))
			data = JSON.JsonDecode(www.text);
		if (callback != null)
			callback(success, data, this);
	}

	static bool LooksLikeJson(byte[] bytes)
	{
		if (bytes == null)
			return false;
		foreach (byte b in bytes)
		{
			if (b == ' ' || b == '\t' || b == '\r' || b == '\n' || b == 0xEF || b == 0xBB || b == 0xBF)
				continue;
			return b == '{' || b == '[';
		}
		return false;
	}

	static string CachePath(string url, int version)
	{
		using (MD5 md5 = MD5.Create())
		{
			string name = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", string.Empty).ToLower();
			return Path.GetFullPath(CacheFolder + "/" + name + "_" + version);
		}
	}
}
