// Stand-in for the Unity engine: loading. Scenes, Resources and asset-bundle assets are engine data:
// they come from what the host registered with EngineHost (RegisterScene, RegisterResource,
// RegisterBundleAsset). WWW does real HTTP (System.Net.Http) and file:// reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	/// <summary>Loads happen at the start of the next frame: Single first destroys the scene's objects (not DontDestroyOnLoad ones).</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineHost.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		/// <summary>Null (with an error logged) when no scene of that name was registered.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineHost.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive); }
	}
}

namespace UnityEngine
{
	public sealed class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return As(EngineHost.LoadResource(path), systemTypeInstance); }
		/// <summary>The asset if of that type; for a component type, that component of a prefab.</summary>
		internal static Object As(Object o, Type type)
		{
			if (type.IsInstanceOfType(o)) return o;
			return o is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
		/// <summary>Lets go of the loaded resources that nothing refers to any more.</summary>
		public static AsyncOperation UnloadUnusedAssets() { EngineHost.ReleaseResources(); return new AsyncOperation(); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return EngineHost.FindAll(type, true); }
	}

	/// <summary>
	/// Holds its file's name; its assets are made by what the host registered for that name. The same
	/// file (or url) can't be open twice at once.
	/// </summary>
	public sealed class AssetBundle : Object
	{
		static readonly Dictionary<string, AssetBundle> open = new Dictionary<string, AssetBundle>();
		readonly string source, bundleName;
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		AssetBundle(string source, string bundleName) { this.source = source; this.bundleName = bundleName; name = bundleName; }
		internal static void CloseAll() { open.Clear(); }

		/// <summary>Null when the file can't be read, or is already open.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			try { File.ReadAllBytes(path); }
			catch (Exception e) { Debug.LogError("Unable to open archive file: " + path + " (" + e.Message + ")"); return null; }
			return Open(Path.GetFullPath(path), Path.GetFileName(path));
		}
		internal static AssetBundle Open(string source, string bundleName)
		{
			if (open.ContainsKey(source))
			{
				Debug.LogError("The AssetBundle '" + source + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			return open[source] = new AssetBundle(source, bundleName);
		}

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			Object o;
			if (!assets.TryGetValue(name, out o) || o == null) assets[name] = o = EngineHost.MakeBundleAsset(bundleName, name);
			return Resources.As(o, type);
		}

		/// <summary>Closes the bundle; with true its loaded assets are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			AssetBundle b;
			if (open.TryGetValue(source, out b) && ReferenceEquals(b, this)) open.Remove(source);
			if (unloadAllLoadedObjects) foreach (Object o in assets.Values) if (o != null) DestroyImmediate(o);
			assets.Clear();
			destroyed = true;
		}
	}

	/// <summary>The download cache of WWW.LoadFromCacheOrDownload: a folder under temporaryCachePath.</summary>
	public static class Caching
	{
		internal static string Folder { get { return Path.Combine(Application.temporaryCachePath, "WWWCache"); } }
		internal static string FileFor(string url, int version)
		{
			using (var sha = SHA1.Create())
				return Path.Combine(Folder, BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(url + "\n" + version))).Replace("-", "").ToLowerInvariant());
		}
		public static bool ClearCache()
		{
			try { if (Directory.Exists(Folder)) Directory.Delete(Folder, true); return true; }
			catch (IOException) { return false; }
		}
	}

	/// <summary>
	/// A download, yielded by coroutines until isDone. http(s) goes through HttpClient on a worker
	/// thread (GET, or POST when there is post data); file:// and plain paths read the file.
	/// </summary>
	public sealed class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		/// <summary>The downloads in flight, which a frame waits on for up to its own time.</summary>
		static readonly List<Task> pending = new List<Task>();
		readonly string url;
		readonly Task task;
		byte[] data;
		string failure;
		long total = -1, received;

		public WWW(string url) : this(url, null, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }
		WWW(string url, byte[] postData, Dictionary<string, string> headers, string cacheFile)
		{
			this.url = url;
			task = Task.Run(() => Fetch(postData, headers, cacheFile));
			lock (pending) pending.Add(task);
		}

		static string LocalPath(string url)
		{
			if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return url.Contains("://") ? null : url;
			string p = Uri.UnescapeDataString(url.Substring(5));
			if (p.StartsWith("//")) p = "/" + p.TrimStart('/');
			return p;
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers, string cacheFile)
		{
			try
			{
				string local = cacheFile != null && File.Exists(cacheFile) ? cacheFile : LocalPath(url);
				if (local != null)
				{
					total = new FileInfo(local).Length;
					data = File.ReadAllBytes(local);
					received = data.Length;
					return;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
				{
					total = response.Content.Headers.ContentLength ?? -1;
					var buffer = new MemoryStream();
					using (Stream s = await response.Content.ReadAsStreamAsync())
					{
						var chunk = new byte[81920];
						int n;
						while ((n = await s.ReadAsync(chunk, 0, chunk.Length)) > 0) { buffer.Write(chunk, 0, n); Interlocked.Add(ref received, n); }
					}
					data = buffer.ToArray();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					else if (cacheFile != null)
					{
						Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
						File.WriteAllBytes(cacheFile, data);
					}
				}
			}
			catch (Exception e) { failure = e is HttpRequestException ? e.Message : "Couldn't open " + url + ": " + e.Message; }
		}

		/// <summary>A frame of the player lasts its time, so a download in flight gets that much real time a frame,
		/// however fast the frames run here.</summary>
		internal static void AwaitPending(float seconds)
		{
			Task[] running;
			lock (pending) { pending.RemoveAll(t => t.IsCompleted); running = pending.ToArray(); }
			if (running.Length > 0) Task.WaitAny(running, (int)(seconds * 1000));
		}

		public bool isDone { get { return task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public float progress { get { return isDone ? 1f : total > 0 ? (float)Interlocked.Read(ref received) / total : 0f; } }
		/// <summary>Null while loading and after success; the failure's text otherwise.</summary>
		public string error { get { return isDone ? failure : null; } }

		byte[] Ready()
		{
			if (!isDone) throw new UnityException("WWW is not ready downloading yet");
			return data;
		}
		public byte[] bytes { get { return Ready() ?? new byte[0]; } }
		public string text
		{
			get
			{
				byte[] d = bytes;
				int skip = d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(d, skip, d.Length - skip);
			}
		}
		/// <summary>A new texture of the PNG downloaded each time; for other data the 8x8 texture Unity gives.</summary>
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url.Split('?')[0]) };
				t.LoadImage(bytes);
				return t;
			}
		}
		public AudioClip GetAudioClip() { return GetAudioClip(true, false); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return AudioClip.FromData(Path.GetFileNameWithoutExtension(url), Ready()); }
		/// <summary>The bundle downloaded (null after a failure), named as the url's file.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (Ready() == null || failure != null || assetBundleOpened != null) return assetBundleOpened;
				return assetBundleOpened = AssetBundle.Open(url, Path.GetFileName(url.Split('?')[0]));
			}
		}
		AssetBundle assetBundleOpened;

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, null, null, Caching.FileFor(url, version)); }
	}

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
