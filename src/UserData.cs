/*
 * Holds one user's lobby profile. Convert builds a fresh instance from a decoded reply, reading
 * each field from its detail table with an empty or zero fallback. It passes a nested statistics
 * table to Statistics.SetData, which fills the totals the same way. The textures and the challenge
 * are not set here and keep their defaults.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The signed-in user's profile, statistics and challenge, as the lobby shows them.
/// </summary>
public class UserData
{
	public string nickname = string.Empty;
	public string company = string.Empty;
	public string headImageURL = string.Empty;
	public string bannerurl = string.Empty;
	/// <summary>
	/// Convert leaves both textures null; only their URLs come from the reply.
	/// </summary>
	public Texture2D headImage;
	public Texture2D bannerImage;
	public int vip;
	public float availableBalance;
	public Statistics statistics = new Statistics();
	/// <summary>
	/// Convert never sets this, so it stays the instance created here.
	/// </summary>
	public ChallengeDate ChallengeDate = new ChallengeDate();

	/// <summary>
	/// Reads the reply of /learners/info: detail{nickname, company, head_image, banner, vip,
	/// available_balance, statistics?}.
	/// </summary>
	public static UserData Convert(Hashtable info)
	{
		Hashtable detail = info["detail"] as Hashtable;
		MyUtility.HashTableWrapper d = new MyUtility.HashTableWrapper(detail);
		UserData u = new UserData();
		u.nickname = d.GetValue<string>("nickname", string.Empty);
		u.company = d.GetValue<string>("company", string.Empty);
		u.headImageURL = d.GetValue<string>("head_image", string.Empty);
		u.bannerurl = d.GetValue<string>("banner", string.Empty);
		u.vip = d.GetValue<float>("vip", 0);
		u.availableBalance = d.GetValue<float>("available_balance", 0f);
		// When GetValue gives null for statistics, u.statistics stays the zeroed object from its
		// initializer, never null, so readers need no null check.
		Hashtable statistics = d.GetValue<Hashtable>("statistics", null);
		if (statistics != null)
			u.statistics.SetData(statistics);
		return u;
	}

	/// <summary>Totals of the user's exercise (reply of /learners/statistics: detail.statistics).</summary>
	public class Statistics
	{
		public int days;
		public int minutes;
		public float around_earth;
		public int valid_minutes;
		public int calories;
		public float burn_fat;
		public int weeklyValidMinutes;

		public void SetData(Hashtable data)
		{
			MyUtility.HashTableWrapper d = new MyUtility.HashTableWrapper(data);
			days = d.GetValue<float>("days", 0);
			minutes = d.GetValue<float>("minutes", 0);
			around_earth = d.GetValue<float>("around_earth", 0f);
			valid_minutes = d.GetValue<float>("valid_minutes", 0);
			calories = d.GetValue<float>("calories", 0);
			burn_fat = d.GetValue<float>("burn_fat", 0f);
			weeklyValidMinutes = d.GetValue<float>("weekly_valid_minutes", 0);
		}
	}
}
