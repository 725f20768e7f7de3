using System.Collections.Generic;
using System.Linq;
using GameApiServer;
using UnityEngine;
using Xunit;

/// <summary>The mini-game ricochet (ValnoLia, C2): balls rise from the side goals, knocked sideways they take wall pieces.</summary>
public class MiniGamesRicochetTests : PlayerTest
{
	static int Score { get { return FitnessGameLogical.instance.gameScore; } }
	static int Off(GameObject[] pieces) { return pieces.Count(p => !p.activeSelf); }

	[Fact]
	public void KnockedBallsTakeWallPiecesForPointsToThePostedResult()
	{
		GameObject main = PlayFitnessGame(4);
		Assert.Equal("ricochet", main.transform.parent.name);
		var wall = main.GetComponent<ValnoLia.mycontrol>().wall.GetComponent<ValnoLia.wall_control>();
		// The left goal's ball, knocked as the picture flickers, flies into big_l: one piece, 200 points.
		Until(() => Score > 0);
		Assert.Equal(200, Score);
		Assert.Equal(1, Off(wall.wall_0));
		Until(() => FitnessGameLogical.instance.fsm.ActiveStateName == "Result", 6000);
		int score = Score;
		Assert.True(score >= 1000, "score " + score);
		Press(KeyCode.Return);
		PostedItem posted = null;
		Until(() => (posted = server.Posted.FirstOrDefault(p => p.Path.EndsWith("/learners/records"))) != null);
		Assert.Equal(score, (int)(double)posted.Json["record"]["score"]);
		Assert.Equal(0, Logged("Exception"));
	}

	[Fact]
	public void LevelsEndWhenTheirWallsAreClearedPiecesGoByTheTableAndAMissUndoesTheHit()
	{
		GameObject main = PlayFitnessGame(4);
		var control = main.GetComponent<ValnoLia.mycontrol>();
		var wall = control.wall.GetComponent<ValnoLia.wall_control>();
		// Level 1's big_l cleared (five hits of one piece): level 2 on the right, from 1000.
		Until(() => control.level == 2);
		Assert.Equal(1000, Score);
		Assert.Equal(1, control.wall_count);
		Assert.False(wall.walls[0].activeSelf);
		Assert.True(wall.walls[1].activeSelf);

		// A knocked ball that meets no wall in 2 s (big_r's colliders off) undoes the last hit.
		Until(() => Score == 1200);
		Assert.Equal(1, Off(wall.wall_1));
		foreach (GameObject p in wall.wall_1) p.GetComponent<BoxCollider>().enabled = false;
		Until(() => Score == 1000, 300);
		Assert.Equal(0, Off(wall.wall_1));
		foreach (GameObject p in wall.wall_1) p.GetComponent<BoxCollider>().enabled = true;

		// Level 3 (both big walls, 166 a hit): each area loses 1, then 2, then 2 pieces.
		Until(() => control.level == 3);
		Assert.Equal(2000, Score);
		var seen = new HashSet<int>();
		Until(() => { seen.Add(Off(wall.wall_0)); seen.Add(Off(wall.wall_1)); return control.level == 4; });
		Assert.Equal(new[] { 0, 1, 3, 5 }, seen.OrderBy(n => n));
		Assert.Equal(3000, Score);
		Assert.Equal(0, Logged("Exception"));
	}
}
