using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Settings and session of the client: the server hosts, the client version, the debug switches,
/// the values every request carries and the signed-in user.
/// </summary>
public class BrarezaSetting
{
	public static readonly BrarezaSetting instance = new BrarezaSetting();

	/// <summary>Version of this client; course packages newer than it need a client update.</summary>
	public string VERSION = "3.2.0";
	/// <summary>The user of the session, kept here once the lobby has loaded the user's info.</summary>
	public User _currUser;

	#region hosts
	/// <summary>
	/// All hosts come from one setting, the GAME_API_HOST environment variable (for example
	/// "http://127.0.0.1:8765"); callers append the full API paths ("/learners/...", "/notices/...").
	/// </summary>
	static string Host
	{
		get
		{
			string host = Environment.GetEnvironmentVariable("GAME_API_HOST");
			if (string.IsNullOrEmpty(host))
				host = "http://127.0.0.1:8765";
			return host.TrimEnd('/');
		}
	}
	public static string currApiHost { get { return Host; } }
	public static string currStaticApi { get { return Host; } }
	public static string CurrStaticHost { get { return currStaticApi; } }
	/// <summary>The web site (shop, challenge and redirect pages).</summary>
	public static string currHost { get { return Host; } }
	public static bool _isDevelop;
	#endregion

	#region version and switches
	/// <summary>VERSION as a number, in the form of the packages' Version.txt ("3.2.0" is 320).</summary>
	public static float CurrentVesion { get { return TxtHelper.stringToVersion(instance.VERSION); } }
	/// <summary>PlayerPrefs key set once the default configuration of this version is applied.</summary>
	public static string _currentVersion { get { return "currentVersion" + instance.VERSION; } }
	/// <summary>Given by the server's version check; chooses the challenge or the normal info UI.</summary>
	public static bool IsPublished;
	public static bool _skipUpdate;
	public static bool _isLoadScene;
	public static bool _debugPaid;
	public static bool _debugPaidValue;
	public static bool _debugMotion;
	#endregion

	#region request values
	/// <summary>Server time minus local time; added to DateTime.Now for dates sent to the server.</summary>
	public static TimeSpan timeOffset = TimeSpan.Zero;

	/// <summary>Seconds since 1970-01-01 UTC at the server's time.</summary>
	public static long TimeStamp
	{
		get { return (long)(DateTime.UtcNow.Add(timeOffset) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
	}

	/// <summary>The auth_string of every request: this device's identifier, escaped for a URL.</summary>
	public static string sParam { get { return Uri.EscapeDataString(SystemInfo.deviceUniqueIdentifier); } }

	/// <summary>A new unique key, one per result record.</summary>
	public static string GetUUID()
	{
		return Guid.NewGuid().ToString("N");
	}
	#endregion

	/// <summary>Root of the GameInstall folder; the same folder as Application.persistentDataPath.</summary>
	public static string gameDataPath { get { return Application.persistentDataPath; } }

	public static float Aspect { get { return (float)Screen.width / Screen.height; } }

	public static User currUser = User.Load();

	/// <summary>
	/// The user of this device. Its account token is kept in PlayerPrefs under "token" followed by
	/// the "userNumber" slot, next to the "nickName" of that slot; a slot without a token gets a new
	/// one, which makes a new account.
	/// </summary>
	public class User
	{
		public string token;
		public string _token { get { return token; } set { token = value; } }
		public string username;
		/// <summary>True until the lobby has loaded everything once for this session.</summary>
		public bool newuser = true;
		/// <summary>Codes of the courses the user owns.</summary>
		public List<string> userGames = new List<string>();
		/// <summary>The user's result records (Hashtables with game.code, created_at and score).</summary>
		public ArrayList gameRecords = new ArrayList();
		public UserData data = new UserData();

		internal static User Load()
		{
			int userNumber = PlayerPrefs.GetInt("userNumber", 0);
			string key = "token" + userNumber;
			if (!PlayerPrefs.HasKey(key))
				PlayerPrefs.SetString(key, Guid.NewGuid().ToString("N"));
			User user = new User();
			user.token = PlayerPrefs.GetString(key, string.Empty);
			user.username = PlayerPrefs.GetString("nickName" + userNumber, string.Empty);
			return user;
		}
	}
}
