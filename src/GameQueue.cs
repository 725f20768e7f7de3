/*
 * Keeps an ordered, process-wide list of games to play, each stored as a GameSetting. All members
 * are static and share one list. Games are appended at the back and read or removed from the
 * front. Each read first checks IsEmpty. On an empty queue, the ref overloads leave their
 * arguments unchanged and GetGame returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameQueue 
{
	private static List<GameSetting> queue = new List<GameSetting>();
	
	[System.Serializable]
	public class GameSetting
	{
		public string name = string.Empty;
		public string gameNameCHS = string.Empty;
		public string shortName = string.Empty;
		public int time;
		public GameLevel gameLevel = GameLevel.Normal;
		public string eventID = string.Empty;
		public string eventGameID = string.Empty;
		public string execriseMode = string.Empty;
		
		public override string ToString()
		{
			return string.Format ("[GameSetting name:{0}  time:{1:d} ]", name, time);
		}
		
	}

	public static GameSetting AddGame(GameSetting gs)
	{
		queue.Add(gs);
		
		return gs;
	}
	
	/// <summary>
	/// This overload stores an empty exercise mode.
	/// </summary>
	public static GameSetting AddGame(string name, int time, GameLevel level, string shortName, string fullName, string evtID, string evtGameID)
	{
		return AddGame(name, time, level, shortName, fullName, evtID, evtGameID, string.Empty);
	}
	
	public static GameSetting AddGame(string name, int time, GameLevel level, string shortName, string fullName, string evtID, string evtGameID, string em)
	{
		GameSetting gs = new GameSetting();
		gs.name = name;
		gs.time = time;
		gs.shortName = shortName;
		gs.gameLevel = level;
		gs.gameNameCHS = fullName;
		gs.eventID = evtID;
		gs.eventGameID = evtGameID;
		gs.execriseMode = em;
		return AddGame(gs);
	}
	
	public static void RemoveGame(GameSetting gs)
	{
		queue.Remove(gs);
	}
	
	/// <summary>
	/// An empty queue is left as it is.
	/// </summary>
	public static void PopGame()
	{
		if (IsEmpty ()) 
		{
			return;
		}
		
		queue.RemoveAt(0);
	}
	
	/// <summary>
	/// This reads and removes the head in a single call. The level is cast to byte before it is
	/// widened to int.
	/// </summary>
	public static void PickupGame(ref string name, ref int time, ref int level, ref string evtID, ref string evtGameID)
	{
		if (IsEmpty ()) 
		{
			return;
		}
		GameSetting g = queue[0];
		queue.RemoveAt(0);
		name = g.name;
		time = g.time;
		level = (byte)g.gameLevel;
		evtID = g.eventID;
		evtGameID = g.eventGameID;
	}
	
	/// <summary>
	/// This peeks at the head without removing it. If the queue is empty, exercise keeps its
	/// previous value.
	/// </summary>
	public static void GetGameExercise(ref string exercise)
	{
		if (IsEmpty ()) 
		{
			return;
		}
		GameSetting g = queue[0];
		exercise = g.execriseMode;
	}
	
	public static GameSetting GetGame()
	{
		if (IsEmpty ()) 
		{
			return null;
		}
		
		return queue[0];
	}
	
	/// <summary>
	/// This has the same outputs as PickupGame, but the game stays queued.
	/// </summary>
	public static void GetGame(ref string name, ref int time, ref int level, ref string evtID, ref string evtGameID)
	{
		if (IsEmpty ()) 
		{
			return;
		}
		GameSetting g = queue[0];
		name = g.name;
		time = g.time;
		level = (byte)g.gameLevel;
		evtID = g.eventID;
		evtGameID = g.eventGameID;
	}
	
	public static bool IsEmpty()
	{
		return (queue.Count == 0);
	}
	
	public static void Clear()
	{
		queue.Clear();
	}
	
	/// <summary>
	/// This sums the time of every queued game, and returns 0 for an empty queue.
	/// </summary>
	public static int GetTotalTimeInQueue() {
		int t = 0;
		foreach(GameSetting gs in queue) {
			t+=gs.time;
		}
		return t;
	}
	
	
	/// <summary>
	/// Each game produces one log line holding its name, Chinese name, time and level.
	/// </summary>
	public static void Dump()
	{
		string str = string.Empty;
		foreach (GameSetting gs in queue) 
		{
			string s = str;
			str = s + gs.name + "   " + gs.gameNameCHS + "   " + gs.time + "    " + gs.gameLevel + "\n";
		}
		Debug.Log(str);
	}
}
