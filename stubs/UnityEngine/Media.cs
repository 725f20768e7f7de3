// Stand-in for the Unity engine: Texture2D (pixels kept, PNG written and read), the webcam list,
// audio clips and sources, legacy Animation, trails and the legacy GUI. They hold values and time
// their playing; nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }

	/// <summary>Pixels are kept row by row from the bottom row up, as Unity does.</summary>
	public sealed class Texture2D : Texture
	{
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

		public Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }
		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != width * height) throw new ArgumentException("Array size must be at least width*height");
			pixels = (Color32[])colors.Clone();
		}
		/// <summary>Uploading to the graphics card: nothing to do, the pixels are already held.</summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>Copies a rectangle of the active render texture to (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			if (rt == null) throw new InvalidOperationException("ReadPixels needs an active RenderTexture here: there is no screen.");
			Color32[] src = rt.Pixels, dst = Pixels;
			int sx = (int)source.x, sy = (int)source.y;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int fx = sx + x, fy = sy + y, tx = destX + x, ty = destY + y;
					if (fx < 0 || fy < 0 || fx >= rt.width || fy >= rt.height || tx < 0 || ty < 0 || tx >= width || ty >= height) continue;
					dst[ty * width + tx] = src[fy * rt.width + fx];
				}
		}
		public byte[] EncodeToPNG() { return Png.Encode(Pixels, width, height, format != TextureFormat.RGB24); }
		/// <summary>Reads a PNG into this texture; other formats are refused (false) and leave it unchanged.</summary>
		internal bool LoadImage(byte[] data)
		{
			int w, h;
			Color32[] px = Png.Decode(data, out w, out h);
			if (px == null) return false;
			width = w; height = h; pixels = px;
			return true;
		}
	}

	public struct WebCamDevice
	{
		internal string deviceName;
		internal bool frontFacing;
		public string name { get { return deviceName; } }
		public bool isFrontFacing { get { return frontFacing; } }
	}

	/// <summary>
	/// The cameras are those of the camera stand-in: the folder named by GAME_CAMERA_FRAMES
	/// (EngineHost.CameraFramesSetting) holds its frames, grey PGM images played in name order.
	/// Without that folder there is no camera.
	/// </summary>
	public sealed class WebCamTexture : Texture
	{
		internal const string DeviceName = "Camera frames";
		readonly string deviceName;
		readonly float requestedFPS;
		[NonSerialized] bool playing;
		[NonSerialized] float playStart;
		[NonSerialized] int frameWidth = 16, frameHeight = 16;

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName, requestedWidth, requestedHeight, 0) { }
		/// <summary>The size asked is not kept: the camera gives the size of its frames.</summary>
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName; this.requestedFPS = requestedFPS;
		}

		internal static string[] FrameFiles()
		{
			string dir = Environment.GetEnvironmentVariable(EngineHost.CameraFramesSetting);
			if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).Where(f => f.EndsWith(".pgm", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal).ToArray();
		}

		public static WebCamDevice[] devices
		{
			get { return FrameFiles() == null ? new WebCamDevice[0] : new[] { new WebCamDevice { deviceName = DeviceName, frontFacing = false } }; }
		}

		public override int width { get { return frameWidth; } set { } }
		public override int height { get { return frameHeight; } set { } }
		public bool isPlaying { get { return playing; } }
		public int videoRotationAngle { get { return 0; } }
		float Fps { get { return requestedFPS > 0 ? requestedFPS : 30f; } }
		/// <summary>Whether a new frame came since the last engine frame, at the camera's frame rate.</summary>
		public bool didUpdateThisFrame
		{
			get
			{
				if (!playing) return false;
				float now = Time.unscaledTime - playStart;
				return Time.frameCount > 0 && Mathf.FloorToInt(now * Fps) != Mathf.FloorToInt((now - Time.unscaledDeltaTime) * Fps);
			}
		}

		/// <summary>Starts the named camera (or the default one for an empty name); its size is that of the first frame.</summary>
		public void Play()
		{
			string[] files = FrameFiles();
			if (files == null || (!string.IsNullOrEmpty(deviceName) && deviceName != DeviceName))
			{
				Debug.LogError("Couldn't find a webcam named '" + deviceName + "'");
				return;
			}
			if (files.Length > 0) Pgm.ReadSize(files[0], out frameWidth, out frameHeight);
			playing = true;
			playStart = Time.unscaledTime;
		}
		public void Stop() { playing = false; }
	}

	/// <summary>The size written in a PGM header (P2 or P5).</summary>
	internal static class Pgm
	{
		internal static bool ReadSize(string file, out int width, out int height)
		{
			width = height = 0;
			var tokens = new List<string>();
			using (var s = File.OpenRead(file))
			{
				var tok = new StringBuilder();
				int b;
				while (tokens.Count < 3 && (b = s.ReadByte()) >= 0)
				{
					if (b == '#') { while ((b = s.ReadByte()) >= 0 && b != '\n') { } continue; }
					if (char.IsWhiteSpace((char)b)) { if (tok.Length > 0) { tokens.Add(tok.ToString()); tok.Clear(); } }
					else tok.Append((char)b);
				}
			}
			return tokens.Count == 3 && (tokens[0] == "P5" || tokens[0] == "P2") && int.TryParse(tokens[1], out width) && int.TryParse(tokens[2], out height);
		}
	}

	/// <summary>Holds its samples' count and rate; length is their duration.</summary>
	public sealed class AudioClip : Object
	{
		int samples, frequency;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		/// <summary>How the host makes a clip (engine data): its length is lengthSamples / frequency.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}

		/// <summary>A clip for WAV or MP3 data, with the length read from it; null for data neither.</summary>
		internal static AudioClip FromData(string name, byte[] data)
		{
			if (data == null) return null;
			if (data.Length >= 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF" && Encoding.ASCII.GetString(data, 8, 4) == "WAVE")
			{
				int pos = 12, ch = 0, rate = 0, bits = 16;
				while (pos + 8 <= data.Length)
				{
					string id = Encoding.ASCII.GetString(data, pos, 4);
					int size = BitConverter.ToInt32(data, pos + 4);
					if (id == "fmt " && pos + 24 <= data.Length) { ch = BitConverter.ToInt16(data, pos + 10); rate = BitConverter.ToInt32(data, pos + 12); bits = BitConverter.ToInt16(data, pos + 22); }
					else if (id == "data" && ch > 0 && bits > 0)
						return Create(name, Math.Min(size, data.Length - pos - 8) / (ch * bits / 8), ch, rate, false);
					if (size < 0) break;
					pos += 8 + size + (size & 1);
				}
				return null;
			}
			return Mp3(name, data);
		}

		static readonly int[] mp3Rates = { 44100, 48000, 32000 };
		static readonly int[] mp3Kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
		static readonly int[] mp3Kbps2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };

		/// <summary>Counts the MPEG layer III frames (after an ID3v2 tag) to find the samples.</summary>
		static AudioClip Mp3(string name, byte[] d)
		{
			int pos = 0;
			if (d.Length > 10 && d[0] == 'I' && d[1] == 'D' && d[2] == '3')
				pos = 10 + ((d[6] & 0x7f) << 21 | (d[7] & 0x7f) << 14 | (d[8] & 0x7f) << 7 | (d[9] & 0x7f));
			int samples = 0, rate = 0, ch = 0;
			while (pos + 4 <= d.Length)
			{
				if (d[pos] != 0xFF || (d[pos + 1] & 0xE6) != 0xE2) { if (samples > 0) break; pos++; continue; }
				int ver = (d[pos + 1] >> 3) & 3, bi = d[pos + 2] >> 4, ri = (d[pos + 2] >> 2) & 3, pad = (d[pos + 2] >> 1) & 1;
				if (ver == 1 || bi == 0 || bi == 15 || ri == 3) { pos++; continue; }
				bool mpeg1 = ver == 3;
				int r = mp3Rates[ri] >> (mpeg1 ? 0 : ver == 2 ? 1 : 2);
				int kbps = (mpeg1 ? mp3Kbps : mp3Kbps2)[bi];
				int perFrame = mpeg1 ? 1152 : 576;
				samples += perFrame; rate = r; ch = (d[pos + 3] >> 6) == 3 ? 1 : 2;
				pos += perFrame / 8 * kbps * 1000 / r + pad;
			}
			return samples == 0 ? null : Create(name, samples, ch, rate, false);
		}
	}

	/// <summary>Plays on unscaled time: it is playing until its clip's length has passed, or always when looping.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		[NonSerialized] bool started, paused;
		[NonSerialized] float startedAt, pausedAt;
		[NonSerialized] readonly List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();

		float Elapsed { get { return (paused ? pausedAt : Time.unscaledTime) - startedAt; } }
		public bool isPlaying
		{
			get
			{
				bool main = started && !paused && clip != null && (loop || Elapsed < clip.length);
				return main || oneShots.Any(s => Time.unscaledTime - s.Value < s.Key.length);
			}
		}
		/// <summary>Plays from the start, or on from where Pause left it.</summary>
		public void Play()
		{
			if (paused) startedAt += Time.unscaledTime - pausedAt; else startedAt = Time.unscaledTime;
			started = true; paused = false;
		}
		public void Stop() { started = paused = false; oneShots.Clear(); }
		public void Pause() { if (started && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) return;
			oneShots.RemoveAll(s => Time.unscaledTime - s.Value >= s.Key.length);
			oneShots.Add(new KeyValuePair<AudioClip, float>(clip, Time.unscaledTime));
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
		internal readonly AnimationClip clip;
		internal readonly string name;
		internal bool enabled;
		internal float startedAt;
		public WrapMode wrapMode;
		public float speed = 1f;
		public float length { get { return clip.length; } }
		/// <summary>Seconds played, on game time.</summary>
		public float time
		{
			get { return enabled ? (Time.time - startedAt) * speed : 0f; }
			set { startedAt = Time.time - (speed != 0f ? value / speed : 0f); }
		}
		internal bool Finished
		{
			// Played backwards (a negative speed), a clip ends when its time comes back to 0.
			get { return wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever && (speed < 0f ? time <= 0f : time >= length); }
		}
	}

	/// <summary>
	/// The legacy Animation: its clips (engine data: the host gives them with AddClip), one playing
	/// state and a queue. A state plays from Play until its clip's length has passed (looping ones go
	/// on); queued ones follow it. Cross-fades are not blended: the new state plays at once.
	/// </summary>
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();
		[NonSerialized] Dictionary<string, AnimationState> states;
		[NonSerialized] AnimationState current;
		[NonSerialized] readonly List<AnimationState> queue = new List<AnimationState>();

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					if (clip != null) states[clip.name] = new AnimationState(clip, clip.name);
					for (int i = 0; i < clips.Count; i++) states[clipNames[i]] = new AnimationState(clips[i], clipNames[i]);
				}
				return states;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip); clipNames.Add(newName);
			States[newName] = new AnimationState(clip, newName);
		}

		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }

		/// <summary>Moves to the queued states whose turn has come.</summary>
		void Advance()
		{
			while (current != null && current.Finished)
			{
				float end = current.startedAt + (current.speed > 0f ? current.length / current.speed : 0f);
				current.enabled = false;
				current = null;
				if (queue.Count == 0) break;
				current = queue[0]; queue.RemoveAt(0);
				current.enabled = true; current.startedAt = end;
			}
		}

		public bool isPlaying { get { Advance(); return current != null; } }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>An inactive object's animation does not play (false).</summary>
		public bool Play(string animation)
		{
			if (!isActiveAndEnabled) return false;
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			if (current != null) current.enabled = false;
			queue.Clear();
			current = s; s.enabled = true; s.startedAt = Time.time;
			return true;
		}
		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return null; }
			if (!isActiveAndEnabled) return null;
			if (!isPlaying) Play(animation); else queue.Add(s);
			return s;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		/// <summary>Puts the playing state back to its start.</summary>
		public void Rewind() { Advance(); if (current != null) current.startedAt = Time.time; }
		public void Stop() { Advance(); if (current != null) current.enabled = false; current = null; queue.Clear(); }
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public sealed class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>The immediate-mode GUI: there is no pointer here, so no control is ever clicked.</summary>
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}

	/// <summary>Low-level drawing: Clear fills the active render texture; the matrix calls keep a stack depth.</summary>
	public static class GL
	{
		static int depth;
		public static void PushMatrix() { depth++; }
		public static void PopMatrix() { if (depth == 0) Debug.LogError("Matrix stack empty"); else depth--; }
		public static void LoadOrtho() { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
			RenderTexture rt = RenderTexture.active;
			if (clearColor && rt != null) { Color32 c = backgroundColor; Color32[] px = rt.Pixels; for (int i = 0; i < px.Length; i++) px[i] = c; }
		}
	}
}
