using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// The user's family challenge (reply of /learners/challenges/{time}: result). StatusVaule is 2
/// when it is about to start, 3 while it runs and 4 once it has ended; 1 or 0 when there is none.
/// Times count the challenge's cycles, whose unit (day, week...) is CycleDesc.
/// </summary>
public class ChallengeDate
{
	public int StatusVaule;
	public DateTime StartTime;
	public DateTime EndTime;
	public string CycleDesc = string.Empty;
	public int MaxTime;
	public int CurrentTime;
	public int RequireTimes;
	public int FinishedTimes;
	public int MissTime;

	/// <summary>
	/// Reads result{status, cycle_desc, start_time, end_time, max_time, current_time, require_times,
	/// finished_times, miss_times}; a null result means no challenge.
	/// </summary>
	public void SetData(Hashtable result)
	{
		MyUtility.HashTableWrapper r = new MyUtility.HashTableWrapper(result);
		StatusVaule = r.GetValue<float>("status", 0);
		CycleDesc = r.GetValue<string>("cycle_desc", string.Empty);
		StartTime = ParseTime(r.GetValue<string>("start_time", null));
		EndTime = ParseTime(r.GetValue<string>("end_time", null));
		MaxTime = r.GetValue<float>("max_time", 0);
		CurrentTime = r.GetValue<float>("current_time", 0);
		RequireTimes = r.GetValue<float>("require_times", 0);
		FinishedTimes = r.GetValue<float>("finished_times", 0);
		MissTime = r.GetValue<float>("miss_times", 0);
	}

	static DateTime ParseTime(string s)
	{
		DateTime t;
		return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out t) ? t : DateTime.MinValue;
	}
}
