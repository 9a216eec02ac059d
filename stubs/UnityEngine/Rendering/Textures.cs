// Stand-in for UnityEngine's Texture, Texture2D, TextureFormat, RenderTexture and Sprite (Unity is not available
// here): textures keep their size and a Texture2D its pixels; nothing is ever drawn, so ReadPixels reads blank (opaque
// black) pixels, and EncodeToPNG writes a real PNG of the pixels.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		readonly TextureFormat format;
		/// <summary>RGBA, four bytes a pixel, rows from the bottom as in Unity.</summary>
		readonly byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width; this.height = height; format = textureFormat;
			pixels = new byte[width * height * 4];
		}

		/// <summary>Copies the source rectangle of the screen (or of RenderTexture.active) to (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = Mathf.Min((int)source.width, width - destX), h = Mathf.Min((int)source.height, height - destY);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int i = ((destY + y) * width + destX + x) * 4;
					pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
					pixels[i + 3] = 255;
				}
		}

		/// <summary>The pixels live only here, so there is nothing to upload.</summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			int ch = format == TextureFormat.RGB24 ? 3 : 4;
			var idat = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + width * ch];
				for (int y = height - 1; y >= 0; y--)
				{
					for (int x = 0; x < width; x++) Buffer.BlockCopy(pixels, (y * width + x) * 4, row, 1 + x * ch, ch);
					z.Write(row, 0, row.Length);
				}
			}
			var ihdr = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(ihdr, width);
			BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), height);
			ihdr[8] = 8;
			ihdr[9] = (byte)(ch == 3 ? 2 : 6);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			chunk(png, "IHDR", ihdr);
			chunk(png, "IDAT", idat.ToArray());
			chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			var tail = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(tail, ~crc(crc(0xFFFFFFFFu, head.AsSpan(4)), data));
			s.Write(head); s.Write(data); s.Write(tail);
		}

		static uint crc(uint c, ReadOnlySpan<byte> bytes)
		{
			foreach (var b in bytes)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
			}
			return c;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		/// <summary>The render texture that ReadPixels reads from; null is the screen.</summary>
		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { texture = texture, rect = rect, name = texture.name };
	}
}
