// Stand-in for the Unity engine, written for this project: textures on real pixels (decode with StbImageSharp,
// encode with StbImageWriteSharp), RenderTexture and Graphics.Blit with scaling, ReadPixels.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each texture as a flat Color array with rows from the bottom. LoadImage and the
	/// encoders flip rows against the top-down image libraries. Blit fills a RenderTexture by
	/// bilinear sampling, and ReadPixels copies back out of RenderTexture.active.
	/// </summary>
	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		internal Color[] pixels = new Color[0];
		// bilinear sample at u, v in 0..1, rows from the bottom as in Unity
		internal Color Sample(float u, float v)
		{
			if (width == 0 || height == 0) return Color.clear;
			float x = Mathf.Clamp(u * width - 0.5f, 0, width - 1), y = Mathf.Clamp(v * height - 0.5f, 0, height - 1);
			int x0 = (int)x, y0 = (int)y, x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
			float fx = x - x0, fy = y - y0;
			Color a = Color.Lerp(pixels[y0 * width + x0], pixels[y0 * width + x1], fx);
			Color b = Color.Lerp(pixels[y1 * width + x0], pixels[y1 * width + x1], fx);
			return Color.Lerp(a, b, fy);
		}
		internal void Allocate(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public Texture2D(int width, int height) { Allocate(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { Allocate(width, height); this.format = format; }
		/// <summary>
		/// Builds a new texture on every read, whereas Unity returns one shared built-in texture.
		/// </summary>
		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.white)); return t; } }
		static Color[] Fill(int n, Color c) { var a = new Color[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }

		public bool LoadImage(byte[] data)
		{
			ImageResult img;
			try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Allocate(img.Width, img.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int s = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
				}
			return true;
		}
		byte[] Bytes(int comp)
		{
			var data = new byte[width * height * comp];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					int d = ((height - 1 - y) * width + x) * comp;
					data[d] = c.r; data[d + 1] = c.g; data[d + 2] = c.b;
					if (comp == 4) data[d + 3] = c.a;
				}
			return data;
		}
		public byte[] EncodeToJPG() { return EncodeToJPG(75); }
		public byte[] EncodeToJPG(int quality)
		{
			using (var ms = new MemoryStream())
			{
				new ImageWriter().WriteJpg(Bytes(3), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, quality);
				return ms.ToArray();
			}
		}
		public byte[] EncodeToPNG()
		{
			using (var ms = new MemoryStream())
			{
				new ImageWriter().WritePng(Bytes(4), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}
		/// <summary>
		/// Coordinates are always clamped here, whatever wrapMode says; Unity clamps or repeats
		/// them according to the wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public Color GetPixelBilinear(float u, float v) { return Sample(u, v); }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = pixels[(y + j) * width + x + i];
			return r;
		}
		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, pixels, colors.Length);
		}
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
		public Color32[] GetPixels32() { var r = new Color32[pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = pixels[i]; return r; }
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
		/// <summary>
		/// Empty because the pixel array is the only store, while Unity uploads the changed pixels
		/// to the GPU here.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int w, int h) { Allocate(w, h); return true; }
		public bool Resize(int w, int h, TextureFormat f, bool mip) { Allocate(w, h); format = f; return true; }
		/// <summary>Copies pixels from the active RenderTexture (RenderTexture.active) into this texture.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture rt = RenderTexture.active;
			// With no active RenderTexture nothing is copied, whereas Unity reads from the screen.
			if (rt == null) return;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (sx < rt.width && sy < rt.height && dx < width && dy < height) pixels[dy * width + dx] = rt.pixels[sy * rt.width + sx];
				}
		}
	}

	public enum RenderTextureFormat { ARGB32 = 0, Default = 7, DefaultHDR = 9 }
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTexture(int width, int height, int depth) { Allocate(width, height); this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
		/// <summary>
		/// Each call allocates a fresh texture and ReleaseTemporary does nothing, unlike Unity's
		/// pool of reusable temporaries.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture t) { }
		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }
	}

	public static class Graphics
	{
		/// <summary>Copies source into dest, scaled to dest's size (the material's effect is not rendered).</summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
			if (source == null) return;
			if (dest == null) return;
			for (int y = 0; y < dest.height; y++)
				for (int x = 0; x < dest.width; x++)
					dest.pixels[y * dest.width + x] = source.Sample((x + 0.5f) / dest.width, (y + 0.5f) / dest.height);
		}
		public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest); }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { Blit(source, dest); }
	}
}
