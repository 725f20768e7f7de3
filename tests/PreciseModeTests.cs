using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The precise mode: a course with pose data (OpenPoseDataBytes.bytes) graded by the body's probes.</summary>
public class PreciseModeTests : PlayerTest
{
	readonly CultureInfo culture = CultureInfo.CurrentCulture;

	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		CultureInfo.CurrentCulture = culture;
		GameConfig.enableHighShowBox = false;
		base.Dispose();
	}

	/// <summary>64x48 grey frames, one phase after another (frames, what flickers: "body" the middle band where the
	/// pose data's probes lie, "all" the whole picture, "still" nothing).</summary>
	void Frames(params (int count, string part)[] phases)
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		int n = 0;
		foreach (var (count, part) in phases)
			for (int i = 0; i < count; i++, n++)
			{
				var pgm = System.Text.Encoding.ASCII.GetBytes("P5 64 48 255\n").Concat(Enumerable.Range(0, 64 * 48).Select(p =>
					(byte)(n % 2 == 1 && (part == "all" || part == "body" && p % 64 >= 24 && p % 64 < 40) ? 250 : 10)));
				File.WriteAllBytes(Path.Combine(dir, n.ToString("D5") + ".pgm"), pgm.ToArray());
			}
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
	}

	[Fact]
	public void ACourseWithPoseDataIsGradedByTheBodysProbesAndShowsTheirBoxes()
	{
		// The body moves for 13.5 s, then the whole picture moves (beside the body too).
		Frames((810, "body"), (750, "all"));
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		ToLobby();
		DismissNotice();
		GameConfig.enableHighShowBox = true;
		UIGameListItem course = Open("训练", 2);
		Download(course);
		Assert.True(File.Exists(GameManager.GetGameRootPath(GameManager.installGames.Keys.Single()) + "/OpenPoseDataBytes.bytes"));
		UICamera.selectedObject = course.trainbtn.gameObject;
		Press(KeyCode.Return);
		Until(() => Gaming.instance != null && Gaming.instance.fsmTarget.ActiveStateName == "Gaming");
		Gaming gaming = Gaming.instance;
		VEShakeCompare compare = gaming.VEShakeCompareObj;
		GameUILayout layout = gaming.gameUI.mainGameUI.currentTrainLayout;
		Assert.Equal(GameConfig.MotionCheck.High, GameConfig.motionCheck);
		Assert.Equal(new[] { 90f, 90f, 1.5f, 1.2f }, new[] { NewBoneDataManager.Instance.CubeSize.x, NewBoneDataManager.Instance.CubeSize.y, NewBoneDataManager.Instance.CubeDistanceV2.x, NewBoneDataManager.Instance.CubeDistanceV2.y });

		Until(() => layout.tip.fsm.activeSelf, 800);
		Assert.Same(layout.tip.tex[(int)Tip.TipInfo.Excellent], layout.tip.texture.texture);
		Assert.Equal(compare.GetSim() + "%", layout.similar.text);
		ShakeAreaCube[] boxes = compare.CubeParent.GetComponentsInChildren<ShakeAreaCube>();
		Assert.Equal(7 * 5 + 3, boxes.Length);
		Assert.True(boxes.Take(35).All(b => b.gameObject.activeInHierarchy && int.Parse(b.NumText.text) > 0));

		Until(() => gaming.fsmTarget.ActiveStateName == "Result", 1200);
		// The record has the teacher moving throughout, so motion in the last part is the cheat the strips catch.
		Assert.Equal(new[] { MotionSegment.Result.Excellent, MotionSegment.Result.Normal, MotionSegment.Result.Improve }, gaming.detector.segments.Select(s => s.result));
		Assert.InRange(compare.GetSim(), 1, 60);
	}

	[Fact]
	public void AFrameScoresByTheProbesOnTheBodyTheStripsBesideItAndTheTeachersMotion()
	{
		Frames((10, "body"), (10, "still"), (10, "all"));
		Make<MotionDetector>().Init(0, null, 4f / 3f, null, null);
		// As the course's pose data has them: 90x90 boxes spread 1.5 x 1.2, a window of 1 + 2 x 3 frames, the thresholds.
		NewBoneDataManager bones = Make<NewBoneDataManager>();
		bones.CubeSize = new newBoneVector2(90, 90);
		bones.CubeDistanceV2 = new newBoneVector2(1.5f, 1.2f);
		bones.interval = 3;
		bones.VTeacherMove = 20;
		bones.VStudentStay = 30;
		bones.VStudentMove = 50;
		VEShakeCompare compare = Make<VEShakeCompare>();
		compare.ChangeCubeSize();
		int t = 0;
		// One teacher frame, the tracked joints (0 4 7 11 14) in the middle band, each moving by s; the frame's score.
		Func<int, float> score = s =>
		{
			var frame = new NewBoneData { T = t += 100 };
			for (int i = 0; i < 25; i++)
				frame.P.Add(new NewPosShake(i == 4 || i == 11 ? 450 : i == 7 || i == 14 ? 510 : 480, i == 0 ? 150 : i < 8 ? 360 : 600, s));
			compare.ShakeCompere(frame);
			return compare.currentScore;
		};

		// The body moves: right with a moving teacher, a cheat with a still one (the band across the body moved).
		EngineHost.RunFrames(5);
		Assert.Equal(new[] { 100f, -100f }, new[] { score(100), score(0) });
		// Nothing moves: wrong with a moving teacher, right with a still one.
		EngineHost.RunFrames(10);
		Assert.Equal(new[] { 0f, 100f }, new[] { score(100), score(0) });
		// The whole picture moves: the strips beside the body moved, a cheat even with a moving teacher.
		EngineHost.RunFrames(10);
		Assert.Equal(-100f, score(100));

		// A tip shown in the middle of a segment leaves the segment's running grade as it was.
		Tip tip = Make<Tip>();
		tip.detector = UnityEngine.Object.FindObjectOfType<MotionDetector>();
		tip.VeShakeCompare = compare;
		tip.fsm = new GameObject("Shown");
		tip.texture = Make<UnityEngine.UI.RawImage>();
		tip.tex = tip.FightingTexture2Ds = new Texture2D[6];
		compare.ClearCurrentGrade();
		score(100);
		tip.Show(Tip.TipInfo.NeedMotion);
		Assert.Equal(100, compare.GetCurrentGrade());
	}
}
