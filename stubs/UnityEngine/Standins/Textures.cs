// Stand-in for the engine's textures, render textures and web cameras: textures keep real pixels, cameras render none. See README.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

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

	// Keeps real pixels, four bytes (RGBA) each, rows from the top: ReadPixels copies them from the active render
	// texture, EncodeToJPG encodes them and LoadImage decodes a PNG or JPEG, handing on to StbImageWriteSharp and
	// StbImageSharp.
	public sealed class Texture2D : Texture
	{
		byte[] mPixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			mPixels = new byte[width * height * 4];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public void Apply()
		{
		}

		// The engine's rectangles start at the bottom left; the rows here start at the top. With no active render
		// texture the screen is read, which the stand-in leaves blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active ?? new RenderTexture(Screen.width, Screen.height, 0);
			for (int y = 0; y < (int)source.height; y++)
			{
				int fromRow = from.height - 1 - ((int)source.y + y);
				int toRow = height - 1 - (destY + y);
				int count = Math.Min((int)source.width, Math.Min(from.width - (int)source.x, width - destX)) * 4;
				if (fromRow >= 0 && toRow >= 0 && count > 0)
				{
					Buffer.BlockCopy(from.mPixels, (fromRow * from.width + (int)source.x) * 4, mPixels, (toRow * width + destX) * 4, count);
				}
			}
		}

		// False, with the texture unchanged, for data that is not a PNG or JPEG image.
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			width = image.Width;
			height = image.Height;
			mPixels = image.Data;
			return true;
		}

		public byte[] EncodeToJPG(int quality)
		{
			MemoryStream stream = new MemoryStream();
			new ImageWriter().WriteJpg(mPixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
			return stream.ToArray();
		}
	}

	// What a camera renders into: the stand-in renders nothing, so its pixels stay the blank frame it was made with.
	public sealed class RenderTexture : Texture
	{
		internal byte[] mPixels;

		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			mPixels = new byte[width * height * 4];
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
