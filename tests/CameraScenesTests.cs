using System;
using System.IO;
using System.Linq;
using GamePlayer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The camera test scenes, the silhouette camera, the camera picture on a mesh and the Kinect, each
/// opened by name as the editor opens it, on frames where the player's hand (the frame's right part,
/// the mirrored picture's left) waves for the first 60 frames, then holds still.
/// </summary>
public class CameraScenesTests : SceneTest
{
	public CameraScenesTests()
	{
		string dir = Directory.CreateDirectory(Path.Combine(dataRoot, "frames")).FullName;
		for (int f = 0; f < 300; f++)
		{
			byte[] px = new byte[160 * 120];
			for (int i = 0; i < px.Length; i++)
				px[i] = (byte)(f < 60 && f % 2 == 1 && i % 160 >= 96 && i / 160 >= 20 && i / 160 < 100 ? 250 : 10);
			File.WriteAllBytes(Path.Combine(dir, f.ToString("D4") + ".pgm"), System.Text.Encoding.ASCII.GetBytes("P5 160 120 255\n").Concat(px).ToArray());
		}
		Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, dir);
		CameraTestScenes.Register();
	}

	public override void Dispose() { Environment.SetEnvironmentVariable(EngineHost.CameraFramesSetting, null); base.Dispose(); }

	static void Open(string scene, int frames = 20) { SceneManager.LoadScene(scene); EngineHost.RunFrames(frames); }
	static void Press(params KeyCode[] keys) { foreach (KeyCode k in keys) { Input.Press(k); EngineHost.RunFrames(2); } }

	static string Text(string name) { return GameObject.Find(name).GetComponent<GUIText>().text; }
	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	static string[] Texts(string prefix) { return Enumerable.Range(0, 5).Select(i => Text(prefix + i)).ToArray(); }

	[Fact]
	public void EachCameraTestSceneShowsWhatItMeasuresOnTheFrames()
	{
		// test: open, the coloured areas (the left one waved in), the C# implementation, the question, close.
		Open("test");
		test t = Find<test>();
		Assert.Equal("Cameras:1\nCamera frames, False\n", t.deviceInfo.text);
		Press(KeyCode.Return, KeyCode.Return);
		Assert.Equal(TortaLinManager.instance.webCamera.cameraTexture, t.webcam.mainTexture);
		Assert.Equal("当前为原生实现", t.toggleNativeLabel.text);
		EngineHost.RunFrames(4);
		Assert.Equal(new[] { "1406", "0" }, t.shakeLabel.Select(l => l.text));
		Assert.Equal(new[] { Color.red, Color.white }, t.shakeBorder.Select(b => b.color));
		Press(KeyCode.RightArrow, KeyCode.Return);
		Assert.Equal("当前为C#实现", t.toggleNativeLabel.text);
		EngineHost.RunFrames(10);
		Assert.True(TortaLinManager.instance.webCamera.shakeAreas.Sum(a => a.shake) > 0);
		Assert.False(t.isOkDlg.activeSelf);
		EngineHost.RunFor(10f);
		Assert.True(t.isOkDlg.activeSelf);
		Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
		Assert.Contains("Log: OpenURL: " + BrarezaSetting.currHost, log);
		Press(KeyCode.RightArrow, KeyCode.Return);
		Assert.Equal(TortaLinCamera.State.NC_CLOSE, TortaLinManager.instance.webCamera.currentState);
		Assert.Equal(t.tex, t.webcam.mainTexture);

		// test00: the frames on its UITexture (the mirrored picture: the bright hand on the left).
		Open("test00", 2);
		var picture = (Texture2D)Find<test00>().tex.mainTexture;
		Assert.Equal(new byte[] { 250, 10 }, new[] { picture.GetPixels32()[240 * 640 + 10].r, picture.GetPixels32()[240 * 640 + 600].r });

		// Test1: the open's result, the size, the device, the motion of the top-left 200x200.
		Open("Test1");
		Assert.Contains("Log: rtn=0, errStr=", log);
		Assert.Contains("Log: shake=24000, center=(100,140), direction=(0,0)", log);

		// testNativeCamera and Test6: five areas, the corners on the waving side move.
		Open("testNativeCamera");
		Assert.Equal(new[] { "0", "2000", "0", "0", "2000" }, Texts("R"));
		Open("Test6");
		Assert.Equal(new[] { "0", "500", "0", "0", "500" }, Texts("R"));
		Assert.StartsWith("cur:", Text("Text"));

		// TestActiveCamera and TestAR: the webcam texture at the frames' size, handed to the plugin.
		Open("TestActiveCamera", 30);
		Assert.Equal(new[] { "7680", "0", "15360", "15360", "0" }, Texts("r"));
		Open("TestAR");
		Assert.Contains("Log: Camera Size = 160 x 120", log);


		// TestOPenCam: V plays a clip of the fail folder it loaded.
		string voices = Directory.CreateDirectory(Application.persistentDataPath + "/GameInstall/0e24911cc3ecf9ff4d1f9ac5f1f9ba87/VoiceComment/fail").FullName;
		// A clip the stand-in can read (a WAV header: mono, 8 kHz, 16 bits, 4000 bytes of data).
		byte[] wav = System.Text.Encoding.ASCII.GetBytes("RIFF....WAVEfmt ").Concat(new byte[] { 16, 0, 0, 0, 1, 0, 1, 0, 0x40, 0x1F, 0, 0, 0x80, 0x3E, 0, 0, 2, 0, 16, 0 })
			.Concat(System.Text.Encoding.ASCII.GetBytes("data")).Concat(BitConverter.GetBytes(4000)).Concat(new byte[4000]).ToArray();
		File.WriteAllBytes(voices + "/加油.ogg", wav);
		Open("TestOPenCam");
		Assert.True(EngineHost.RunUntil(() => log.Contains("Log: ClipCount 1")));
		Press(KeyCode.V);
		Assert.Equal("加油", Find<GameAudiomanager>().AudioSource.clip.name);

		// TestAndroidFullScreen: full screen on Android.
		EngineHost.platform = RuntimePlatform.Android;
		Screen.fullScreen = false;
		Open("TestAndroidFullScreen");
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void TheKinectIsNeverThereAndTheSceneGoesOn()
	{
		Open("Test2"); Open("Test3");
		Assert.Equal(2, log.Count(l => l == "Log: Kinect count = 0"));
		var kinect = new TortaLinKinect();
		kinect.currentState = TortaLinKinect.KinectState.KS_OPEN_AS_CAMERA;
		Assert.Equal(TortaLinKinect.KinectState.KS_CLOSE, kinect.currentState);
		Assert.Contains("Error: no Kinect device", log);
		kinect.Update();
		EngineHost.RunFrames(10);
		Assert.NotNull(Find<Test3>());
	}

	[Fact]
	public void TheSilhouetteIsBuiltFromTheFramesOnceItsButtonStartsIt()
	{
		Open("Silhouette");
		MyTortaLinManager manager = Find<MyTortaLinManager>();
		Assert.Null(manager.movementTextures);
		Press(KeyCode.Return);
		var shadow = (Texture2D)manager.mask1.texture;
		Assert.Equal(shadow, manager.movementTextures[0]);
		Assert.Equal(new Color32(255, 255, 255, 255), shadow.GetPixels32()[60 * 160 + 30]);
		Assert.Equal(0, shadow.GetPixels32()[60 * 160 + 120].a);
		EngineHost.RunFrames(60);
		Assert.All(shadow.GetPixels32(), p => Assert.Equal(0, p.a));
	}

	[Fact]
	public void TheCameraPictureIsOnTheMeshTinted()
	{
		Open("CameraMesh");
		TortaLinCamera camera = TortaLinManager.instance.webCamera;
		Assert.Equal(TortaLinCamera.State.NC_OPEN, camera.currentState);
		Material shown = GameObject.Find("CameraPicture").GetComponent<MeshRenderer>().material;
		Assert.Equal(camera.cameraMaterial, shown);
		Assert.Equal(CameraMeshScene.Tint, shown.color);
		Assert.Equal(camera.cameraTexture, shown.mainTexture);

		// The GaltaFen copy, on a mesh of its own, tints the same material its way.
		UnityEngine.Object.Destroy(GameObject.Find("CameraPicture"));
		var mesh = new GameObject("GaltaFen", typeof(MeshRenderer));
		mesh.AddComponent<GaltaFen.OpenCamera>().c = Color.green;
		EngineHost.RunFrames(2);
		Assert.Equal(camera.cameraMaterial, mesh.GetComponent<MeshRenderer>().material);
		Assert.Equal(Color.green, camera.cameraMaterial.color);
	}

	[Fact]
	public void TheResultScreenTestCountsUpScoreAndTimeAndReplaysTheLevelLight()
	{
		Open(UITestScene.Name);
		Transform board = GameObject.Find("board").transform;
		Func<string, string> digit = name => board.Find(name).GetComponent<UISprite>().spriteName;
		Press(KeyCode.Return);
		Assert.False(board.Find("5").gameObject.activeSelf);
		EngineHost.RunFor(3);
		// 12345 in 21:34, above 10000: the S grade on all three badges, and the quit button.
		Assert.Equal("score-01 score-02 score-03 score-04 score-05", string.Join(" ", new[] { "1", "2", "3", "4", "5" }.Select(digit)));
		Assert.Equal("score-02 score-01 score-03 score-04", string.Join(" ", new[] { "a1", "a2", "a3", "a4" }.Select(digit)));
		Assert.Equal("score-Sb", GameObject.Find("hierarchy2").GetComponent<UISprite>().spriteName);
		Assert.NotNull(GameObject.Find("button"));

		// Space: the level clip, then the light slides across, then the closing clip.
		UIPanel light = GameObject.Find("levelPointLight").GetComponent<UIPanel>();
		Press(KeyCode.Space);
		EngineHost.RunFor(0.3f);
		Assert.Equal(-136f, light.clipOffset.x);
		EngineHost.RunFor(2);
		Assert.True(light.clipOffset.x >= 170);
		Assert.False(GameObject.Find("levelpoint").GetComponent<Animation>().isPlaying);
	}
}
