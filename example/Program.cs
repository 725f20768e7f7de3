// The player: plays the Unity player's part for the game's scripts. It starts the server stand-in,
// builds the first scene, runs the frame loop and feeds it the keys typed on standard input (one key
// name a line: Escape, Return, LeftArrow, RightArrow, UpArrow, DownArrow, Space, a letter or a digit).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GameApiServer;
using UnityEngine;

namespace GamePlayer
{
	public static class Program
	{
		const string Usage = "usage: Player [--port N] [--no-server] [--frames N] [--fast] [--scene NAME] [--platform NAME] [--taichi]";

		public static int Main(string[] args)
		{
			int port = 8765, frames = 0;
			bool startServer = true, fast = false, taichi = false;
			RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
			string scene = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[++i], out port)) continue;
				if (args[i] == "--frames" && i + 1 < args.Length && int.TryParse(args[++i], out frames)) continue;
				if (args[i] == "--no-server") { startServer = false; continue; }
				if (args[i] == "--fast") { fast = true; continue; }
				if (args[i] == "--scene" && i + 1 < args.Length) { scene = args[++i]; continue; }
				if (args[i] == "--platform" && i + 1 < args.Length && Enum.TryParse(args[++i], out platform) && Enum.IsDefined(typeof(RuntimePlatform), platform)) continue;
				if (args[i] == "--taichi") { taichi = true; continue; }
				Console.Error.WriteLine(Usage);
				return 2;
			}

			GameServer server = null;
			if (startServer)
			{
				server = new GameServer();
				server.Start(port);
				Console.WriteLine("Server stand-in on " + server.BaseUrl);
			}
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_API_HOST")))
				Environment.SetEnvironmentVariable("GAME_API_HOST", server != null ? server.BaseUrl : "http://127.0.0.1:" + port);
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(EngineHost.DataPathSetting)))
				Environment.SetEnvironmentVariable(EngineHost.DataPathSetting, Path.GetFullPath("data"));
			Console.WriteLine("API " + Environment.GetEnvironmentVariable("GAME_API_HOST") + ", data " + Environment.GetEnvironmentVariable(EngineHost.DataPathSetting));

			var keys = new ConcurrentQueue<KeyCode>();
			bool inputEnded = false;
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					KeyCode key;
					if (TryKey(line.Trim(), out key)) keys.Enqueue(key);
					else if (line.Trim().Length > 0) Console.WriteLine("unknown key: " + line.Trim());
				}
				inputEnded = true;
			}) { IsBackground = true };
			reader.Start();

			EngineHost.Reset();
			Options(platform, taichi);
			// --scene: the registered scene of that name, opened as the editor opens it, instead of "Main".
			PlayMakerFSM flow = scene == null ? FirstScene.Build() : null;
			if (scene != null && !CameraTestScenes.Open(scene))
			{
				if (server != null) server.Stop();
				return 2;
			}

			// Keys are pressed one a second of unscaled game time (so they come while a game is paused), so keys piped in all at once reach the
			// screens they were meant for; without --frames the run ends once input has ended.
			var clock = Stopwatch.StartNew();
			float nextKey = 1f;
			int frame = 0;
			bool pressed = false;
			while (!EngineHost.quit && (frames <= 0 || frame < frames))
			{
				KeyCode key;
				// Where the key left the focus, once it has settled (before the next key).
				if (pressed && Time.unscaledTime >= nextKey) { Console.WriteLine(Focus()); pressed = false; }
				if (Time.unscaledTime >= nextKey && keys.TryDequeue(out key))
				{
					Console.WriteLine("[key " + key + " at " + Time.unscaledTime.ToString("0.00") + " s, " + (flow != null ? flow.ActiveStateName : scene) + "]");
					Input.Press(key);
					nextKey = Time.unscaledTime + 1f;
					pressed = true;
				}
				else if (frames <= 0 && inputEnded && keys.IsEmpty && Time.unscaledTime >= nextKey) break;
				EngineHost.Frame();
				frame++;
				if (!fast)
				{
					int ahead = (int)(frame * EngineHost.frameTime * 1000 - clock.ElapsedMilliseconds);
					if (ahead > 0) Thread.Sleep(ahead);
				}
			}
			if (pressed) Console.WriteLine(Focus());
			Console.WriteLine("[end after " + frame + " frames, " + Time.time.ToString("0.00") + " s, step " + (flow != null ? flow.ActiveStateName : scene) + (EngineHost.quit ? ", quit" : "") + "]");

			// The player's shutdown destroys every object (OnDestroy saves the settings).
			EngineHost.Reset();
			if (server != null) server.Stop();
			return 0;
		}

		/// <summary>What --platform and --taichi set (the tests start so too): the platform Application.platform reports
		/// (WindowsPlayer: the first run loads ProcessResource) and whether "Game" is built in its newer form, TaiChiGame's.</summary>
		public static void Options(RuntimePlatform platform, bool taichi)
		{
			EngineHost.platform = platform;
			GameScene.Newer = taichi;
		}

		/// <summary>The selected object, the uGUI selection if it takes the keys (with its first text), and the dialog on top of UICamera's dialog stack.</summary>
		static string Focus()
		{
			string dialog = UICamera.dialogStack.Count > 0 ? Name(UICamera.dialogStack.Peek().root) : "none";
			GameObject ugui = UnityEngine.UI.Selectable.selected;
			UIPopupList list = UICamera.selectedObject ? UICamera.selectedObject.GetComponent<UIPopupList>() : null;
			string item = !list ? "" : " (" + (list.highlighted != null ? "list at " + list.highlighted : list.value) + ")";
			// In a game, what the user hears: the volumes of its music, voice and effects.
			CYVATO.soundControl sc = CYVATO.soundControl.instance;
			Func<AudioSource, string> v = a => a ? a.volume.ToString() : "-";
			string sound = !sc ? "" : ", music " + v(sc.GetComponent<AudioSource>()) + " voice " + v(sc.AtGameAudioSource) + " effects " + v(sc.EffectAudioSource);
			return "  [selected " + Name(UICamera.selectedObject) + item + (ugui != null && ugui.activeInHierarchy && UnityEngine.EventSystems.StandaloneInputModule.takesKeys(ugui) ? ", uGUI " + ugui.name + " \"" + ugui.GetComponentInChildren<UnityEngine.UI.Text>()?.text + "\"" : "") + ", dialog " + dialog + sound + "]";
		}

		/// <summary>The object's name, or its path when another active object has the same name.</summary>
		static string Name(GameObject go)
		{
			if (go == null) return "none";
			if (UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == go.name) < 2) return go.name;
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			return path;
		}

		/// <summary>A KeyCode name (any case), a letter or a digit.</summary>
		static bool TryKey(string name, out KeyCode key)
		{
			key = KeyCode.None;
			if (name.Length == 1 && char.IsLetter(name[0])) return Enum.TryParse(name.ToUpperInvariant(), out key);
			if (name.Length == 1 && char.IsDigit(name[0])) return Enum.TryParse("Alpha" + name, out key);
			return name.Length > 1 && Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
		}
	}
}
