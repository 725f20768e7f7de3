/*
 * Keeps the static record of installed packages keyed by MD5, saves it as JSON under
 * gameDataPath/GameInstall, and runs one install at a time from a queue. Awake starts
 * DoGameDownloadAndInstall, which takes the queue head and runs DoInstallGame: it checks or
 * downloads the zip, extracts it into a folder named by the MD5, fetches up to three videos,
 * records the package and calls Save. Callers enqueue with InstallGame and follow progress through
 * OnInstallEvent; GameInstallData keeps the last event so a new listener can be brought up to
 * date. Uninstalls go into a separate list drained by DoUnintall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using System.Linq;

public class GameManager : MonoBehaviour
{
	public delegate ArrayList DataConverter(string data);

	/// <summary>
	/// Keyed by package MD5; load fills it from disk and DoInstallGame adds to it, and the key is
	/// also the name of the package's folder under GameInstall.
	/// </summary>
	public static Dictionary<string, InstalledGame> installGames = new Dictionary<string, InstalledGame>();


	public static Dictionary<string, UIGameListItem> LobbyItemsDic = new Dictionary<string, UIGameListItem>();
	public static Dictionary<string, string> TagNameDic = new Dictionary<string, string>();

	public static Dictionary<string, DownloadableGame> gameList = new Dictionary<string, DownloadableGame>();

	/// <summary>
	/// Games grouped by tag; one game may sit in several lists, and GetGameInfo returns the first
	/// match by layoutID.
	/// </summary>
	public static Dictionary<string, List<DownloadableGame>> gamelist = new Dictionary<string, List<DownloadableGame>>();
	public static List<string> mygamelist = new List<string>();

	public class GameInstallData
	{
		public DownloadableGame game;
		public OnInstallEvent onInstall;
		public InstallEvent lastEvent = InstallEvent.WaitInQueue;
		public object lastEventParam;

		/// <summary>
		/// The event is stored before the callback runs, so the last event is kept even when no
		/// listener is set.
		/// </summary>
		public void SendInstallEvent(InstallEvent evt, object p)
		{
			lastEvent = evt;
			lastEventParam = p;
			if (onInstall != null)
			{
				onInstall(evt, p);
			}
		}
	}

	private void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		// StartCoroutine runs the queue loop up to its first yield before load is reached.
		StartCoroutine(DoGameDownloadAndInstall(this));
		load();
	}

	public static void Init()
	{

	}

	private static void load()
	{
		Debug.Log("load game install info.");
		string path = BrarezaSetting.gameDataPath + "/GameInstall";
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}

		string dataPath = path + "/GameInstall.data";
		string backDataPath = path + "/GameInstall.data.back";
		if (File.Exists(dataPath))
		{
			string json = File.ReadAllText(dataPath);
			if (string.IsNullOrEmpty(json))
			{
				// The backup is read only when the main file exists but is empty.
				json = File.ReadAllText(backDataPath);
			}
			ArrayList list = JSON.JsonDecode(json) as ArrayList;
			if (list == null)
			{
				return;
			}
			foreach (Hashtable record in list)
			{
				InstalledGame g = new InstalledGame(record);
				if (installGames == null)
				{
					installGames = new Dictionary<string, InstalledGame>();
				}
				// Add throws if two records share an MD5.
				installGames.Add(g.md5, g);
			}
			if (installGames != null)
			{
				Debug.Log("已安装的游戏数量 " + installGames.Count);
			}
			else
			{
				Debug.Log("installGames等于Null");
			}
			// Each subfolder whose last path segment is not a recorded MD5 is deleted; for example
			// ".../GameInstall/abc" stays only if "abc" is a key.
			string[] dirs = Directory.GetDirectories(path);
			foreach (string dir in dirs)
			{
				string[] tmp = dir.Split('/', '\\');
				if (!installGames.ContainsKey(tmp[tmp.Length - 1]))
				{
					Directory.Delete(dir, true);
				}
			}
		}
		else
		{
			// With no data file, no package is recorded, so every subfolder is deleted.
			string[] dirs = Directory.GetDirectories(path);
			foreach (string dir in dirs)
			{
				Directory.Delete(dir, true);
			}
		}
	}

	public static void ReadAllData()
	{
		string path = BrarezaSetting.gameDataPath + "/GameInstall";
		string dataPath = path + "/GameInstall.data";
		if (File.Exists(dataPath))
		{
			string json = File.ReadAllText(dataPath);
			// Logs the whole file; save calls this to show what was written.
			Debug.Log(json);
		}
	}

	public static void Save()
	{
		save();
	}


	private static void save()
	{
		Debug.Log("save game install info.");
		string path = BrarezaSetting.gameDataPath + "/GameInstall";
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}

		string[] dataPaths = { path + "/GameInstall.data" };
		for (int i = 0; i < dataPaths.Length; ++i)
		{
			ArrayList list = new ArrayList();

			foreach (InstalledGame g in installGames.Values)
			{
				list.Add(g.ToHashtable());
			}
			// The record is rewritten in full from installGames each time.
			File.WriteAllText(dataPaths[i], JSON.JsonEncode(list), Encoding.UTF8);
		}
		ReadAllData();
	}

	public static void BackSave()
	{
		Debug.Log("save game install back info.");
		string path = BrarezaSetting.gameDataPath + "/GameInstall";
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}

		// Writes the same content as save, but to the .back file that load falls back on.
		string[] dataPaths = { path + "/GameInstall.data.back" };
		for (int i = 0; i < dataPaths.Length; ++i)
		{
			ArrayList list = new ArrayList();

			foreach (InstalledGame g in installGames.Values)
			{
				list.Add(g.ToHashtable());
			}
			File.WriteAllText(dataPaths[i], JSON.JsonEncode(list), Encoding.UTF8);
		}
	}



	public static bool IsInstalled(string game)
	{
		bool ret = installGames.ContainsKey(game);
		if (ret)
		{
			InstalledGame ig = installGames[game];
			// A record counts only if its path is set and the folder still exists on disk.
			return ig.path.Length > 0 && Directory.Exists(ig.path);
		}
		return false;
	}


	public static bool IsLayoutIDInstalled(string layoutID)
	{
		// Matches a layout ID against every record's gameID list; unlike IsInstalled it does not
		// check the folder.
		foreach (string md5 in installGames.Keys)
		{
			foreach (string gameId in installGames[md5].gameID)
			{
				if (layoutID == gameId)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool IsInTheGameList(string md5, string gameid)
	{
		if (installGames.ContainsKey(md5))
		{
			InstalledGame ig = installGames[md5];
			if (ig.path.Length > 0 && Directory.Exists(ig.path))
			{
				ArrayList ids = ig.gameID;
				if (ids.Contains(gameid))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the MD5 of the first record listing gameid and copies all of that record's IDs into
	/// ids; with no match it returns an empty string and an empty list.
	/// </summary>
	public static string GetOldMD5(string gameid, out List<string> ids)
	{
		ids = new List<string>();
		foreach (string md5 in installGames.Keys)
		{
			foreach (string gameId in installGames[md5].gameID)
			{
				if (gameid == gameId)
				{
					foreach (string _ in installGames[md5].gameID)
					{
						ids.Add(_);
					}
					return md5;
				}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns 0 when the record is missing or its folder is gone.
	/// </summary>
	public static int GetGameIdListNumber(string md5)
	{
		if (installGames.ContainsKey(md5))
		{
			InstalledGame ig = installGames[md5];
			if (ig.path.Length > 0 && Directory.Exists(ig.path))
			{
				ArrayList ids = ig.gameID;
				return ids.Count;
			}
		}
		return 0;
	}

	public static string GetGameRootPath(string game)
	{
		bool ret = IsInstalled(game);
		if (ret)
		{
			InstalledGame ig = installGames[game];
			return ig.path;
		}
		return string.Empty;
	}



	public static InstalledGame getInstallGame(string game)
	{
		return installGames.ContainsKey(game) ? installGames[game] : null;
	}

	public static List<DownloadableGame> GetAllGameList()
	{
		List<DownloadableGame> result = new List<DownloadableGame>();
		// A new list is built, so callers may change it without touching gameList.
		result.AddRange(gameList.Values);
		return result;
	}

	public static DownloadableGame GetGameInfo(string game)
	{
		foreach (List<DownloadableGame> list in gamelist.Values)
		{
			foreach (DownloadableGame i in list)
			{
				if (i.layoutID.Equals(game))
				{
					return i;
				}
			}
		}
		return null;
	}

	public static List<DownloadableGame> GetGameListWithTag(string tag)
	{
		if (gamelist.ContainsKey(tag))
		{
			// The stored list itself is returned, so changes made by the caller alter gamelist.
			return gamelist[tag];
		}
		return new List<DownloadableGame>();
	}

	/// <summary>
	/// The head entry stays in the queue while it installs and is removed only afterwards, so
	/// IsInstalling reports true during the whole install.
	/// </summary>
	private static List<GameInstallData> installQueue = new List<GameInstallData>();
	public static bool hasbuygame = false;
	private static List<string> uninstallList = new List<string>();			// 要删除的游戏

	public static bool IsInstalling()
	{
		return installQueue.Count > 0;
	}

	/// <summary>
	/// Matches on code, while UpdateInstall matches on md5.
	/// </summary>
	public static bool IsInstalling(DownloadableGame g)
	{
		return installQueue.FindIndex(delegate (GameInstallData obj) { return obj.game.code == g.code; }) >= 0;
	}

	public static void UpdateInstall(DownloadableGame g, OnInstallEvent onInstall)
	{
		// Swaps in the new callback and replays the last event at once, so a freshly built view
		// shows the current state.
		GameInstallData find = installQueue.Find(delegate (GameInstallData obj) { return obj.game.md5 == g.md5; });
		if (find != null)
		{
			find.onInstall = onInstall;
			if (find.onInstall != null)
			{
				find.onInstall(find.lastEvent, find.lastEventParam);
			}
		}

	}

	public static void InstallGame(DownloadableGame g, OnInstallEvent onInstall)
	{
		// There is no duplicate check; queuing the same game twice installs it twice.
		installQueue.Add(new GameInstallData { game = g, onInstall = onInstall, lastEvent = InstallEvent.WaitInQueue });
	}


	private static string GetMD5(string path)
	{
		FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] retVal = md5.ComputeHash(file);
		string md5str = BitConverter.ToString(retVal);

		// BitConverter gives "AB-CD-..."; removing dashes and lowering gives a 32-character hex
		// string such as "abcd...".
		md5str = md5str.Replace("-", string.Empty).ToLower();
		file.Close();
		return md5str;
	}

	private static IEnumerator DoInstallGame(GameInstallData d, MonoBehaviour m)
	{
		DownloadableGame g = d.game;
		Debug.Log("install " + g.md5 + "  from  " + g.url);
		string tmpDownloadPath = Application.persistentDataPath + "/tmp";
		if (!Directory.Exists(tmpDownloadPath))
		{
			Directory.CreateDirectory(tmpDownloadPath);
		}
		// The temporary zip is named by the game code, so a retry of the same code finds and
		// hash-checks the earlier file.
		string file = tmpDownloadPath + "/" + g.code + ".zip";
		string zipPath = file;
		bool downloadOk = false;

		bool fileExist = File.Exists(zipPath);
		if (fileExist)
		{
			Debug.Log("found a download package, check md5 now");
			bool finish = false;
			// Hashing runs on a worker thread while the coroutine polls finish every 0.1 seconds,
			// so a large archive does not stall frames.
			Thread checkthread = new Thread(() =>
			{
				string cachedMD5 = GetMD5(zipPath);
				if (g.md5.ToLower() == cachedMD5.ToLower())
				{
					downloadOk = true;
				}
				finish = true;
			}
			);
			checkthread.Start();
			while (!finish)
			{
				yield return new WaitForSeconds(0.1f);
			}

		}

		// Shared by the zip and the video downloads; a failure shows a message box and sends
		// DownloadFail only when the user confirms, and a failed video download does not stop the
		// install.
		NWWW.NAsyncCallback onFileDownload = delegate (bool success, object data, object extra)
		  {
			  if (success)
			  {
				  downloadOk = true;
				  d.SendInstallEvent(InstallEvent.EndDownload, null);

			  }
			  else
			  {
				  MessageBox.instance.ShowOK("下载失败, 请稍候再试", "确定", delegate
				  {
					  d.SendInstallEvent(InstallEvent.DownloadFail, null);
				  });
			  }
		  };
		WWWDisposer.OnDownload onDownload = delegate (NWWW www)
		{
			d.SendInstallEvent(InstallEvent.Download, www);

		};

		d.SendInstallEvent(InstallEvent.StartDownload, null);
		if (g.url.Length > 0)
		{
			// The archive is downloaded again when there is no cached file or its hash did not
			// match.
			if (!fileExist || !downloadOk)
			{
				Debug.Log("start download gamepackage at " + g.url);
				yield return m.StartCoroutine(NWWW.Download(g.url, file, onFileDownload, m, onDownload));
			}
			// A package that could not be had installs nothing: no videos, no record.
			if (!downloadOk)
			{
				yield break;
			}
		}
		string exportLocation = BrarezaSetting.gameDataPath + "/GameInstall/";
		string packagePath = exportLocation + g.md5;
		if (!Directory.Exists(packagePath))
		{
			Directory.CreateDirectory(packagePath);
		}

		// downloadOk is true only after a matching cached archive or a successful download; a
		// course without an archive skips extraction and fetches its videos.
		if (downloadOk)
		{
			string zipfilePath = zipPath;
			// Entry names are decoded as UTF-8.
			ZipStrings.CodePage = System.Text.Encoding.UTF8.CodePage;


			// StartInstall is sent only when a listener is set, so otherwise lastEvent does not
			// change here.
			if (d.onInstall != null)
			{
				d.SendInstallEvent(InstallEvent.StartInstall, null);
			}

			ZipEntry zip = null;
			ZipInputStream zipInStream = null;

			zipInStream = new ZipInputStream(File.OpenRead(zipfilePath));
			while ((zip = zipInStream.GetNextEntry()) != null)
			{
				Debug.Log("name is:" + zip.Name + " zipStream " + zipInStream);
				// An entry that can't be written fails the install: nothing is recorded.
				if (!UnzipFile(zip, zipInStream, packagePath))
				{
					zipInStream.Close();
					d.SendInstallEvent(InstallEvent.InstallFail, null);
					yield break;
				}
				// Extracts one entry per frame.
				yield return new WaitForEndOfFrame();
			}
			try
			{
				zipInStream.Close();
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				throw;
			}
			Debug.Log("解压完成：");
			if (File.Exists(zipfilePath))
			{
				// The zip is deleted after extraction, so the next install of this code downloads
				// it again.
				File.Delete(zipfilePath);
			}
		}

		WWWDisposer.OnDownload onDownload1 = delegate (NWWW www)
		{
			d.SendInstallEvent(InstallEvent.Download1, www);
		};

		WWWDisposer.OnDownload onDownload2 = delegate (NWWW www)
		{
			d.SendInstallEvent(InstallEvent.Download2, www);
		};
		WWWDisposer.OnDownload onDownload3 = delegate (NWWW www)
		{
			d.SendInstallEvent(InstallEvent.Download3, www);
		};
		Debug.Log("start download gamepackage at " + g.main_vod);
		if (g.main_vod.Length > 0)
		{
			// Each video gets its own progress event (Download1 to Download3) so a view can tell
			// the three apart.
			yield return m.StartCoroutine(NWWW.Download(g.main_vod, packagePath + "/main.mp4", onFileDownload, m, onDownload1));
		}
		Debug.Log("start download gamepackage at " + g.side_vod);

		if (g.side_vod.Length > 0)
		{
			yield return m.StartCoroutine(NWWW.Download(g.side_vod, packagePath + "/side.mp4", onFileDownload, m, onDownload2));
		}
		Debug.Log("start download gamepackage at " + g.tutorial_vod);

		if (g.tutorial_vod.Length > 0)
		{
			yield return m.StartCoroutine(NWWW.Download(g.tutorial_vod, packagePath + "/tutorial.mp4", onFileDownload, m, onDownload3));
		}
		InstalledGame ig = getInstallGame(g.md5);
		// A new record gets this layoutID; an existing record keeps its ID list and only its
		// version is updated.
		if (ig == null)
		{
			ig = new InstalledGame();
			ig.name = g.name;
			ig.md5 = g.md5;

			installGames.Add(ig.md5, ig);
			Debug.Log("游戏未安装,进行安装 , 当前安装游戏数量" + installGames.Count);
			ig.gameID.Add(g.layoutID);

		}
		else
		{ Debug.Log("游戏是已安装"); }
		ig.version = g.version;

		Save();
		Save();
		// EndInstall is sent last; the queue loop then removes this entry.
		d.SendInstallEvent(InstallEvent.EndInstall, null);

	}
	/// <summary>
	/// 解压文件
	/// </summary>
	/// <param name="zip"></param>
	/// <param name="zipInStream"></param>
	/// <param name="dirPath"></param>
	private static bool UnzipFile(ZipEntry zip, ZipInputStream zipInStream, string dirPath)
	{
		// An exception while writing returns false, which makes DoInstallGame send InstallFail and
		// stop.
		try
		{
			//有的zip文件是带文件夹的,这时候要新建文件夹目录再加载
			if (!string.IsNullOrEmpty(zip.Name))
			{
				string path = dirPath;

				path += "/";
				//先创建文件夹,让path代表文件的路径
				if (!IsDirectory(zip.Name))
				{
					//去除zip.Name第一个文件夹
					string[] s = zip.Name.Split('/');
					for (int j = 1; j <= s.Length - 1; j++)
					{
						if (j == s.Length - 1)
						{
							path += s[j];
						}
						else
						{
							path += s[j] + "/";
						}
					}
				}
				else
				{
					//去除zip.Name第一个文件夹
					string[] s = zip.Name.Split('/');
					for (int j = 1; j < s.Length - 1; j++)
					{
						path += s[j] + "/";
					}
				}
				// A name that climbs out, such as "pkg/../../x", resolves outside dirPath and is
				// skipped; it still returns true, so the install goes on.
				if (!IsInsideDirectory(path, dirPath))
				{
					Debug.Log("Skip entry outside package folder: " + zip.Name);
					return true;
				}
				//判断一下,如果是文件夹先创建文件夹,如果是文件再创建文件到指定的目录下
				if (IsDirectory(path))
				{
					Debug.Log("Create  Directory" + path);
					//如果文件夹不存在则创建文件夹
					if (!Directory.Exists(path))
					{
						Directory.CreateDirectory(path);
					}
				}
				else
				{
					FileStream outstream = null;
					// An existing file is replaced, not appended to.
					if (File.Exists(path))
					{
						File.Delete(path);
					}
					//写入文件之前，先创建一个，不然在安卓上会出现，错误：(No such file or directory)
					outstream = File.Create(path);
					int size = 2048;
					byte[] buffer = new byte[2048];
					while (true)
					{
						// Read returns 0 at the end of the current zip entry, which ends the copy
						// in 2048-byte chunks.
						size = zipInStream.Read(buffer, 0, buffer.Length);
						if (size > 0)
						{
							outstream.Write(buffer, 0, size);
						}
						else
						{
							break;
						}
					}
					outstream.Close();
				}
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
			return false;
		}
		return true;
	}
	/// <summary>
	///判断是否是是文件夹
	/// </summary>
	/// <param name="path">路径</param>
	/// <returns>是返回true</returns>
	private static bool IsDirectory(string path)
	{
		// A folder is known only by a trailing '/'; an empty string would throw, but UnzipFile
		// checks the name first and always adds a '/' to the path.
		if (path[path.Length - 1] == '/')
		{
			return true;
		}
		return false;

	}

	private static bool IsInsideDirectory(string path, string dirPath)
	{
		// The trailing separator stops a sibling such as ".../abcX" from passing as inside
		// ".../abc".
		string fullBase = Path.GetFullPath(dirPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string fullPath = Path.GetFullPath(path);
		return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
	}

	public static string getResourcePath(string path)
	{
		string result = "file://";
		if (Application.platform == UnityEngine.RuntimePlatform.WindowsEditor ||
			Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
		{
			result = "file:///";
		}


		result += path;
		return result;
	}
	/// <summary>
	/// 获取文件绝对路径 
	/// </summary>
	/// <param name="path"></param>
	/// <param name="file"></param>
	/// <returns></returns>
	public static string getResourcePath(string path, string file)
	{
		// A file name with a slash is taken as an already joined path and path is ignored.
		if (file.Contains("/"))
		{
			//已经被组合过
			return getResourcePath(file);
		}

		string result = "file://";
		if (Application.platform == UnityEngine.RuntimePlatform.WindowsEditor ||
		   Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
		{
			result = "file:///";
		}
		result = result + path + "/" + file;
		return result;
	}

	public static string TrimFileProtocol(string path)
	{
		if (Application.platform == RuntimePlatform.WindowsEditor ||
		   Application.platform == RuntimePlatform.WindowsPlayer)
		{
			// Removes the same prefix that getResourcePath adds on this platform.
			return path.Replace("file:///", string.Empty);
		}
		return path.Replace("file://", string.Empty);
	}




	public static IEnumerator LoadGame(string root, GamePackage pack, MonoBehaviour mb)
	{
		string path = root + "/package.json";
		Debug.Log("GameManager.LoadGame" + path);
		// The manifest is read on the calling thread; a JSON that is not an object reaches
		// pack.Load as null.
		Hashtable package = JSON.JsonDecode(File.ReadAllText(path)) as Hashtable;
		yield return mb.StartCoroutine(pack.Load(root, package, mb));
	}
	/// <summary>
	/// 下载和安装游戏
	/// </summary>
	/// <param name="m"></param>
	/// <returns></returns>
	public static IEnumerator DoGameDownloadAndInstall(MonoBehaviour m)
	{
		while (true)
		{
			// Polls every 0.1 seconds while the queue is empty.
			while (installQueue.Count == 0)
			{
				yield return new WaitForSeconds(0.1f);
			}
			GameInstallData d = installQueue[0];
			yield return m.StartCoroutine(DoInstallGame(d, m));
			// The head is removed even when DoInstallGame stopped early on a failed download or
			// extraction.
			installQueue.RemoveAt(0);
		}
	}

	public static void UpdateDonwloadState()
	{
		// Replays each queued entry's last event to its listener, for example after a view is
		// rebuilt.
		foreach (GameInstallData d in installQueue)
		{
			if (d.onInstall != null)
			{
				d.onInstall(d.lastEvent, d.lastEventParam);
			}
		}
	}

	public static bool IsGamePaid(string code)
	{
		// Looks the code up as a layoutID in gamelist; an unknown game counts as unpaid.
		DownloadableGame g = GetGameInfo(code);
		if (g != null)
		{
			return g.paid;
		}
		return false;
	}

	/// <summary>
	/// In a normal run StartDownload, Download, EndDownload, StartInstall, Download1 to Download3
	/// and EndInstall follow in that order; InstallFail and DownloadFail report the two failure
	/// paths.
	/// </summary>
	public enum InstallEvent
	{
		Unknown,
		WaitInQueue,
		StartDownload,
		Download,
		Download1,
		Download2,
		Download3,
		EndDownload,
		StartInstall,
		Install,
		EndInstall,
		InstallFail,
		DownloadFail,
	}

	enum InstallZipStatus
	{
		Installing,
		HashFail,
		ExtractFail,
		Success,
	}

	/// <summary>
	/// The parameter is the NWWW for download progress events and null for the others sent here.
	/// </summary>
	public delegate void OnInstallEvent(InstallEvent evt, object paream);

	#region 删除游戏

	// 添加要删除的游戏
	public static void UninstallGame(string code)
	{
		// Codes are appended with no check for duplicates or for whether the game is installed.
		uninstallList.Add(code);
	}

	// 检查是否有要删除的游戏
	public static bool WantUninstallGame()
	{
		return uninstallList.Count > 0;
	}

	public static IEnumerator DoUnintall(MonoBehaviour m, Action<string> onShow)
	{

		// Entries are handled front first and each is removed only after its uninstall finishes.
		while (uninstallList.Count > 0)
		{
			string code = uninstallList[0];
			yield return m.StartCoroutine(doUninstallOneGame(m, code, onShow));
			uninstallList.RemoveAt(0);
		}

	}
	
	/// <summary>
	/// 执行卸载游戏
	/// </summary>
	/// <param name="m"></param>
	/// <param name="code"></param>
	/// <returns></returns>
	public static IEnumerator doUninstallOneGame(MonoBehaviour m, string code, Action<string> onShow = null)
	{
		// 删除游戏
		InstalledGame ig = getInstallGame(code);
		// The key passed is looked up in installGames; an unknown key does nothing.
		if (ig != null)
		{
			bool successDelete = false;
			bool isDeleting = true;
			string error = null;
			try
			{
				if (Directory.Exists(ig.path))
				{
					Directory.Delete(ig.path, true);
					successDelete = true;
					// The record is removed only after the folder existed and was deleted; this
					// method does not call Save, so the change stays in memory until something
					// saves it.
					installGames.Remove(ig.md5);

				}
			}
			catch (Exception e)
			{
				error = e.ToString();
			}
			isDeleting = false;
			while (isDeleting)
			{
				yield return new WaitForSeconds(0.1f);
			}
			if (error != null)
			{
				Debug.Log(error);
			}
			// onShow gets the message only when a folder was actually deleted.
			if (successDelete)
			{
				string str = "正在删除课程：" + ig.name;
				if (onShow != null)
				{
					onShow(str);
				}
			}
		}
	}


	#endregion
}
