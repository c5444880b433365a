using System;

namespace MiscMath
{
	/// <summary>
	/// Angle and difference helpers.
	/// </summary>
	public static class MathFnc
	{
		/// <summary>
		/// Difference to - from. For Deg it is the shortest signed turn, in [-180, 180], so 350 to
		/// 10 gives +20.
		/// </summary>
		/// <param name="value_type">Kind of both values.</param>
		/// <param name="from">Start value.</param>
		/// <param name="to">End value.</param>
		public static float GetDifferenceOfTwoValues(VtUnits value_type, float from, float to)
		{
			float diff = to - from;

			if (value_type == VtUnits.Deg)
				diff = NormalizeDeg_180_180(diff);

			return diff;
		}

		/// <summary>
		/// Angle brought into [0, 360).
		/// </summary>
		/// <param name="deg_angle">Angle [deg].</param>
		public static float NormalizeDeg_0_360(float deg_angle)
		{
			float angle = deg_angle % 360.0f;

			if (angle < 0.0f)
				angle += 360.0f;
			// A tiny negative angle rounds up to 360 when it is added.
			if (angle >= 360.0f)
				angle = 0.0f;

			return angle;
		}

		/// <summary>
		/// Angle brought into [-180, 180].
		/// </summary>
		/// <param name="deg_angle">Angle [deg].</param>
		public static float NormalizeDeg_180_180(float deg_angle)
		{
			float angle = NormalizeDeg_0_360(deg_angle);

			if (angle > 180.0f)
				angle -= 360.0f;

			return angle;
		}

		/// <summary>
		/// Radians to degrees.
		/// </summary>
		/// <param name="rad_angle">Angle [rad].</param>
		public static float ToDegrees(float rad_angle)
		{
			return rad_angle * VtConstants.RAD_TO_DEG;
		}

		/// <summary>
		/// Degrees to radians.
		/// </summary>
		/// <param name="deg_angle">Angle [deg].</param>
		public static float ToRadians(float deg_angle)
		{
			return deg_angle * VtConstants.DEG_TO_RAD;
		}
	}
}
