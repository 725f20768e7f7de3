// Stand-in for the Unity engine: the PNG writer and reader behind Texture2D.EncodeToPNG and
// LoadImage (8-bit, non-interlaced; zlib through System.IO.Compression).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Writes pixel arrays as a PNG, made of the signature, IHDR, one zlib IDAT with every row
	/// unfiltered, and IEND, each chunk closed by a CRC-32 from a table built once. Decoding joins
	/// all IDAT chunks, undoes each row's filter against the row above, expands grey, palette with
	/// tRNS alpha, and grey-alpha to Color32, and flips the rows. It returns null on a bad
	/// signature, a truncated chunk, an unsupported depth or colour type, a missing palette or
	/// short data.
	/// </summary>
	internal static class Png
	{
		static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static readonly uint[] crcTable = MakeCrcTable();

		static uint[] MakeCrcTable()
		{
			var t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}
		static uint Crc(byte[] type, byte[] data)
		{
			uint c = 0xFFFFFFFFu;
			foreach (byte b in type) c = crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
			foreach (byte b in data) c = crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFFu;
		}
		static void BigEndian(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static uint BigEndian(byte[] d, int at) { return (uint)(d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			BigEndian(s, (uint)data.Length); s.Write(t, 0, 4); s.Write(data, 0, data.Length); BigEndian(s, Crc(t, data));
		}

		/// <summary>pixels run from the bottom row up (Unity's order); PNG rows run from the top.</summary>
		internal static byte[] Encode(Color32[] pixels, int width, int height, bool alpha)
		{
			int bpp = alpha ? 4 : 3;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + width * bpp];
				for (int y = height - 1; y >= 0; y--)
				{
					for (int x = 0; x < width; x++)
					{
						Color32 p = pixels[y * width + x];
						int o = 1 + x * bpp;
						row[o] = p.r; row[o + 1] = p.g; row[o + 2] = p.b;
						if (alpha) row[o + 3] = p.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			var header = new MemoryStream();
			BigEndian(header, (uint)width); BigEndian(header, (uint)height);
			header.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
			var png = new MemoryStream();
			png.Write(signature, 0, signature.Length);
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>The pixels (bottom row first) of an 8-bit grey, RGB, palette, grey+alpha or RGBA PNG; null for anything else.</summary>
		internal static Color32[] Decode(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d == null || d.Length < 33) return null;
			for (int i = 0; i < 8; i++) if (d[i] != signature[i]) return null;
			int colorType = -1;
			byte[] palette = null, alphas = null;
			var idat = new MemoryStream();
			for (int pos = 8; pos + 12 <= d.Length;)
			{
				int len = (int)BigEndian(d, pos);
				string type = Encoding.ASCII.GetString(d, pos + 4, 4);
				int at = pos + 8;
				if (len < 0 || at + len > d.Length) return null;
				if (type == "IHDR")
				{
					width = (int)BigEndian(d, at); height = (int)BigEndian(d, at + 4);
					if (d[at + 8] != 8 || d[at + 12] != 0) return null;
					colorType = d[at + 9];
				}
				else if (type == "PLTE") { palette = new byte[len]; Array.Copy(d, at, palette, 0, len); }
				else if (type == "tRNS") { alphas = new byte[len]; Array.Copy(d, at, alphas, 0, len); }
				else if (type == "IDAT") idat.Write(d, at, len);
				else if (type == "IEND") break;
				pos = at + len + 4;
			}
			int bpp = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
			if (bpp == 0 || width <= 0 || height <= 0 || colorType == 3 && palette == null) return null;
			int stride = width * bpp;
			var data = new byte[height * (stride + 1)];
			idat.Position = 0;
			using (var z = new ZLibStream(idat, CompressionMode.Decompress))
			{
				int got = 0, n;
				while (got < data.Length && (n = z.Read(data, got, data.Length - got)) > 0) got += n;
				if (got < data.Length) return null;
			}
			var prev = new byte[stride];
			var cur = new byte[stride];
			var pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
			{
				int filter = data[y * (stride + 1)];
				Array.Copy(data, y * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
					int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
					cur[i] = (byte)(cur[i] + add);
				}
				for (int x = 0; x < width; x++)
				{
					int o = x * bpp;
					Color32 p;
					switch (colorType)
					{
						case 0: p = new Color32(cur[o], cur[o], cur[o], 255); break;
						case 2: p = new Color32(cur[o], cur[o + 1], cur[o + 2], 255); break;
						case 3:
							int k = cur[o];
							p = 3 * k + 2 < palette.Length ? new Color32(palette[3 * k], palette[3 * k + 1], palette[3 * k + 2], alphas != null && k < alphas.Length ? alphas[k] : (byte)255) : new Color32(0, 0, 0, 255);
							break;
						case 4: p = new Color32(cur[o], cur[o], cur[o], cur[o + 1]); break;
						default: p = new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]); break;
					}
					pixels[(height - 1 - y) * width + x] = p;
				}
				byte[] t = prev; prev = cur; cur = t;
			}
			return pixels;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
	}
}
