// The camera test scenes, which the editor opens by name (nothing in the program loads them): one
// small builder each, the scene named as its script. Each holds its script and only what that
// script looks up (by name) or is given in the inspector. The player opens one with --scene NAME.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GamePlayer
{
	public static class CameraTestScenes
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
		{
			{ "test", () => Test() },
			{ "test00", () => Test00() },
			{ "Test1", () => Gui<Test1>("Test1") },
			{ "Test2", () => Gui<Test2>("Test2") },
			{ "Test3", () => Gui<Test3>("Test3") },
			{ "Test6", () => Test6() },
			{ "testNativeCamera", () => Gui<testNativeCamera>("testNativeCamera", "R") },
			{ "TestActiveCamera", () => TestActiveCamera() },
			{ "TestAR", () => TestAR() },
			{ "TestAndroidFullScreen", () => Root("TestAndroidFullScreen").AddComponent<TestAndroidFullScreen>().gameObject.SetActive(true) },
			{ "TestOPenCam", () => TestOPenCam() },
		};

		public static IEnumerable<string> Names { get { return scenes.Keys; } }

		public static void Register()
		{
			foreach (var scene in scenes) EngineHost.RegisterScene(scene.Key, scene.Value);
			CameraMeshScene.Register();
			SilhouetteScene.Register();
			UITestScene.Register();
		}

		/// <summary>The player's --scene: registers the scenes and opens the one named (false: there is none).</summary>
		public static bool Open(string name)
		{
			LoadingScene.Register();
			ProcessResourceScene.Register();
			EngineHost.RegisterScene(FirstScene.Name, () => FirstScene.Build());
			Register();
			return SceneManager.LoadSceneAsync(name) != null;
		}

		/// <summary>The camera test: open/close and native/C# buttons, two coloured shake areas, the "does the picture work" dialog.</summary>
		static void Test()
		{
			// The scene's own TortaLinManager (the singleton) with the two areas set in its inspector.
			GameObject managerGo = Root("TortaLinManager");
			TortaLinManager manager = managerGo.AddComponent<TortaLinManager>();
			manager.webCamera.shakeAreas.Add(new TortaLinCamera.ShakeArea { position = new Rect(110, 125, 74, 74) });
			manager.webCamera.shakeAreas.Add(new TortaLinCamera.ShakeArea { position = new Rect(410, 125, 74, 74) });

			GameObject ui = UIRoot();
			test t = Node("test", ui).AddComponent<test>();
			t.tex = new Texture2D(640, 480) { name = "nocamera" };
			t.webcam = Node("webcam", ui).AddComponent<UITexture>();
			t.webcam.mainTexture = t.tex;
			t.deviceInfo = Label(ui, "deviceInfo");
			t.fps = Label(ui, "fps");
			t.shakeAreaColor = Color.red;
			t.shakeBorder = new UISprite[2];
			t.shakeLabel = new UILabel[2];
			for (int i = 0; i < 2; i++)
			{
				t.shakeBorder[i] = Node("shakeBorder" + i, ui).AddComponent<UISprite>();
				t.shakeLabel[i] = Label(t.shakeBorder[i].gameObject, "shake");
			}
			t.downloadUrl = BrarezaSetting.currHost;

			t.enterDlg = Node("enterDlg", ui);
			Link(Button(t.enterDlg, "GoTest", t, "GoTest")).startsSelected = true;
			t.toggleBtn = Button(ui, "toggleBtn", t, "toggleCamera");
			t.toggleCameraLabel = t.toggleBtn.GetComponentInChildren<UILabel>(true);
			t.toggleCameraLabel.text = "打开摄像头";
			GameObject native = Button(ui, "toggleNative", t, "toggleNative");
			t.toggleNativeLabel = native.GetComponentInChildren<UILabel>(true);
			t.isOkDlg = Node("isOkDlg", ui);
			GameObject ok = Button(t.isOkDlg, "OK", t, "OpenOk"), fail = Button(t.isOkDlg, "Fail", t, "OpenFail");
			Link(ok, right: fail).startsSelected = true;
			Link(fail, left: ok);
			Link(t.toggleBtn, right: native, down: ok).startsSelected = true;
			Link(native, left: t.toggleBtn, down: ok);
			t.download = Button(ui, "download", t, "DoDownload");
			Link(t.download, right: t.toggleBtn).startsSelected = true;
			t.toggleBtn.SetActive(false);
			t.isOkDlg.SetActive(false);
			t.download.SetActive(false);
			managerGo.SetActive(true);
			ui.SetActive(true);
		}

		/// <summary>The native camera shown on a UITexture.</summary>
		static void Test00()
		{
			GameObject root = Root("test00");
			root.AddComponent<test00>().tex = Node("tex", root).AddComponent<UITexture>();
			root.SetActive(true);
		}

		/// <summary>A GUITexture holding the script, and the GUIText labels it finds by name (prefix0..prefix4).</summary>
		static void Gui<T>(string name, string labels = null, Action<T> inspector = null) where T : MonoBehaviour
		{
			GameObject root = Root(name);
			root.AddComponent<GUITexture>().texture = new Texture2D(640, 480) { name = "background" };
			for (int i = 0; labels != null && i < 5; i++) new GameObject(labels + i).AddComponent<GUIText>();
			T script = root.AddComponent<T>();
			if (inspector != null) inspector(script);
			root.SetActive(true);
		}

		/// <summary>The native camera bench: five areas (R0..R4), the frame-rate line (Text), the overlay materials.</summary>
		static void Test6()
		{
			new GameObject("Text").AddComponent<GUIText>();
			Gui<Test6>("Test6", "R", bench =>
			{
				bench.shadowMat = new Material(Shader.Find("Unlit/Transparent")) { name = "shadow" };
				bench.outlineMat = new Material(Shader.Find("Unlit/Transparent")) { name = "outline" };
				bench.canvasMat = new Material(Shader.Find("Unlit/Transparent")) { name = "canvas" };
			});
		}

		/// <summary>The same bench on the older ActiveCamera names: areas r0..r4, zones t0..t4, the line "text".</summary>
		static void TestActiveCamera()
		{
			for (int i = 0; i < 5; i++) new GameObject("t" + i).AddComponent<GUITexture>();
			new GameObject("text").AddComponent<GUIText>();
			Gui<TestActiveCamera>("TestActiveCamera", "r");
		}

		/// <summary>The webcam texture handed to the plugin, and the object "cube" it looks up.</summary>
		static void TestAR()
		{
			new GameObject("cube").AddComponent<MeshRenderer>();
			Gui<TestAR>("TestAR");
		}

		/// <summary>The voice clips test: its RawImage, and the scene's GameAudiomanager with its AudioSource.</summary>
		static void TestOPenCam()
		{
			GameObject audio = Root("GameAudiomanager");
			audio.AddComponent<GameAudiomanager>().AudioSource = audio.AddComponent<AudioSource>();
			GameObject canvas = Root("Canvas");
			GameObject image = new GameObject("RawImage");
			image.transform.SetParent(canvas.transform, false);
			canvas.AddComponent<TestOPenCam>().RawImage = image.AddComponent<RawImage>();
			audio.SetActive(true);
			canvas.SetActive(true);
		}

		// ---- helpers ----

		/// <summary>An object put together inactive, woken by SetActive(true) as a scene load wakes it.</summary>
		internal static GameObject Root(string name)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		internal static GameObject Node(string name, GameObject parent)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// <summary>The NGUI root and its camera, which takes the remote's keys.</summary>
		internal static GameObject UIRoot()
		{
			GameObject ui = Root("UI Root");
			GameObject camera = Node("Camera", ui);
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>();
			return ui;
		}

		static UILabel Label(GameObject parent, string name)
		{
			return Node(name, parent).AddComponent<UILabel>();
		}

		/// <summary>An NGUI button whose click calls target's method.</summary>
		internal static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method)
		{
			GameObject go = Node(name, parent);
			go.AddComponent<UISprite>();
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
			Label(go, "Label").text = name;
			return go;
		}

		internal static UIKeyNavigation Link(GameObject go, GameObject up = null, GameObject down = null, GameObject left = null, GameObject right = null)
		{
			UIKeyNavigation nav = go.AddComponent<UIKeyNavigation>();
			nav.onUp = up; nav.onDown = down; nav.onLeft = left; nav.onRight = right;
			return nav;
		}
	}
}
