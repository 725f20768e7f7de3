using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The calibration before a fitness game: a wave fills the left circle, then the right one.</summary>
public class CalibrationTests : PlayerTest
{
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		base.Dispose();
	}

	/// <summary>From the start, the fitness course R1 (a game with no builder) installed and started, until its game would ask for the calibration.</summary>
	void StartFitnessGame()
	{
		ToLobby();
		DismissNotice();
		Download(Open("游戏", 12));
		Press(KeyCode.Return);
		Until(() => UnityEngine.Object.FindObjectOfType<Loading>() == null && FitnessGameLogical.instance != null);
		// What the game's call_adjust does.
		Refactoring.uiControl.instance.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
	}

	[Fact]
	public void WavingFillsTheLeftCircleThenTheRightAndStillFramesDrainIt()
	{
		// Half a second of waving, two still seconds, then waving on.
		Frames((30, true), (120, false), (400, true));
		StartFitnessGame();
		FitnessGameLogical logic = FitnessGameLogical.instance;
		AdjustLeft left = logic.GetComponent<AdjustLeft>();
		Assert.Equal("AdjustLeft", logic.fsm.ActiveStateName);
		Assert.Same(TortaLinManager.instance.webCamera.cameraMaterial, GameObject.Find("WebCamera").GetComponent<Renderer>().material);
		var fills = new List<float>();
		Until(() => { fills.Add(left.circleAmount); return fills.Count == 140; });
		// Half a second fills a quarter, and it fills on for failTime (0.2 s) before it drains.
		Assert.InRange(fills.Max(), 0.34f, 0.37f);
		Assert.Equal(0f, fills.Last());
		Assert.Equal("AdjustLeft", logic.fsm.ActiveStateName);

		Until(() => logic.fsm.ActiveStateName == "AdjustRight");
		Assert.Equal(new Rect(410, 125, 74, 74), TortaLinManager.instance.webCamera.shakeAreas[0].position);
		float started = Time.time;
		// AdjustEnd hides the calibration and the flow goes on to the game.
		Until(() => logic.fsm.ActiveStateName != "AdjustRight");
		Assert.InRange(Time.time - started, 2.7f, 2.9f);
		Assert.False(left.circle.activeSelf);
		Assert.Equal(2, left.circle.GetComponentsInChildren<Transform>(true).Count(t => t.name.StartsWith("CircleParticle")));
	}

	[Fact]
	public void WithNoCameraTheCalibrationOffersOneAndEscapeReturnsToTheLobby()
	{
		StartFitnessGame();
		AdjustLeft left = FitnessGameLogical.instance.GetComponent<AdjustLeft>();
		Until(() => left.purchaseUI.Qrcode.texture != null);
		Assert.StartsWith("检测此设备没有安装摄像头", left.purchaseUI.titleTips.text);
		Assert.False(left.circle.activeSelf);
		Press(KeyCode.Escape);
		Until(() => UnityEngine.Object.FindObjectOfType<Lobby>() != null && Loaded);
	}
}

/// <summary>The motion camera as the program opens it: each shake area measured from the frames.</summary>
public class MotionCameraTests : SceneTest
{
	[Fact]
	public void EachAreaIsMeasuredNativeOrThroughTheWebcamTextureUntilTheCameraCloses()
	{
		// The camera's top left quarter flickers.
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		for (int f = 0; f < 40; f++)
			File.WriteAllText(Path.Combine(dir, f.ToString("D4") + ".pgm"), "P2 16 12 255\n" + string.Concat(Enumerable.Range(0, 192).Select(i => i % 16 < 8 && i / 16 < 6 && f % 2 == 1 ? "250 " : "10 ")));
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
		try
		{
			// Native, the picture is mirrored (isMirror off asks the camera for it); the webcam
			// texture's picture is read as the frames are.
			foreach (bool native in new[] { true, false })
			{
				EngineHost.Reset();
				GameConfig.camerasize = native ? 1 : 0;
				TortaLinCamera camera = TortaLinManager.instance.webCamera;
				camera.useNativeImplement = native;
				var areas = new[] { new Rect(0, 0, 320, 240), new Rect(320, 0, 320, 240), new Rect(0, 240, 640, 240) }
					.Select(r => new TortaLinCamera.ShakeArea { position = r, useCenter = true }).ToArray();
				camera.shakeAreas.AddRange(areas);
				camera.currentState = TortaLinCamera.State.NC_OPEN;
				EngineHost.RunFrames(10);
				TortaLinCamera.ShakeArea moving = areas[native ? 1 : 0], still = areas[native ? 0 : 1];
				Assert.True(moving.shake > 0 && moving.avgShake > 0, "moving " + moving.shake);
				Assert.True(moving.position.Contains(moving.center), "centre " + moving.center);
				Assert.Equal(0, still.shake + areas[2].shake);
				Assert.Equal(native ? 960 : 640, camera.cameraTexture.width);

				camera.currentState = TortaLinCamera.State.NC_CLOSE;
				EngineHost.RunFrames(3);
				Assert.Equal(TortaLinCamera.State.NC_CLOSE, camera.currentState);
			}
		}
		finally
		{
			GameConfig.camerasize = 0;
			Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null);
		}
	}
}
