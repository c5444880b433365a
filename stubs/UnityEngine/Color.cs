// Stand-in for the Unity engine (not the engine): the Color struct with the members this project uses.
namespace UnityEngine
{
	/// <summary>
	/// RGBA colour, each part in 0..1.
	/// </summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green { get { return new Color(0.0f, 1.0f, 0.0f, 1.0f); } }
		public static Color blue { get { return new Color(0.0f, 0.0f, 1.0f, 1.0f); } }

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
