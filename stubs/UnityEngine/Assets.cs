// Stand-in for Unity's asset types (TextAsset, Sprite, AudioClip, Texture2D) and their loading from Assets/Resources.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public class Sprite : Object
	{
		internal int m_widthPx, m_heightPx;

		public const float PixelsPerUnit = 100;

		// The size in world units at 100 pixels a unit, centred on the pivot.
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_widthPx / PixelsPerUnit, m_heightPx / PixelsPerUnit, 0)); } }

		// Host: a blank sprite of the given pixel size.
		public static Sprite Create(int widthPx, int heightPx, string name)
		{
			return new Sprite { m_widthPx = widthPx, m_heightPx = heightPx, name = name };
		}
	}

	public class AudioClip : Object { }

	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// There is no renderer: the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		// A valid PNG of the texture's size, every pixel opaque black.
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
			var header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;  // bit depth
			header[9] = 2;  // colour type RGB
			Chunk(png, "IHDR", header);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + width * 3];  // filter byte 0, then black pixels
				for (int y = 0; y < height; y++) z.Write(row);
			}
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var len = new byte[4];
			BigEndian(len, 0, (uint)data.Length);
			s.Write(len);
			var body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body);
			var crc = new byte[4];
			BigEndian(crc, 0, Crc32(body));
			s.Write(crc);
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static uint[] s_crcTable;

		static uint Crc32(byte[] data)
		{
			if (s_crcTable == null)
			{
				var table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				s_crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in data) crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	internal static class AssetLoader
	{
		// Reads Assets/Resources/<path>.<ext> for the asked type; null when the file is absent.
		internal static Object Load(string path, Type type)
		{
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(basePath + ".txt"))
				return new TextAsset(File.ReadAllText(basePath + ".txt")) { name = name };
			if (type.IsAssignableFrom(typeof(Sprite)) && File.Exists(basePath + ".png"))
			{
				ReadPngSize(basePath + ".png", out int w, out int h);
				return Sprite.Create(w, h, name);
			}
			if (type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(basePath + ".wav"))
				return new AudioClip { name = name };
			return null;
		}

		// Width and height from the IHDR chunk, which follows the 8-byte signature.
		static void ReadPngSize(string file, out int width, out int height)
		{
			var head = new byte[24];
			using (var f = File.OpenRead(file)) f.ReadAtLeast(head, head.Length, false);
			width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
			height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
		}
	}
}
