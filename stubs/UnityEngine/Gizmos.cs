// Stand-in for the Unity engine (not the engine): no renderer; each gizmo call writes one line to the console.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Editor drawing: the shape, its points or radius and the colour are printed.
	/// </summary>
	public static class Gizmos
	{
		public static Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		public static void DrawWireSphere(Vector3 center, float radius)
		{
			Console.WriteLine("Gizmo wire sphere at {0} radius {1:F3} {2}", center, radius, color);
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
			Console.WriteLine("Gizmo sphere at {0} radius {1:F3} {2}", center, radius, color);
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Console.WriteLine("Gizmo line from {0} to {1} {2}", from, to, color);
		}
	}
}
