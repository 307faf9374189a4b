// Stand-in for Unity's Texture2D and Sprite: sizes kept, pixels always blank; PNGs are real files.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>
		/// Copies nothing, unlike Unity, which reads pixels from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
		public void Apply() { }

		public bool LoadImage(byte[] data)
		{
			// Reads only the size from a PNG header; Unity also decodes the pixels and accepts
			// JPG.
			if (data.Length < 24 || data[12] != 'I' || data[13] != 'H') return false;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 4]);
			byte[] head = new byte[13];
			WriteBigEndian(head, 0, width);
			WriteBigEndian(head, 4, height);
			head[8] = 8;
			head[9] = 6;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", head);
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			WriteBigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteBigEndian(b, 8 + data.Length, (int)~crc);
			s.Write(b);
		}

		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		static void WriteBigEndian(byte[] b, int i, int v)
		{
			b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v;
		}
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public Bounds bounds
		{
			get { return new Bounds(rect.size / pixelsPerUnit); }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			// The texture and pivot are dropped here, while Unity's sprite keeps both.
			return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
		}
	}
}
