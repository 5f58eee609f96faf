// Stand-in for the engine's Texture, Texture2D and RenderTexture (UnityEngine): size, settings and pixels
// kept in memory; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGBHalf = 2, Default = 7 }
	public enum RenderTextureReadWrite { Default = 0, Linear = 1 }
	public enum TextureWrapMode { Repeat = 0 }

	public class Texture : Object
	{
		internal int m_Width = 4, m_Height = 4;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			m_Width = width; m_Height = height; format = textureFormat;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}
		internal Texture2D() : this(4, 4) { }

		public TextureFormat format { get; private set; }
		/// <summary>
		/// Each access builds a new 4x4 white texture, so two reads are different objects. The
		/// engine hands back one shared built-in texture.
		/// </summary>
		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.white)); return t; } }
		static Color[] Fill(int n, Color c) { var a = new Color[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }

		/// <summary>
		/// An array of the wrong length is copied only as far as both arrays reach, and any
		/// remaining pixels keep their old values. The engine reports an error when the pixel count
		/// does not match the texture.
		/// </summary>
		public void SetPixels(Color[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }
		/// <summary>
		/// This does nothing here. In the engine, it uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = new Color[width * height]; return true; }

		// reads the copied area from the active render target, which holds no pixels here: the area turns clear
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < m_Width && destY + y < m_Height) m_Pixels[(destY + y) * m_Width + destX + x] = Color.clear;
		}

		// takes the size from a PNG or JPEG header; pixels stay blank (no decoder here)
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }
		/// <summary>
		/// markNonReadable is ignored, so the texture stays readable. The engine makes the texture
		/// non-readable after loading when this is true.
		/// </summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (!ImageSize(data, out int w, out int h)) return false;
			Resize(w, h);
			return true;
		}

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return w > 0 && h > 0;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					int marker = d[i + 1], len = d[i + 2] << 8 | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) { h = d[i + 5] << 8 | d[i + 6]; w = d[i + 7] << 8 | d[i + 8]; return w > 0 && h > 0; }
					i += 2 + len;
				}
			}
			return false;
		}

		internal override void AfterClone() { m_Pixels = (Color[])m_Pixels.Clone(); }
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			m_Width = width; m_Height = height; this.depth = depth; this.format = format;
		}
		internal RenderTexture() : this(256, 256, 0) { }

		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public void Release() { }
	}
}
