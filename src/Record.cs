/*
 * Samples the camera's final image in OnRenderImage at most once every 1/FrameRate seconds while a
 * recording runs. Each sample becomes one palette byte per pixel. After FrameRate*Seconds samples,
 * recording stops and the frames are encoded as a looping GIF89a with a fixed 256-colour table and
 * LZW image data. A recording's first frame fixes the size that every later frame is scaled to.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Records a short animated GIF of what its camera shows: Start begins a recording of Seconds
/// seconds at FrameRate frames a second, at most MaxWidth pixels wide, written at its end to
/// persistentDataPath/GifCapture.gif, which the result page shows and uploads.
/// </summary>
[RequireComponent(typeof(Camera))]
public class Record : MonoBehaviour
{
	/// <summary>
	/// 30 frames in all; the GIF delay is the integer 100/FrameRate = 10 hundredths of a second,
	/// exact only while FrameRate divides 100.
	/// </summary>
	const int FrameRate = 10;
	const float Seconds = 3f;
	const int MaxWidth = 320;

	readonly List<byte[]> frames = new List<byte[]>();
	int frameWidth, frameHeight;
	bool recording;
	float nextFrame;
	Texture2D grab;

	public void Start()
	{
		frames.Clear();
		recording = true;
		nextFrame = Time.time;
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination);
		if (!recording || Time.time < nextFrame)
			return;
		// The next slot counts from this capture, not from the scheduled time, so at a steady 45
		// fps every fifth render is taken, about 0.111 s apart, and 30 frames span about 3.2 s.
		nextFrame = Time.time + 1f / FrameRate;
		frames.Add(Grab(source));
		if (frames.Count >= FrameRate * Seconds)
		{
			recording = false;
			string path = Application.persistentDataPath + "/GifCapture.gif";
			// The GIF is encoded and written to a .tmp file first, so any earlier GIF stays
			// untouched if either step fails.
			File.WriteAllBytes(path + ".tmp", EncodeGif());
			File.Copy(path + ".tmp", path, true);
			File.Delete(path + ".tmp");
			Debug.Log("Record: gif written to " + path);
		}
	}

	/// <summary>Reads the picture, scales it down and maps every pixel to the 3-3-2 RGB palette.</summary>
	byte[] Grab(RenderTexture source)
	{
		if (grab == null || grab.width != source.width || grab.height != source.height)
			grab = new Texture2D(source.width, source.height, TextureFormat.RGB24, false);
		Graphics.SetRenderTarget(source);
		grab.ReadPixels(new Rect(0, 0, source.width, source.height), 0, 0);
		Graphics.SetRenderTarget(null);
		Color32[] pixels = grab.GetPixels32();
		// The size is set on a recording's first frame only: 1920x1080 gives 320x180
		// (1080*320/1920), and a source under 320 wide keeps its own width.
		if (frames.Count == 0)
		{
			frameWidth = Mathf.Min(MaxWidth, source.width);
			frameHeight = Mathf.Max(1, source.height * frameWidth / source.width);
		}
		byte[] frame = new byte[frameWidth * frameHeight];
		for (int y = 0; y < frameHeight; y++)
		{
			// Texture rows go up from the bottom, GIF rows down from the top.
			int row = (source.height - 1 - y * source.height / frameHeight) * source.width;
			for (int x = 0; x < frameWidth; x++)
			{
				Color32 c = pixels[row + x * source.width / frameWidth];
				// Red's top 3 bits go to bits 7-5, green's top 3 to bits 4-2 and blue's top 2 to
				// bits 1-0, so (255,128,64) gives 0xE0|0x10|0x01 = 241.
				frame[y * frameWidth + x] = (byte)((c.r & 0xE0) | ((c.g & 0xE0) >> 3) | (c.b >> 6));
			}
		}
		return frame;
	}

	byte[] EncodeGif()
	{
		MemoryStream s = new MemoryStream();
		BinaryWriter w = new BinaryWriter(s);
		w.Write(System.Text.Encoding.ASCII.GetBytes("GIF89a"));
		w.Write((ushort)frameWidth);
		w.Write((ushort)frameHeight);
		// 0xF7 marks a global colour table, 8-bit colour and 2^(7+1) = 256 entries; palette entry
		// i undoes Grab's packing.
		w.Write(new byte[] { 0xF7, 0, 0 });
		for (int i = 0; i < 256; i++)
			w.Write(new byte[] { (byte)((i >> 5) * 255 / 7), (byte)(((i >> 2) & 7) * 255 / 7), (byte)((i & 3) * 255 / 3) });
		// Loop for ever.
		w.Write(new byte[] { 0x21, 0xFF, 11 });
		w.Write(System.Text.Encoding.ASCII.GetBytes("NETSCAPE2.0"));
		w.Write(new byte[] { 3, 1, 0, 0, 0 });
		foreach (byte[] frame in frames)
		{
			w.Write(new byte[] { 0x21, 0xF9, 4, 0 });
			w.Write((ushort)(100 / FrameRate));
			w.Write(new byte[] { 0, 0, 0x2C, 0, 0, 0, 0 });
			w.Write((ushort)frameWidth);
			w.Write((ushort)frameHeight);
			w.Write(new byte[] { 0, 8 });
			byte[] data = Lzw(frame);
			// Sub-blocks hold at most 255 bytes, each led by its length, so 600 bytes go out as
			// 255, 255 and 90.
			for (int i = 0; i < data.Length; i += 255)
			{
				int n = Mathf.Min(255, data.Length - i);
				w.Write((byte)n);
				w.Write(data, i, n);
			}
			w.Write((byte)0);
		}
		w.Write((byte)0x3B);
		return s.ToArray();
	}

	/// <summary>GIF's variable-width LZW of 8-bit pixels, codes packed from the low bit.</summary>
	static byte[] Lzw(byte[] pixels)
	{
		const int Clear = 256, End = 257;
		MemoryStream output = new MemoryStream();
		int bitBuffer = 0, bitCount = 0;
		// Appends a code above the pending bits and writes whole bytes low bits first: put(256, 9)
		// writes 0x00 and keeps one bit, of value 1, pending.
		System.Action<int, int> put = (code, size) =>
		{
			bitBuffer |= code << bitCount;
			for (bitCount += size; bitCount >= 8; bitCount -= 8)
			{
				output.WriteByte((byte)bitBuffer);
				bitBuffer >>= 8;
			}
		};
		Dictionary<int, int> table = new Dictionary<int, int>();
		int codeSize = 9, next = End + 1;
		put(Clear, codeSize);
		int prefix = pixels[0];
		for (int i = 1; i < pixels.Length; i++)
		{
			int key = (prefix << 8) | pixels[i];
			int code;
			if (table.TryGetValue(key, out code))
			{
				prefix = code;
				continue;
			}
			put(prefix, codeSize);
			if (next < 4096)
			{
				table[key] = next++;
				if (next > (1 << codeSize) && codeSize < 12)
					codeSize++;
			}
			else
			{
				// Once all 4096 codes are used, a Clear is written at the current width, and the
				// table and the 9-bit width start over.
				put(Clear, codeSize);
				table.Clear();
				codeSize = 9;
				next = End + 1;
			}
			prefix = pixels[i];
		}
		put(prefix, codeSize);
		if (next == (1 << codeSize) && codeSize < 12)
			codeSize++;
		put(End, codeSize);
		if (bitCount > 0)
			output.WriteByte((byte)bitBuffer);
		return output.ToArray();
	}
}
