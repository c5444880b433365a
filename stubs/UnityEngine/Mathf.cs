// Stand-in for the Unity engine (not the engine): the Mathf functions this project uses, with real math.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float math.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180.0f;

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

		/// <summary>
		/// 1 for zero and positive values, -1 for negative ones.
		/// </summary>
		public static float Sign(float f) { return (f >= 0.0f) ? 1.0f : -1.0f; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		static readonly int[] Perm = MakePermutation();

		/// <summary>
		/// A fixed shuffle of 0..255, repeated once so that corner lookups need no wrap.
		/// </summary>
		static int[] MakePermutation()
		{
			int[] p = new int[512];
			Random random = new Random(1);

			for (int i = 0; i < 256; i++)
				p[i] = i;
			for (int i = 255; i > 0; i--)
			{
				int j = random.Next(i + 1);
				int t = p[i];
				p[i] = p[j];
				p[j] = t;
			}
			for (int i = 0; i < 256; i++)
				p[256 + i] = p[i];
			return p;
		}

		static float Fade(float t) { return t * t * t * (t * (t * 6.0f - 15.0f) + 10.0f); }

		static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

		/// <summary>
		/// Dot product of the corner's gradient (one of eight directions) with the offset (x, y).
		/// </summary>
		static float Grad(int hash, float x, float y)
		{
			switch (hash & 7)
			{
			case 0: return x + y;
			case 1: return -x + y;
			case 2: return x - y;
			case 3: return -x - y;
			case 4: return x;
			case 5: return -x;
			case 6: return y;
			default: return -y;
			}
		}

		/// <summary>
		/// 2D gradient noise in [0, 1]: smooth, deterministic, and 0.5 at every whole-number point.
		/// </summary>
		public static float PerlinNoise(float x, float y)
		{
			float fx = (float)Math.Floor(x);
			float fy = (float)Math.Floor(y);
			int xi = (int)fx & 255;
			int yi = (int)fy & 255;
			float xf = x - fx;
			float yf = y - fy;
			float u = Fade(xf);
			float v = Fade(yf);

			float bottom = Lerp(Grad(Perm[Perm[xi] + yi], xf, yf), Grad(Perm[Perm[xi + 1] + yi], xf - 1.0f, yf), u);
			float top = Lerp(Grad(Perm[Perm[xi] + yi + 1], xf, yf - 1.0f), Grad(Perm[Perm[xi + 1] + yi + 1], xf - 1.0f, yf - 1.0f), u);

			return Clamp((Lerp(bottom, top, v) + 1.0f) * 0.5f, 0.0f, 1.0f);
		}
	}
}
