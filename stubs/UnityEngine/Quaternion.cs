// Stand-in for the Unity engine (not the engine): the Quaternion struct with the members this project uses.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Rotation as a unit quaternion (x, y, z vector part, w scalar part).
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0.0f, 0.0f, 0.0f, 1.0f); } }

		/// <summary>
		/// Rotation about z, then about x, then about y, all world axes [deg].
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AboutAxis(Vector3.up, y) * AboutAxis(Vector3.right, x) * AboutAxis(new Vector3(0.0f, 0.0f, 1.0f), z);
		}

		/// <summary>
		/// Sets the rotation from angles about x, y and z [deg], applied in the order of Euler.
		/// </summary>
		public Vector3 eulerAngles
		{
			set { this = Euler(value.x, value.y, value.z); }
		}

		static Quaternion AboutAxis(Vector3 unit_axis, float deg_angle)
		{
			float half = deg_angle * Mathf.Deg2Rad * 0.5f;
			float sin = Mathf.Sin(half);

			return new Quaternion(unit_axis.x * sin, unit_axis.y * sin, unit_axis.z * sin, Mathf.Cos(half));
		}

		/// <summary>
		/// Rotation b followed by rotation a.
		/// </summary>
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		/// <summary>
		/// Rotates the vector: v + 2w(q x v) + 2q x (q x v), q being the vector part.
		/// </summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			Vector3 q = new Vector3(rotation.x, rotation.y, rotation.z);
			Vector3 t = 2.0f * Vector3.Cross(q, point);

			return point + rotation.w * t + Vector3.Cross(q, t);
		}
	}
}
