// Stand-in for UnityEngine.Color (Unity engine, not rebuilt): real colour math (HSV included).
using System;
using System.Globalization;

namespace UnityEngine {
	[Serializable]
	public struct Color : IEquatable<Color> {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) {}

		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);
		public static Color clear => new Color(0f, 0f, 0f, 0f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
		public static Color red => new Color(1f, 0f, 0f, 1f);
		public static Color green => new Color(0f, 1f, 0f, 1f);
		public static Color blue => new Color(0f, 0f, 1f, 1f);

		public static Color HSVToRGB(float H, float S, float V) {
			if (S == 0f) return new Color(V, V, V, 1f);
			if (V == 0f) return new Color(0f, 0f, 0f, 1f);
			float h6 = H * 6f, f = h6 - (float)Math.Floor(h6);
			int sector = ((int)Math.Floor(h6) % 6 + 6) % 6;
			float p = V * (1f - S), q = V * (1f - S * f), t = V * (1f - S * (1f - f));
			switch (sector) {
				case 0: return new Color(V, t, p, 1f);
				case 1: return new Color(q, V, p, 1f);
				case 2: return new Color(p, V, t, 1f);
				case 3: return new Color(p, q, V, 1f);
				case 4: return new Color(t, p, V, 1f);
				default: return new Color(V, p, q, 1f);
			}
		}

		public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V) {
			float r = rgbColor.r, g = rgbColor.g, b = rgbColor.b;
			if (b > g && b > r) Hsv(4f, b, r, g, out H, out S, out V);
			else if (g > r) Hsv(2f, g, b, r, out H, out S, out V);
			else Hsv(0f, r, g, b, out H, out S, out V);
		}

		static void Hsv(float offset, float dominant, float c1, float c2, out float H, out float S, out float V) {
			V = dominant;
			if (V == 0f) { H = 0f; S = 0f; return; }
			float diff = V - Math.Min(c1, c2);
			if (diff != 0f) { S = diff / V; H = offset + (c1 - c2) / diff; }
			else { S = 0f; H = offset + (c1 - c2); }
			H /= 6f;
			if (H < 0f) H += 1f;
		}

		public static bool operator ==(Color a, Color b) => (Vector4)a == (Vector4)b;
		public static bool operator !=(Color a, Color b) => !(a == b);
		public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
		public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

		public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}
}
