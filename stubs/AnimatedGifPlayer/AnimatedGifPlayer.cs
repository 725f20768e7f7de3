// Stand-in for OldMoatGames' AnimatedGifPlayer: Init reads the GIF file named by Path + FileName,
// takes its size from the header and walks its blocks to count the frames and their delays, then
// steps the current frame with engine time while AutoPlay is on. A missing or broken file raises
// OnLoadError. Nothing is decoded or drawn.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace OldMoatGames
{
	public enum GifPath { PersistentDataPath }

	public class AnimatedGifPlayer : MonoBehaviour
	{
		public delegate void OnLoadErrorAction();
		public event OnLoadErrorAction OnLoadError;

		public string FileName = "";
		public GifPath Path = GifPath.PersistentDataPath;
		public bool AutoPlay;

		public int Width { get; private set; }
		public int Height { get; private set; }
		public int FrameCount { get { return delays.Count; } }
		public int CurrentFrame { get; private set; }

		readonly List<float> delays = new List<float>();
		float frameTime;

		public void Init()
		{
			delays.Clear();
			Width = Height = CurrentFrame = 0;
			frameTime = 0f;
			string file = System.IO.Path.Combine(Application.persistentDataPath, FileName);
			if (!File.Exists(file) || !Read(File.ReadAllBytes(file)))
			{
				Debug.LogWarning("AnimatedGifPlayer: can't load " + file);
				delays.Clear();
				if (OnLoadError != null) OnLoadError();
			}
		}

		/// <summary>Header, logical screen and the block list; each image descriptor is one frame,
		/// with the delay of the graphic control extension before it (hundredths of a second).</summary>
		bool Read(byte[] b)
		{
			if (b.Length < 13 || b[0] != 'G' || b[1] != 'I' || b[2] != 'F') return false;
			Width = b[6] | b[7] << 8;
			Height = b[8] | b[9] << 8;
			int p = 13 + ColorTable(b[10]);
			float delay = 0f;
			while (p < b.Length)
			{
				byte block = b[p++];
				if (block == 0x3B) return delays.Count > 0;
				if (block == 0x21)
				{
					if (p + 5 < b.Length && b[p] == 0xF9) delay = (b[p + 3] | b[p + 4] << 8) / 100f;
					p = SkipSubBlocks(b, p + 1);
				}
				else if (block == 0x2C)
				{
					if (p + 9 > b.Length) return false;
					p += 9 + ColorTable(b[p + 8]);
					p = SkipSubBlocks(b, p + 1);
					delays.Add(delay);
					delay = 0f;
				}
				else return false;
				if (p < 0) return false;
			}
			return false;
		}

		static int ColorTable(byte packed)
		{
			return (packed & 0x80) != 0 ? 3 << ((packed & 7) + 1) : 0;
		}

		/// <summary>The index after the data sub-blocks that start at p, or -1 past the end.</summary>
		static int SkipSubBlocks(byte[] b, int p)
		{
			while (p < b.Length && b[p] != 0) p += b[p] + 1;
			return p < b.Length ? p + 1 : -1;
		}

		void Update()
		{
			if (!AutoPlay || delays.Count < 2) return;
			frameTime += Time.deltaTime;
			// A frame without a delay is shown for one tenth of a second.
			float shown = delays[CurrentFrame] > 0f ? delays[CurrentFrame] : 0.1f;
			if (frameTime < shown) return;
			frameTime -= shown;
			CurrentFrame = (CurrentFrame + 1) % delays.Count;
		}
	}
}
