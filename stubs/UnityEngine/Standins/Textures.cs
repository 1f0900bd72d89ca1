// Stand-in for the engine's textures, render textures and web cameras: sizes only, no pixels; image files are read for their size alone. See README.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		byte[] mBytes;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public void Apply()
		{
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			mBytes = null;
		}

		// Takes the size from a PNG or JPEG header and keeps the file; false (texture unchanged) for anything else.
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data == null || data.Length < 11)
			{
				return false;
			}
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			else if (data[0] == 0xFF && data[1] == 0xD8)
			{
				// Walks the JPEG segments up to the frame header (SOF0..SOF15 except DHT, JPG and DAC).
				for (int i = 2; i + 8 < data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
				{
					int m = data[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = data[i + 5] << 8 | data[i + 6];
						w = data[i + 7] << 8 | data[i + 8];
						break;
					}
				}
			}
			if (w <= 0 || h <= 0)
			{
				return false;
			}
			width = w;
			height = h;
			mBytes = data;
			return true;
		}

		// No real encoder: a loaded JPEG comes back as it was, anything else as a bare header that LoadImage reads back.
		public byte[] EncodeToJPG(int quality)
		{
			if (mBytes != null && mBytes[0] == 0xFF)
			{
				return (byte[])mBytes.Clone();
			}
			return new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 17, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0, 0xFF, 0xD9 };
		}
	}

	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public struct WebCamDevice
	{
		public string name { get; }
		public bool isFrontFacing { get; }
	}

	// There is no camera device: devices is empty and Play shows nothing.
	public sealed class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices
		{
			get { return new WebCamDevice[0]; }
		}

		public string deviceName { get; set; }

		public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS)
		{
			width = requestedWidth;
			height = requestedHeight;
		}

		public void Play()
		{
		}
	}
}
