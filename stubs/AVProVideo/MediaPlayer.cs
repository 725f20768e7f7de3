// Stand-in for AVPro Video (RenderHeads.Media.AVProVideo): the MediaPlayer component with its
// Control, Info and Events, plus the members this project added to it (playVideo, doStop,
// onFinish). It decodes and shows nothing: it reads an .mp4's length from its movie header (the
// mvhd box), keeps a play position that advances with engine time, and raises its events by it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
	public enum ErrorCode { None = 0, LoadFailed = 1, DecodeFailed = 2 }

	public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
	{
		public enum EventType { ReadyToPlay, FinishedPlaying, Error }
	}

	public interface IMediaControl
	{
		void Play();
		void Pause();
		bool IsPlaying();
		bool IsPaused();
		void Rewind();
		float GetCurrentTimeMs();
		void SeekFast(float timeMs);
		void CloseVideo();
	}

	public interface IMediaInfo
	{
		float GetDurationMs();
	}

	public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo
	{
		public enum FileLocation { AbsolutePathOrURL }

		static readonly HttpClient http = new HttpClient();

		public string m_VideoPath;
		/// <summary>Called when the range that playVideo set ends without looping.</summary>
		public Action onFinish;

		[NonSerialized] MediaPlayerEvent events;
		[NonSerialized] Task<byte[]> download;
		[NonSerialized] readonly List<KeyValuePair<MediaPlayerEvent.EventType, ErrorCode>> pending = new List<KeyValuePair<MediaPlayerEvent.EventType, ErrorCode>>();
		bool loaded, playing, finished, loop;
		float durationMs, positionMs, rangeStartMs, rangeEndMs;

		public MediaPlayerEvent Events { get { if (events == null) events = new MediaPlayerEvent(); return events; } }
		public IMediaControl Control { get { return this; } }
		public IMediaInfo Info { get { return this; } }

		/// <summary>The end of the played range: playVideo's end, or the file's length.</summary>
		float EndMs { get { return rangeEndMs > 0 ? Mathf.Min(rangeEndMs, durationMs) : durationMs; } }

		/// <summary>Opens a file path (or file:// / http(s):// URL). ReadyToPlay, or Error with its
		/// code, is raised on the next frame.</summary>
		public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay)
		{
			CloseVideo();
			m_VideoPath = path;
			playing = autoPlay;
			if (path.StartsWith("http://") || path.StartsWith("https://"))
			{
				download = http.GetByteArrayAsync(path);
				return true;
			}
			string file = path.StartsWith("file://") ? new Uri(path).LocalPath : path;
			if (!File.Exists(file))
			{
				Raise(MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
				return false;
			}
			using (FileStream s = File.OpenRead(file))
				Opened(ReadDurationMs(s, 0, s.Length));
			return loaded;
		}

		/// <summary>Project-added: plays path from start to end (seconds; an end of 0 is the file's
		/// end), looping there or else calling onStop.</summary>
		public void playVideo(string path, float start = 0f, float end = 0f, bool loop = false, Action onStop = null)
		{
			OpenVideoFromFile(FileLocation.AbsolutePathOrURL, path, true);
			rangeStartMs = Mathf.Max(0f, start * 1000f);
			rangeEndMs = Mathf.Max(0f, end * 1000f);
			this.loop = loop;
			onFinish = onStop;
			if (loaded) positionMs = Mathf.Min(rangeStartMs, EndMs);
		}

		/// <summary>Project-added: stops and closes the video.</summary>
		public void doStop()
		{
			Stop();
			CloseVideo();
		}

		public void CloseVideo()
		{
			download = null;
			pending.Clear();
			loaded = playing = finished = loop = false;
			durationMs = positionMs = rangeStartMs = rangeEndMs = 0f;
		}

		public void Play()
		{
			if (finished) { positionMs = rangeStartMs; finished = false; }
			playing = true;
		}
		public void Pause() { playing = false; }
		public void Stop()
		{
			playing = finished = false;
			positionMs = rangeStartMs;
		}
		public bool IsPlaying() { return loaded && playing && !finished; }
		public bool IsPaused() { return loaded && !playing; }
		public void Rewind() { SeekFast(0f); }
		public void SeekFast(float timeMs)
		{
			positionMs = Mathf.Clamp(timeMs, 0f, durationMs);
			finished = false;
		}
		public float GetCurrentTimeMs() { return positionMs; }
		public float GetDurationMs() { return durationMs; }

		void Raise(MediaPlayerEvent.EventType type, ErrorCode code)
		{
			pending.Add(new KeyValuePair<MediaPlayerEvent.EventType, ErrorCode>(type, code));
		}

		void Opened(float lengthMs)
		{
			if (lengthMs < 0f) { Raise(MediaPlayerEvent.EventType.Error, ErrorCode.DecodeFailed); return; }
			loaded = true;
			durationMs = lengthMs;
			positionMs = Mathf.Min(rangeStartMs, EndMs);
			Raise(MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
		}

		void Update()
		{
			if (download != null && download.IsCompleted)
			{
				Task<byte[]> done = download;
				download = null;
				if (done.Status != TaskStatus.RanToCompletion) Raise(MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
				else using (var s = new MemoryStream(done.Result)) Opened(ReadDurationMs(s, 0, s.Length));
			}
			// Only the events raised so far: a handler that reopens the file raises its own next frame.
			var raised = pending.ToArray();
			pending.Clear();
			foreach (var e in raised) Events.Invoke(this, e.Key, e.Value);

			if (!loaded || !playing || finished) return;
			positionMs += Time.deltaTime * 1000f;
			float end = EndMs;
			if (positionMs < end) return;
			if (loop) { positionMs = rangeStartMs; return; }
			positionMs = end;
			finished = true;
			// The project's own callback comes first, as its playVideo hands the end on before the
			// players' listeners (which close the file) hear of it.
			Action callback = onFinish;
			if (callback != null) callback();
			Events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
		}

		/// <summary>The movie length in ms from the mvhd box inside moov of an MP4/MOV file, or -1
		/// when the boxes between from and to hold none.</summary>
		static float ReadDurationMs(System.IO.Stream s, long from, long to)
		{
			for (long pos = from; pos + 8 <= to;)
			{
				s.Position = pos;
				long size = (long)ReadBig(s, 4), header = 8;
				string type = "" + (char)s.ReadByte() + (char)s.ReadByte() + (char)s.ReadByte() + (char)s.ReadByte();
				if (size == 1) { size = (long)ReadBig(s, 8); header = 16; }
				else if (size == 0) size = to - pos;
				if (size < header || pos + size > to) return -1f;
				if (type == "moov") return ReadDurationMs(s, pos + header, pos + size);
				if (type == "mvhd")
				{
					int version = s.ReadByte();
					s.Position += 3 + (version == 1 ? 16 : 8);
					ulong timescale = ReadBig(s, 4);
					ulong duration = ReadBig(s, version == 1 ? 8 : 4);
					return timescale == 0 ? -1f : (float)(duration * 1000.0 / timescale);
				}
				pos += size;
			}
			return -1f;
		}

		static ulong ReadBig(System.IO.Stream s, int bytes)
		{
			ulong v = 0;
			for (int i = 0; i < bytes; i++) v = (v << 8) | (byte)s.ReadByte();
			return v;
		}
	}
}
