/*
 * Holds the table that maps a numeric score to a letter grade, and the serializable description of
 * a fitness game. GetRank walks rankTable from the top down and returns the first row whose
 * threshold the score reaches.
 */
using UnityEngine;

public class FitnessGameInformation
{
	
	
	[System.Serializable]
	public class GameResult_RankLevel {
		public int score;
		public string levelName;
		public string plusName;
		public int rank;
	}
	
	/// <summary>
	/// Rows must stay in descending score order, because GetRank returns the first row whose
	/// threshold is met. The last row's threshold of 0 catches every non-negative score.
	/// </summary>
	public static GameResult_RankLevel[] rankTable = {
		new GameResult_RankLevel(){score=10000, levelName="S", plusName=string.Empty, rank=10},
		new GameResult_RankLevel(){score=9500, levelName="A", plusName="+", rank=9},
		new GameResult_RankLevel(){score=9000, levelName="A", plusName=string.Empty, rank=8},
		new GameResult_RankLevel(){score=8500, levelName="A", plusName="-", rank=7},
		new GameResult_RankLevel(){score=8000, levelName="B", plusName="+", rank=6},
		new GameResult_RankLevel(){score=7500, levelName="B", plusName=string.Empty, rank=5},
		new GameResult_RankLevel(){score=7000, levelName="B", plusName="-", rank=4},
		new GameResult_RankLevel(){score=6500, levelName="C", plusName="+", rank=3},
		new GameResult_RankLevel(){score=6000, levelName="C", plusName=string.Empty, rank=2},
		new GameResult_RankLevel(){score=0, levelName="C", plusName="-", rank=1}
	};
	
	
	/// <summary>
	/// Example: 8700 fails 10000, 9500 and 9000, then meets 8500, so it returns "A" "-" with rank
	/// 7.
	/// </summary>
	public static GameResult_RankLevel GetRank(int score) {
		foreach(GameResult_RankLevel r in rankTable) {
			if(score>=r.score) {
				return r;
			}
		}
		// This is reached only when the score is below every threshold, such as a negative score,
		// and it returns the lowest row.
		return rankTable[rankTable.Length-1];
	}
	
	[System.Serializable]
	public class FitnessGameInfo {
		public string shortName;
		public string gameName;
		public string gameNameCHS;
		public int gameTime;
		public int gameCategory;
		public string gameCategoryName = string.Empty;
		public bool isCollection;
		public GameLevel leveldes = GameLevel.Normal;
		public bool isMintue;
		public bool enableLevelSetting;
		public bool enableExerciseMode;
		public float perfectCalorie;
	}
}
