using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The training game's similarity rule: the camera's motion per area (from frames the camera
/// stand-in plays) against the teacher's recorded motion, graded per segment.
/// </summary>
public class MotionDetectorTests : SceneTest
{
	/// <summary>
	/// Frames of 16x12 grey pixels in which the camera's right half flickers: the left half of the
	/// mirrored picture that the player sees.
	/// </summary>
	string LeftHandWaving(int count)
	{
		string dir = Path.Combine(dataRoot, "frames");
		Directory.CreateDirectory(dir);
		for (int f = 0; f < count; f++)
		{
			var pgm = new List<byte>(System.Text.Encoding.ASCII.GetBytes("P5 16 12 255\n"));
			for (int y = 0; y < 12; y++)
				for (int x = 0; x < 16; x++)
					pgm.Add((byte)(x >= 8 && f % 2 == 1 ? 250 : 10));
			File.WriteAllBytes(Path.Combine(dir, f.ToString("D4") + ".pgm"), pgm.ToArray());
		}
		return dir;
	}

	[Fact]
	public void SegmentsAreGradedBySimilarityToTheRecordedMotion()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, LeftHandWaving(400));
		try
		{
			// Two areas side by side, 10 samples a second: the teacher moves the left one for the
			// first second, then the right one.
			var record = new List<byte> { 2, 1, 10 };
			for (int s = 0; s < 20; s++) { record.Add((byte)(s < 10 ? 50 : 0)); record.Add((byte)(s < 10 ? 0 : 50)); }
			MotionSegment[] segments = MotionSegment.LoadFromJSON("[{\"startTime\":0,\"endTime\":1},{\"startTime\":1,\"endTime\":2}]");
			var detector = Make<MotionDetector>();
			detector.Init(0, null, 4f / 3f, null, null);
			Assert.True(detector.openCameraSuccess);
			detector.StartDetect(record.ToArray(), segments);
			var graded = new List<MotionSegment.Result>();
			detector.onFrameChange += d => graded.Add(d.currRecFrame.result);

			EngineHost.RunFrames(5);
			float start = Time.time;
			while (Time.time - start < 2.1f)
			{
				EngineHost.Frame();
				detector.UpdateMotion(Time.time - start, Time.deltaTime);
			}

			Assert.Equal(new[] { MotionSegment.Result.Excellent, MotionSegment.Result.Improve }, graded);
			Assert.InRange(detector.totalSimilar, 50f, 80f);
		}
		finally
		{
			Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		}
	}
}
