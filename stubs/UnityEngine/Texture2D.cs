// Stand-in for Unity's Texture2D: a blank image of the asked size; EncodeToPNG gives a valid PNG of it.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public sealed class Texture2D : Object
	{
		readonly int width;
		readonly int height;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			// Nothing is rendered: the screen is blank.
		}

		public void Apply()
		{
			// No graphics card to upload to.
		}

		// An 8-bit RGB PNG, every pixel black.
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 2;
			WriteChunk(png, "IHDR", header);
			var pixels = new MemoryStream();
			using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal))
			{
				zlib.Write(new byte[height * (1 + width * 3)]);
			}
			WriteChunk(png, "IDAT", pixels.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			var length = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(length, data.Length);
			byte[] type_and_data = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, type_and_data, 0);
			data.CopyTo(type_and_data, 4);
			var crc = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(crc, Crc32(type_and_data));
			png.Write(length);
			png.Write(type_and_data);
			png.Write(crc);
		}

		static uint Crc32(byte[] bytes)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in bytes)
			{
				crc ^= b;
				for (int k = 0; k < 8; ++k)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			return ~crc;
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}
}
