// Stand-in for the Unity engine's Texture2D: a size and RGBA pixels; the screen reads as opaque black.
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		byte[] Pixels()
		{
			if (pixels == null || pixels.Length != width * height * 4) pixels = new byte[width * height * 4];
			return pixels;
		}

		public void Apply() { }

		public void Compress(bool highQuality) { }

		// Copies the rendered screen, which is blank: the rectangle becomes opaque black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			byte[] p = Pixels();
			for (int y = destY; y < destY + (int)source.height && y < height; y++)
				for (int x = destX; x < destX + (int)source.width && x < width; x++)
				{
					if (x < 0 || y < 0) continue;
					int i = (y * width + x) * 4;
					p[i] = p[i + 1] = p[i + 2] = 0;
					p[i + 3] = 255;
				}
		}

		public byte[] EncodeToPNG() { return Codec.EncodePng(width, height, Pixels()); }

		// Takes the PNG's or JPEG's size; the picture itself is not decoded.
		public bool LoadImage(byte[] data)
		{
			if (!Codec.ImageSize(data, out int w, out int h)) return false;
			width = w;
			height = h;
			pixels = null;
			return true;
		}
	}
}
