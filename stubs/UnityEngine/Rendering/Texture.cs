// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, Sprite and ImageConversion (Unity engine, not
// rebuilt): a Texture2D holds real pixels (row 0 at the bottom, as Unity); JPG encode and PNG/JPG decode are handed on
// to StbImageWriteSharp and StbImageSharp; a render or screen read gives blank pixels.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object {
		internal int w, h;
		public int width => w;
		public int height => h;
	}

	public class Texture2D : Texture {
		Color32[] pixels = new Color32[0];
		TextureFormat fmt = TextureFormat.RGBA32;
		Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { fmt = textureFormat; Reset(width, height); name = ""; }

		internal void Reset(int width, int height) { w = width; h = height; pixels = new Color32[width * height]; Fill(0, 0, width, height, Color.clear); }
		internal bool HasAlpha => fmt != TextureFormat.RGB24;
		void Fill(int x, int y, int bw, int bh, Color c) {
			for (int j = Math.Max(0, y); j < Math.Min(h, y + bh); j++)
				for (int i = Math.Max(0, x); i < Math.Min(w, x + bw); i++) SetPixel(i, j, c);
		}
		// Outside coordinates repeat, as the default wrap mode.
		public Color GetPixel(int x, int y) => w == 0 || h == 0 ? Color.clear : (Color)pixels[Wrap(y, h) * w + Wrap(x, w)];
		static int Wrap(int v, int n) => ((v % n) + n) % n;
		public void SetPixel(int x, int y, Color color) {
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			Color32 c = color;
			if (!HasAlpha) c.a = 255;
			pixels[y * w + x] = c;
		}
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
			var block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}
		public void SetPixels(Color[] colors) {
			if (colors.Length < w * h) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++) SetPixel(i, j, colors[j * w + i]);
		}
		// Pixels live on the CPU side only: nothing to upload.
		public void Apply() { }
		// Reads the active RenderTexture or the screen: nothing is drawn, so the read pixels are blank.
		public void ReadPixels(Rect source, int destX, int destY) => Fill(destX, destY, (int)source.width, (int)source.height, Color.clear);

		internal byte[] Bytes(int comps) {
			var data = new byte[w * h * comps];
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++) {
					var c = pixels[(h - 1 - j) * w + i];
					int o = (j * w + i) * comps;
					data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b;
					if (comps == 4) data[o + 3] = c.a;
				}
			return data;
		}
		internal void Load(ImageResult img, bool alpha) {
			fmt = alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			w = img.Width; h = img.Height; pixels = new Color32[w * h];
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++) {
					int o = (j * w + i) * 4;
					pixels[(h - 1 - j) * w + i] = new Color32(img.Data[o], img.Data[o + 1], img.Data[o + 2], alpha ? img.Data[o + 3] : (byte)255);
				}
		}
	}

	public static class ImageConversion {
		public static byte[] EncodeToJPG(this Texture2D tex) => EncodeToJPG(tex, 75);
		public static byte[] EncodeToJPG(this Texture2D tex, int quality) {
			using var s = new MemoryStream();
			new ImageWriter().WriteJpg(tex.Bytes(3), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlue, s, Mathf.Clamp(quality, 1, 100));
			return s.ToArray();
		}
		public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
		// PNG/JPG (and the other formats the decoder knows) replace the texture's size and pixels; other data: false.
		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) {
			if (data == null || data.Length == 0) return false;
			try {
				var img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				tex.Load(img, img.SourceComp == StbImageSharp.ColorComponents.RedGreenBlueAlpha || img.SourceComp == StbImageSharp.ColorComponents.GreyAlpha);
				return true;
			} catch (Exception) { return false; }
		}
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) { w = width; h = height; name = ""; }
		public static RenderTexture active { get; set; }
	}

	public sealed class Sprite : Object {
		Sprite() { }
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, name = "" };
	}
}
