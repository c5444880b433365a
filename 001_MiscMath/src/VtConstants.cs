using System;

namespace MiscMath
{
	/// <summary>
	/// Axis numbers and angle unit factors.
	/// </summary>
	public static class VtConstants
	{
		/// <summary>
		/// Axis numbers for RotateMatrixRad and RotateCSRad; any other value rotates about nothing.
		/// </summary>
		public const int X_AXIS = 0;
		public const int Y_AXIS = 1;
		public const int Z_AXIS = 2;

		public const float DEG_TO_RAD = (float)(Math.PI / 180.0);
		public const float RAD_TO_DEG = (float)(180.0 / Math.PI);
	}
}
