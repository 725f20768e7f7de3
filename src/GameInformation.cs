/*
 * Static game tables: score thresholds that map a result to a rank, and a catalogue of games
 * looked up by long name, short name or category. Every lookup is a linear scan returning the
 * first match. currGame holds the game in use.
 */
using System;
using System.Collections.Generic;

public class GameInformation {

	[Serializable]
	public class GameResult_RankLevel
	{
		public int score;
		public string levelName;
		public string plusName;
		public int rank;
	}

	/// <summary>
	/// Ordered from highest to lowest score; GetRank returns the first threshold reached, so the
	/// order must stay descending.
	/// </summary>
	public static GameResult_RankLevel[] rankTable = {
		new GameResult_RankLevel
		{
			score = 8000,
			levelName = "杰出",
			plusName = string.Empty,
			rank = 5
		},

		new GameResult_RankLevel
		{
			score = 6000,
			levelName = "优秀",
			plusName = "-",
			rank = 4
		},

		new GameResult_RankLevel
		{
			score = 4000,
			levelName = "良好",
			plusName = "+",
			rank = 3
		},

		new GameResult_RankLevel
		{
			score = 2000,
			levelName = "中等",
			plusName = string.Empty,
			rank = 2
		},

		new GameResult_RankLevel
		{
			score = 0,
			levelName = "及格",
			plusName = "-",
			rank = 1
		}

	};

	/// <summary>
	/// Example: 6500 fails 8000 and passes 6000, returning rank 4.
	/// </summary>
	public static GameResult_RankLevel GetRank(int score)
	{
		foreach(GameResult_RankLevel r in rankTable)
		{
			if(score >= r.score)
			{
				return r;
			}
		}
		// Reached only for negative scores, which get the lowest rank.
		return rankTable[rankTable.Length - 1];
	}

	[Serializable]
	public class GameInfo
	{
		public string shortName;
		public string gameName;
		public string gameNameCHS;
		public int gameTime;
		public int gameCategory;
		public string gameCategoryName = string.Empty;
		public bool isCollection;
		public bool isMintue; //是否是分钟
		public float perfectCalorie;
		public bool enableLevelSetting; //是否可以设置难度
		public bool enableExerciseMode;
	}

	public static string GetShortName(string gameName)
	{
		foreach(GameInfo info in gGameNameTbl){
			if(info.gameName == gameName)
			{
				return info.shortName;
			}
		}

		return string.Empty;
	}

	public static string GetGameName(string shortName)
	{
		foreach(GameInfo info in gGameNameTbl)
		{
			if(info.shortName == shortName)
			{
				return info.gameName;
			}
		}
		return string.Empty;
	}
	public static GameInfo GetGameInfo(string shortName)
	{
		foreach(GameInfo info in gGameNameTbl)
		{
			if(info.shortName == shortName)
			{
				return info;
			}
		}
		// Returns null when not found, unlike the name lookups, which return an empty string.
		return null;
	}

	/// <summary>
	/// Collection entries are left out; no match gives an empty array, not null.
	/// </summary>
	public static GameInfo[] GetGameList(int category)
	{
		List<GameInfo> list = new List<GameInfo>();
		foreach (GameInfo info in gGameNameTbl) 
		{
			if(info.gameCategory == category && !info.isCollection)
			{
				list.Add(info);
			}
		}
		return list.ToArray();
	}

	public static string[] levelDesc = {"简单", "普通", "困难"};
	/// <summary>
	/// Holds one game; lookups for any other name miss.
	/// </summary>
	public static GameInfo[] gGameNameTbl = new GameInfo[]
	{
        // 娱乐健身
        new GameInfo() {
            shortName = "A2",
            gameName = "taiji",
            gameTime = 13,
            gameNameCHS = "八段锦",
            gameCategory = 4,
            gameCategoryName = "娱乐健身",
            perfectCalorie = 200.0f
        },
    };
	public static GameInfo currGame = null;
}
