// Stand-in for the game's web API server: the precise mode's pose database of a course (the file
// OpenPoseDataBytes.bytes in its package), a real SQLite file made at start-up from a plain
// description in data/pose/ (read by the client's NewBoneDataManager through SimpleSQL).
using System.Text.Json;
using System.Text.Json.Nodes;
using SQLite;

namespace GameApiServer;

public static class PoseData
{
	/// <summary>The one settings row: probe box size and spread ("x,y"), window interval, thresholds.</summary>
	[Table("NewRoot")]
	public class Root
	{
		[PrimaryKey] public int ID { get; set; }
		public string CubeSizeString { get; set; }
		public string CubeDistanceString { get; set; }
		public int interval { get; set; }
		public int VTeacherMove { get; set; }
		public int VStudentStay { get; set; }
		public int VStudentMove { get; set; }
	}

	/// <summary>A frame of the teacher: T in ms, pIntsStr 25 joints "x,y,s" (layout 960x720, s the joint's motion) joined by '|'.</summary>
	[Table("NewBoneData")]
	public class Frame
	{
		[PrimaryKey, AutoIncrement] public int ID { get; set; }
		public int T { get; set; }
		public string pIntsStr { get; set; }
	}

	/// <summary>The database described by <paramref name="description"/>: the root row, then a frame every
	/// "every_ms" up to "until_ms", the joints at their places with s = "strength" inside the "moving" spans, else 0.</summary>
	public static byte[] Build(JsonObject description)
	{
		string file = Path.Combine(Path.GetTempPath(), "pose-" + Guid.NewGuid().ToString("N") + ".db");
		try
		{
			using (var db = new SQLiteConnection(file))
			{
				db.CreateTable<Root>();
				db.CreateTable<Frame>();
				db.Insert(description["root"].Deserialize<Root>());
				var joints = description["joints"].AsArray().Select(j => (string)j).ToArray();
				var moving = description["moving"].AsArray().Select(m => ((int)m[0], (int)m[1])).ToArray();
				int every = (int)description["every_ms"], until = (int)description["until_ms"], strength = (int)description["strength"];
				var frames = new List<Frame>();
				for (int t = 0; t <= until; t += every)
				{
					int s = moving.Any(m => t >= m.Item1 && t < m.Item2) ? strength : 0;
					frames.Add(new Frame { T = t, pIntsStr = string.Join("|", joints.Select(j => j + "," + s)) });
				}
				db.InsertAll(frames);
			}
			return File.ReadAllBytes(file);
		}
		finally
		{
			File.Delete(file);
		}
	}
}
