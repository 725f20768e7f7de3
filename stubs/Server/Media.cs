// Stand-in for the game's web API server: the files it hands out (package zips, videos, images), made at run time.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace GameApiServer;

public static class Media
{
	public static string Md5(byte[] data) => Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();

	/// <summary>Zips a folder under one top folder named <paramref name="top"/> (the client strips that first level).
	/// Folder entries come before the files inside them; fixed times keep the md5 the same from run to run.
	/// <paramref name="extra"/> adds files made at run time (name in the folder, bytes) after the folder's own.</summary>
	public static byte[] Zip(string folder, string top, IDictionary<string, byte[]> extra = null)
	{
		var stamp = new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero);
		using var ms = new MemoryStream();
		using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
		{
			zip.CreateEntry(top + "/").LastWriteTime = stamp;
			foreach (var dir in Directory.GetDirectories(folder, "*", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal))
				zip.CreateEntry(top + "/" + Path.GetRelativePath(folder, dir).Replace('\\', '/') + "/").LastWriteTime = stamp;
			foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				var entry = zip.CreateEntry(top + "/" + Path.GetRelativePath(folder, file).Replace('\\', '/'), CompressionLevel.Optimal);
				entry.LastWriteTime = stamp;
				using var s = entry.Open();
				var bytes = File.ReadAllBytes(file);
				s.Write(bytes, 0, bytes.Length);
			}
			foreach (var kv in extra ?? new Dictionary<string, byte[]>())
			{
				var entry = zip.CreateEntry(top + "/" + kv.Key, CompressionLevel.Optimal);
				entry.LastWriteTime = stamp;
				using var s = entry.Open();
				s.Write(kv.Value, 0, kv.Value.Length);
			}
		}
		return ms.ToArray();
	}

	/// <summary>A minimal MP4: ftyp, moov/mvhd giving the duration (timescale 1000), and a free box naming the clip.</summary>
	public static byte[] Mp4(double seconds, string label)
	{
		var mvhd = new List<byte>();
		mvhd.AddRange(new byte[4]);                       // version 0, flags
		mvhd.AddRange(U32(0)); mvhd.AddRange(U32(0));      // creation, modification
		mvhd.AddRange(U32(1000));                          // timescale
		mvhd.AddRange(U32((uint)Math.Round(seconds * 1000)));
		mvhd.AddRange(U32(0x00010000));                    // rate 1.0
		mvhd.AddRange(new byte[] { 1, 0 });                // volume 1.0
		mvhd.AddRange(new byte[10]);                       // reserved
		foreach (var m in new uint[] { 0x10000, 0, 0, 0, 0x10000, 0, 0, 0, 0x40000000 }) mvhd.AddRange(U32(m));
		mvhd.AddRange(new byte[24]);                       // pre_defined
		mvhd.AddRange(U32(2));                             // next track id
		var ftyp = Encoding.ASCII.GetBytes("isom").Concat(U32(0x200)).Concat(Encoding.ASCII.GetBytes("isomiso2mp41")).ToArray();
		return Box("ftyp", ftyp).Concat(Box("moov", Box("mvhd", mvhd.ToArray()))).Concat(Box("free", Encoding.UTF8.GetBytes(label))).ToArray();
	}

	/// <summary>A plain RGB PNG of one colour, the colour taken from the name.</summary>
	public static byte[] SolidPng(int w, int h, string name)
	{
		var c = MD5.HashData(Encoding.UTF8.GetBytes(name));
		return Png(w, h, (x, y) => (c[0], c[1], c[2]));
	}

	/// <summary>A stand-in for a QR code picture: a 25x25 module grid (4 px each, 2 modules of margin) with the three
	/// finder squares, the other modules set from the SHA-256 of the link. Not a decodable QR code.</summary>
	public static byte[] QrPng(string link)
	{
		var bits = SHA256.HashData(Encoding.UTF8.GetBytes(link ?? string.Empty));
		const int n = 25, margin = 2, scale = 4;
		bool Finder(int x, int y, int ox, int oy)
		{
			int dx = x - ox, dy = y - oy;
			if (dx < 0 || dy < 0 || dx > 6 || dy > 6) return false;
			return dx == 0 || dy == 0 || dx == 6 || dy == 6 || (dx >= 2 && dx <= 4 && dy >= 2 && dy <= 4);
		}
		bool Dark(int x, int y)
		{
			if (x < 0 || y < 0 || x >= n || y >= n) return false;
			bool inFinder = (x < 8 && y < 8) || (x >= n - 8 && y < 8) || (x < 8 && y >= n - 8);
			if (inFinder) return Finder(x, y, 0, 0) || Finder(x, y, n - 7, 0) || Finder(x, y, 0, n - 7);
			int i = (y * n + x) % (bits.Length * 8);
			return (bits[i / 8] >> (i % 8) & 1) == 1;
		}
		int size = (n + 2 * margin) * scale;
		return Png(size, size, (x, y) => Dark(x / scale - margin, y / scale - margin) ? ((byte)0, (byte)0, (byte)0) : ((byte)255, (byte)255, (byte)255));
	}

	static byte[] Png(int w, int h, Func<int, int, (byte r, byte g, byte b)> pixel)
	{
		var raw = new byte[h * (w * 3 + 1)];
		for (int y = 0, i = 0; y < h; y++)
		{
			raw[i++] = 0; // filter: none
			for (int x = 0; x < w; x++) { var p = pixel(x, y); raw[i++] = p.r; raw[i++] = p.g; raw[i++] = p.b; }
		}
		using var z = new MemoryStream();
		using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
		var ihdr = U32((uint)w).Concat(U32((uint)h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray();
		return new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }
			.Concat(Chunk("IHDR", ihdr)).Concat(Chunk("IDAT", z.ToArray())).Concat(Chunk("IEND", Array.Empty<byte>())).ToArray();
	}

	static byte[] Box(string type, byte[] body) => U32((uint)(body.Length + 8)).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();

	static byte[] Chunk(string type, byte[] data)
	{
		var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		return U32((uint)data.Length).Concat(td).Concat(U32(Crc32(td))).ToArray();
	}

	static uint Crc32(byte[] data)
	{
		uint crc = 0xFFFFFFFF;
		foreach (var b in data)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		return ~crc;
	}

	static byte[] U32(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
}
