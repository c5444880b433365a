using System;
using UnityEngine;

namespace MiscMath
{
	/// <summary>
	/// 3D  coordinate system.
	/// </summary>
	[System.Serializable]
	public class FentatixCS
	{
		/// <summary>
		/// The three axes are the columns of the rotation matrix that maps local coordinates to
		/// global ones. Converting from global to local uses dot products, which is the transpose
		/// of that matrix. That inverse only holds while the axes stay unit length and mutually
		/// perpendicular, so setters that take raw vectors must be given such a set.
		/// </summary>
		public Vector3 m_base_x;	//orientation of coordinate system axes; points in ankle coordimate system
		public Vector3 m_base_y;
		public Vector3 m_base_z;

		public Vector3 m_offset;	//position of coordinate system

		/// <summary>
		///  Default constructor. Attributes are set to default values.
		/// </summary>
		public FentatixCS()
		{
			m_base_x.Set(1.0f, 0.0f, 0.0f);
			m_base_y.Set(0.0f, 1.0f, 0.0f);
			m_base_z.Set(0.0f, 0.0f, 1.0f);
			m_offset.Set(0.0f, 0.0f, 0.0f);
		}

		/// <summary>
		///  Constructor. x,y,z coordinate system attributes and position are set according to parameters.
		/// </summary>
		/// <param name="base_x">X axis orientation.</param>
		/// <param name="base_y">Y axis orientation.</param>
		/// <param name="base_z">Z axis orientation.</param>
		/// <param name="offset">Position.</param>
		public FentatixCS(Vector3 base_x, Vector3 base_y, Vector3 base_z, Vector3 offset)
		{
			m_base_x = base_x;
			m_base_y = base_y;
			m_base_z = base_z;
			m_offset = offset;
		}


		/// <summary>
		///  Constructor. x,y,z coordinate system attributes and position are set according to parameters.
		/// </summary>
		/// <param name="cs">Coordinate system.</param>
		public FentatixCS(FentatixCS cs)
		{
			// This copies the values of the other frame, so later changes to either frame do not
			// affect the other.
			Set(cs.Get_X_BasisVector(), cs.Get_Y_BasisVector(), cs.Get_Z_BasisVector(), cs.GetPosition());
		}


		/// <summary>
		///  Sets x,y,z coordinate system attributes and position according to parameters.
		/// </summary>
		/// <param name="cs">FentatixCS.</param>
		public void Set(FentatixCS cs)
		{
			Set(cs.Get_X_BasisVector(), cs.Get_Y_BasisVector(), cs.Get_Z_BasisVector(), cs.GetPosition());
		}


		/// <summary>
		///  Sets x,y,z coordinate system attributes and position according to parameters.
		/// </summary>
		/// <param name="base_x">Base x.</param>
		/// <param name="base_y">Base y.</param>
		/// <param name="base_z">Base z.</param>
		/// <param name="offset">Offset.</param>
		public void Set(Vector3 base_x, Vector3 base_y, Vector3 base_z, Vector3 offset)
		{
			m_base_x = base_x;
			m_base_y = base_y;
			m_base_z = base_z;
			m_offset = offset;
		}

		/// <summary>
		/// Sets the heading.
		/// </summary>
		/// <param name="heading">Heading [deg].</param>
		public void SetHeading(float heading)
		{
			// The rotation is about the global Y axis and is applied before the existing
			// orientation, so the whole frame turns about vertical. Only the heading changes;
			// pitch and roll are kept.
			RotateMatrixDeg(VtConstants.Y_AXIS, MathFnc.GetDifferenceOfTwoValues(VtUnits.Deg, GetHeading(), heading));
		}


		/// <summary>
		/// Set orientation.
		/// </summary>
		/// <param name="base_x">Base_x.</param>
		/// <param name="base_y">Base_y.</param>
		/// <param name="base_z">Base_z.</param>
		public void SetOrientation(Vector3 base_x, Vector3 base_y, Vector3 base_z)
		{
			m_base_x = base_x;
			m_base_y = base_y;
			m_base_z = base_z;
		}


		/// <summary>
		/// Resets the orientation.
		/// </summary>
		public void ResetOrientation()
		{
			m_base_x.Set(1.0f, 0.0f, 0.0f);
			m_base_y.Set(0.0f, 1.0f, 0.0f);
			m_base_z.Set(0.0f, 0.0f, 1.0f);
		}


		/// <summary>
		///  Sets x,y,z coordinate system attribute orientation.
		/// </summary>
		/// <param name="rotx">Rotate around x axis [deg].</param>
		/// <param name="roty">Rotate around y axis [deg].</param>
		/// <param name="rotz">Rotate around z axis [deg].</param>
		public void SetOrientationEuler(float rotx, float roty, float rotz)
		{
			// The orientation is rebuilt from the identity, so any previous orientation is
			// discarded rather than added to.
			ResetOrientation();
			// Each rotation is about a global axis and is applied on top of the previous ones. The
			// order Z, then X, then Y gives Ry*Rx*Rz. GetOrientationEuler undoes the rotations in
			// exactly the reverse order, and Unity's eulerAngles uses the same Z, X, Y convention.
			// Reordering these calls breaks both.
			RotateMatrixDeg(VtConstants.Z_AXIS, rotz);
			RotateMatrixDeg(VtConstants.X_AXIS, rotx);
			RotateMatrixDeg(VtConstants.Y_AXIS, roty);
		}


		/// <summary>
		///  Sets x,y,z coordinate system attribute orientation.
		/// </summary>
		/// <param name="heading">Heading [deg].</param>
		/// <param name="pitch">Pitch [deg].</param>
		/// <param name="roll">Roll [deg].</param>
		public void SetOrientationHPR(float heading, float pitch, float roll)
		{
			ResetOrientation();

			// Roll and pitch are negated relative to the Euler angles, and heading is not.
			// GetOrientationHPR applies the same sign mapping in reverse.
			RotateMatrixDeg(VtConstants.Z_AXIS, -roll);
			RotateMatrixDeg(VtConstants.X_AXIS, -pitch);
			RotateMatrixDeg(VtConstants.Y_AXIS, heading);
		}


		/// <summary>
		///  Sets x,y,z coordinate system attribute orientation.
		/// </summary>
		/// <param name="heading">Heading [deg].</param>
		public void SetOrientationH(float heading)
		{
			ResetOrientation();
			RotateMatrixDeg(VtConstants.Y_AXIS, heading);
		}


		/// <summary>
		///  Sets x,y,z coordinate system attribute orientation.
		/// </summary>
		/// <param name="pitch">Pitch [deg].</param>
		public void SetOrientationP(float pitch)
		{
			ResetOrientation();
			RotateMatrixDeg(VtConstants.X_AXIS, -pitch);
		}


		/// <summary>
		///  Sets x,y,z coordinate system attribute orientation.
		/// </summary>
		/// <param name="roll">Roll [deg].</param>
		public void SetOrientationR(float roll)
		{
			ResetOrientation();
			RotateMatrixDeg(VtConstants.Z_AXIS, -roll);
		}


		/// <summary>
		///  Sets position.
		/// </summary>
		/// <param name="offset">Point position.</param>
		public void SetOffset(Vector3 offset)
		{
			m_offset = offset;
		}


		/// <summary>
		///  Sets position.
		/// </summary>
		/// <param name="pos">Point position.</param>
		public void SetPosition(Vector3 pos)
		{
			m_offset = pos;
		}


		/// <summary>
		///  Sets position.
		/// </summary>
		/// <param name="x">X position.</param>
		/// <param name="y">Y position.</param>
		/// <param name="z">Z position.</param>
		public void SetPosition(float x, float y, float z)
		{
			m_offset.Set(x, y, z);
		}


		/// <summary>
		///  Sets position.
		/// </summary>
		/// <param name="x">X position.</param>
		/// <param name="y">Y position.</param>
		/// <param name="z">Z position.</param>
		public void SetOffset(float x, float y, float z)
		{
			m_offset.Set(x, y, z);
		}


		/// <summary>
		///  Moves coordinate system origin.
		/// </summary>
		/// <param name="shift">Vector3 coordinate system moves with according to over.</param>
		public void Move(Vector3 shift)
		{
			m_offset += shift;
		}


		/// <summary>
		///  Moves coordinate system origin by a shift given in local coordinates. Same as TranslateLocal.
		/// </summary>
		/// <param name="shift">Shift coordinate system moves according to over.</param>
		public void MoveLocal(Vector3 shift)
		{
			m_offset += VectorFromLocalToGlobal(shift);
		}


		/// <summary>
		///  Same as Move.
		/// </summary>
		/// <param name="shift">Translation.</param>
		public void Translate(Vector3 shift)
		{
			m_offset += shift;
		}


		/// <summary>
		/// Same as MoveLocal.
		/// </summary>
		/// <param name="shift">Translate local.</param>
		public void TranslateLocal(Vector3 shift)
		{
			m_offset += VectorFromLocalToGlobal(shift);
		}


		/// <summary>
		///  Sets orientation of coordinate system so that z axis points towards target.
		/// </summary>
		/// <param name="target">Target point.</param>
		public bool SetOrientationToPoint(Vector3 target)
		{
			Vector3 base_z;

			// If the target coincides with the origin, the direction is zero-length and Normalize
			// returns a zero vector.
			base_z = target - m_offset;
			base_z.Normalize();
			m_base_z = base_z;

			// When z is almost vertical, its cross product with up has near-zero length and cannot
			// give a usable x axis. In that case a fixed frame is used instead.
			if (System.Math.Abs(base_z.y) < 0.999999)
			{
				// up x z yields an x axis that stays horizontal, so the frame has no roll. y = z x
				// x then completes a right-handed frame in Unity's axis convention.
				m_base_x = Vector3.Cross(Vector3.up, m_base_z);
				m_base_x.Normalize();

				m_base_y = Vector3.Cross(m_base_z, m_base_x);
				m_base_y.Normalize();

				return true;
			}
			else
			{
				// Fallback case: z is set to straight up even when the direction pointed down. The
				// return value of false tells the caller that the requested direction was not
				// applied.
				m_base_z = Vector3.up;
				m_base_y = Vector3.back;
				m_base_x = Vector3.right;

				return false;
			}
		}


		/// <summary>
		///  Sets orientation of coordinate system so that z axis is along the given direction.
		/// </summary>
		/// <param name="target_dir">Direction to target point.</param>
		public bool SetOrientationToDir(Vector3 target_dir)
		{
			Vector3 base_z;

			base_z = target_dir;
			base_z.Normalize();
			m_base_z = base_z;

			// This uses the same near-vertical test and fallback as SetOrientationToPoint.
			if (System.Math.Abs(base_z.y) < 0.999999)
			{
				m_base_x = Vector3.Cross(Vector3.up, m_base_z);
				m_base_x.Normalize();

				m_base_y = Vector3.Cross(m_base_z, m_base_x);
				m_base_y.Normalize();

				return true;
			}
			else
			{
				m_base_z = Vector3.up;
				m_base_y = Vector3.back;
				m_base_x = Vector3.right;

				return false;
			}
		}


		/// <summary>
		///  Adds cs orientation attribute and position.
		/// </summary>
		/// <param name="AddedCS">Added coordinate system.</param>
		public void AddCS(FentatixCS AddedCS)
		{
			// The offset must be converted while the axes still hold the old orientation. Changing
			// the orientation first would rotate the added position by the new axes.
			m_offset += VectorFromLocalToGlobal(AddedCS.GetPosition());
			// The result is this * AddedCS, meaning AddedCS is read as a pose expressed in this
			// frame's local space.
			SetOrientation(VectorFromLocalToGlobal(AddedCS.Get_X_BasisVector()), VectorFromLocalToGlobal(AddedCS.Get_Y_BasisVector()), VectorFromLocalToGlobal(AddedCS.Get_Z_BasisVector()));
		}


		/// <summary>
		/// Builds the inverse frame. The axes become the transpose of the original matrix, and the
		/// position becomes -R^T*p. Example: the original has a 90 deg heading and position
		/// (1,0,0). R^T*p is (0,0,1), so the inverse position is (0,0,-1). This is exact only for
		/// an orthonormal original.
		/// </summary>
		public void SetAsInvertOf(FentatixCS Original)
		{
			Vector3 x_base_v = new Vector3(0.0f, 0.0f, 0.0f);
			Vector3 y_base_v = new Vector3(0.0f, 0.0f, 0.0f);
			Vector3 z_base_v = new Vector3(0.0f, 0.0f, 0.0f);

			Original.GetBasisVectors(ref x_base_v, ref y_base_v, ref z_base_v);
			// The position is converted as a vector, not as a point, because the offset itself
			// must not be subtracted here. It is read before the axes change, as Original may be this frame.
			Vector3 local_offset = Original.VectorFromGlobalToLocal(Original.GetPosition());
			SetOrientation(new Vector3(x_base_v.x, y_base_v.x, z_base_v.x), new Vector3(x_base_v.y, y_base_v.y, z_base_v.y), new Vector3(x_base_v.z, y_base_v.z, z_base_v.z));
			SetPosition(new Vector3(-local_offset.x, -local_offset.y, -local_offset.z));
		}


		/// <summary>
		///  Get the x axis of the coordinate system.
		/// </summary>
		/// <returns>X basis vector.</returns>
		public Vector3 Get_X_BasisVector()
		{
			return m_base_x;
		}


		/// <summary>
		///  Get the y axis of the coordinate system.
		/// </summary>
		/// <returns>Y basis vector.</returns>
		public Vector3 Get_Y_BasisVector()
		{
			return m_base_y;
		}


		/// <summary>
		///  Get the z axis of the coordinate system.
		/// </summary>
		/// <returns>Z basis vector.</returns>
		public Vector3 Get_Z_BasisVector()
		{
			return m_base_z;
		}


		/// <summary>
		/// Gets the basis vectors.
		/// </summary>
		/// <param name="base_x">Base_x.</param>
		/// <param name="base_y">Base_y.</param>
		/// <param name="base_z">Base_z.</param>
		public void GetBasisVectors(ref Vector3 base_x, ref Vector3 base_y, ref Vector3 base_z)
		{
			base_x = m_base_x;
			base_y = m_base_y;
			base_z = m_base_z;
		}


		/// <summary>
		///  Gets cs position.
		/// </summary>
		/// <returns>Position.</returns>
		public Vector3 GetPosition()
		{
			return m_offset;
		}


		/// <summary>
		///  Gets cs position.
		/// </summary>
		/// <returns>Offset.</returns>
		public Vector3 GetOffset()
		{
			return m_offset;
		}

		/// <summary>
		/// Gets the heading.
		/// </summary>
		/// <returns>The heading [deg].</returns>
		public float GetHeading()
		{
			// atan2(z.x, z.z) gives 0 when z points along +Z and 90 when z points along +X. Pitch
			// and roll do not affect this value because only the horizontal part of z is used.
			return MathFnc.NormalizeDeg_0_360(MathFnc.ToDegrees(Mathf.Atan2(m_base_z.x, m_base_z.z)));
		}

		/// <summary>
		///  Gets the orientation angles of the coordinate system.
		/// </summary>
		/// <param name="rotx">X axis rotation [deg].</param>
		/// <param name="roty">Y axis rotation [deg].</param>
		/// <param name="rotz">Z axis rotation [deg].</param>
		public void GetOrientationEuler(ref float rotx, ref float roty, ref float rotz)
		{
			// A working copy is used so that undoing the rotations step by step does not change
			// this frame.
			FentatixCS cs_mod = new FentatixCS();
			cs_mod.Set(m_base_x, m_base_y, m_base_z, m_offset);

			// Heading is read first from z. Removing it puts z in the YZ plane, so atan2(z.y, z.z)
			// then gives the pure X rotation. Removing that leaves only the Z rotation, which is
			// read from the x axis.
			roty = Mathf.Atan2(cs_mod.m_base_z.x, cs_mod.m_base_z.z);
			cs_mod.RotateMatrixRad(VtConstants.Y_AXIS, -roty);
			// The Y angle is returned in [0,360). The X and Z angles are returned in [-180,180].
			roty = MathFnc.NormalizeDeg_0_360(MathFnc.ToDegrees(roty));

			rotx = -Mathf.Atan2(cs_mod.m_base_z.y, cs_mod.m_base_z.z);
			cs_mod.RotateMatrixRad(VtConstants.X_AXIS, -rotx);
			rotx = MathFnc.NormalizeDeg_180_180(MathFnc.ToDegrees(rotx));

			rotz = Mathf.Atan2(cs_mod.m_base_x.y, cs_mod.m_base_x.x);
			rotz = MathFnc.NormalizeDeg_180_180(MathFnc.ToDegrees(rotz));
		}


		/// <summary>
		///  Gets the orientation angles of the coordinate system.
		/// </summary>
		/// <param name="heading">Heading [deg].</param>
		/// <param name="pitch">Pitch [deg].</param>
		/// <param name="roll">Roll [deg].</param>
		public void GetOrientationHPR(ref float heading, ref float pitch, ref float roll)
		{
			float rotx_euler = 0.0f;
			float roty_euler = 0.0f;
			float rotz_euler = 0.0f;

			GetOrientationEuler(ref rotx_euler, ref roty_euler, ref rotz_euler);
			heading = roty_euler;
			pitch = -rotx_euler;
			roll = -rotz_euler;
		}


		/// <summary>
		///  Gets the orientation angles of the coordinate system.
		/// </summary>
		/// <returns>Orientation.</returns>
		public Quaternion GetOrientation()
		{
			float rotx = 0.0f;
			float roty = 0.0f;
			float rotz = 0.0f;

			GetOrientationEuler(ref rotx, ref roty, ref rotz);
			Quaternion orientation = Quaternion.identity;
			// Unity applies eulerAngles in Z, X, Y order, which matches SetOrientationEuler, so
			// the quaternion describes the same orientation.
			orientation.eulerAngles = new Vector3(rotx, roty, rotz);

			return orientation;
		}


		/// <summary>
		///  Convert point coordinates from local coordinate system to global coordinate system defined by x, y and z basis vectors and postion.
		/// </summary>
		/// <param name="local_point">Local_point.</param>
		public Vector3 PointFromLocalToGlobal(Vector3 local_point)
		{
			// The result is R*v + offset. Example: with axes rotated 90 deg about Y and offset
			// (5,0,0), the local point (1,0,0) becomes (5,0,-1).
			Vector3 global_point = MultiplyMatrixByVector(m_base_x, m_base_y, m_base_z, local_point);
			global_point += m_offset;

			return global_point;
		}


		/// <summary>
		///  Convert vector coordinates from local coordinate system to global coordinate system defined by x, y and z basis vectors.
		/// </summary>
		/// <param name="local_vector">Vector in local coordinate system.</param>
		/// <returns>Vector in global coordinate system.</returns>
		public Vector3 VectorFromLocalToGlobal(Vector3 local_vector)
		{
			// No offset is added because directions and displacements are not moved by the origin.
			return MultiplyMatrixByVector(m_base_x, m_base_y, m_base_z, local_vector);
		}


		/// <summary>
		///  Convert point coordinates from global coordinate system to local coordinate system defined by x, y and z basis vectors and postion.
		/// </summary>
		/// <param name="global_point">Global_point.</param>
		public Vector3 PointFromGlobalToLocal(Vector3 global_point)
		{
			Vector3 relative_point = global_point - m_offset;
			// Each local coordinate is the projection onto one axis. This equals R^T*(p - offset),
			// which is correct only for orthonormal axes.
			return new Vector3(Vector3.Dot(m_base_x, relative_point), Vector3.Dot(m_base_y, relative_point), Vector3.Dot(m_base_z, relative_point));
		}


		/// <summary>
		///  Convert vector coordinates from global coordinate system to local coordinate system defined by x, y and z basis vectors.
		/// </summary>
		/// <param name="global_vector">Vector in global coordinate system.</param>
		/// <returns>Vector in local coordinate system.</returns>
		public Vector3 VectorFromGlobalToLocal(Vector3 global_vector)
		{
			return new Vector3(Vector3.Dot(m_base_x, global_vector), Vector3.Dot(m_base_y, global_vector), Vector3.Dot(m_base_z, global_vector));
		}


		/// <summary>
		///  Convert coordinate system parameters from local coordinate system to global coordinate system.
		/// </summary>
		public FentatixCS CSFromLocalToGlobal(FentatixCS local_cs)
		{
			return new FentatixCS(VectorFromLocalToGlobal(local_cs.Get_X_BasisVector()), VectorFromLocalToGlobal(local_cs.Get_Y_BasisVector()), VectorFromLocalToGlobal(local_cs.Get_Z_BasisVector()),
			PointFromLocalToGlobal(local_cs.GetPosition()));
		}


		/// <summary>
		///  Convert coordinate system parameters from global coordinate system to local coordinate system.
		/// </summary>
		public FentatixCS CSFromGlobalToLocal(FentatixCS global_cs)
		{
			// Using the transpose makes this the inverse of CSFromLocalToGlobal for an orthonormal
			// frame.
			return new FentatixCS(VectorFromGlobalToLocal(global_cs.Get_X_BasisVector()), VectorFromGlobalToLocal(global_cs.Get_Y_BasisVector()), VectorFromGlobalToLocal(global_cs.Get_Z_BasisVector()),
			PointFromGlobalToLocal(global_cs.GetPosition()));
		}


		/// <summary>
		///  Rotate coordinate systems axes around axis.
		/// </summary>
		/// <param name="axis">Axis that the amount of rotation is specified.</param>
		/// <param name="deg_angle">The amount of rotation about the axis [deg].</param>
		public void RotateMatrixDeg(int axis, float deg_angle)
		{
			RotateMatrixRad(axis, MathFnc.ToRadians(deg_angle));
		}


		/// <summary>
		///  Rotate coordinate systems axes around axis.
		/// </summary>
		/// <param name="axis">Axis that the amount of rotation is specified.</param>
		/// <param name="rad_angle">The amount of rotation about the axis [rad].</param>
		public void RotateMatrixRad(int axis, float rad_angle)
		{
			// A zero angle returns early and leaves the axes exactly as they were, with no float
			// drift.
			if (rad_angle != 0.0f)
			{
				Vector3 rx, ry, rz;

				//set rotation matrix
				switch (axis)
				{
				case VtConstants.X_AXIS:
					// cos and sin are declared in this case and reused by the other cases, because
					// C# gives all cases of a switch one shared scope.
					float cos = Mathf.Cos(rad_angle);
					float sin = Mathf.Sin(rad_angle);
					rx.x = 1.0f;
					ry.x = 0.0f;
					rz.x = 0.0f;
					rx.y = 0.0f;
					ry.y = cos;
					rz.y = -sin;
					rx.z = 0.0f;
					ry.z = sin;
					rz.z = cos;
					break;
				case VtConstants.Y_AXIS:
					cos = Mathf.Cos(rad_angle);
					sin = Mathf.Sin(rad_angle);
					// Positive angles turn x toward -Z. Example: 90 deg maps (1,0,0) to (0,0,-1)
					// and (0,0,1) to (1,0,0).
					rx.x = cos;
					ry.x = 0.0f;
					rz.x = sin;
					rx.y = 0.0f;
					ry.y = 1.0f;
					rz.y = 0.0f;
					rx.z = -sin;
					ry.z = 0.0f;
					rz.z = cos;
					break;
				case VtConstants.Z_AXIS:
					cos = Mathf.Cos(rad_angle);
					sin = Mathf.Sin(rad_angle);
					rx.x = cos;
					ry.x = -sin;
					rz.x = 0.0f;
					rx.y = sin;
					ry.y = cos;
					rz.y = 0.0f;
					rx.z = 0.0f;
					ry.z = 0.0f;
					rz.z = 1.0f;
					break;
				default:
					// An axis value other than the three constants gives the identity, so the call
					// leaves the frame unchanged.
					rx.x = 1.0f;
					ry.x = 0.0f;
					rz.x = 0.0f;
					rx.y = 0.0f;
					ry.y = 1.0f;
					rz.y = 0.0f;
					rx.z = 0.0f;
					ry.z = 0.0f;
					rz.z = 1.0f;
					break;
				}

				Vector3 prev_x, prev_y, prev_z;

				// Copies are made because the result is written back into the same fields through
				// ref. The matrix product must read the old axes, not partly updated ones.
				prev_x = m_base_x;
				prev_y = m_base_y;
				prev_z = m_base_z;
				// R is multiplied in front of the current axes (R*B), so the rotation is about a
				// global axis, not a local one.
				MultiplyMatrices(rx, ry, rz, prev_x, prev_y, prev_z, ref m_base_x, ref m_base_y, ref m_base_z);
			}
		}


		/// <summary>
		///  Rotate around axis point.
		/// </summary>
		/// <param name="axis">Axis that the amount of rotation is specified.</param>
		/// <param name="deg_angle">The amount of rotation about the axis [deg].</param>
		/// <param name="point">Rotate around point.</param>
		public void RotateCSDeg(int axis, float deg_angle, Vector3 point)
		{
			RotateCSRad(axis, MathFnc.ToRadians(deg_angle), point);
		}


		/// <summary>
		///  Rotate around axis point.
		/// </summary>
		/// <param name="axis">Axis that the amount of rotation is specified.</param>
		/// <param name="rad_angle">The amount of rotation about the axis [rad].</param>
		/// <param name="point">Rotate around point.</param>
		public void RotateCSRad(int axis, float rad_angle, Vector3 point)
		{
			if (rad_angle != 0.0f)
			{
				Vector3 rx, ry, rz;

				//set rotation matrix
				switch (axis)
				{
				case VtConstants.X_AXIS:
					float cos = Mathf.Cos(rad_angle);
					float sin = Mathf.Sin(rad_angle);
					rx.x = 1.0f;
					ry.x = 0.0f;
					rz.x = 0.0f;
					rx.y = 0.0f;
					ry.y = cos;
					rz.y = -sin;
					rx.z = 0.0f;
					ry.z = sin;
					rz.z = cos;
					break;
				case VtConstants.Y_AXIS:
					cos = Mathf.Cos(rad_angle);
					sin = Mathf.Sin(rad_angle);
					rx.x = cos;
					ry.x = 0.0f;
					rz.x = sin;
					rx.y = 0.0f;
					ry.y = 1.0f;
					rz.y = 0.0f;
					rx.z = -sin;
					ry.z = 0.0f;
					rz.z = cos;
					break;
				case VtConstants.Z_AXIS:
					cos = Mathf.Cos(rad_angle);
					sin = Mathf.Sin(rad_angle);
					rx.x = cos;
					ry.x = -sin;
					rz.x = 0.0f;
					rx.y = sin;
					ry.y = cos;
					rz.y = 0.0f;
					rx.z = 0.0f;
					ry.z = 0.0f;
					rz.z = 1.0f;
					break;
				default:
					rx.x = 1.0f;
					ry.x = 0.0f;
					rz.x = 0.0f;
					rx.y = 0.0f;
					ry.y = 1.0f;
					rz.y = 0.0f;
					rx.z = 0.0f;
					ry.z = 0.0f;
					rz.z = 1.0f;
					break;
				}

				Vector3 prev_x, prev_y, prev_z;
				prev_x = m_base_x;
				prev_y = m_base_y;
				prev_z = m_base_z;
				MultiplyMatrices(rx, ry, rz, prev_x, prev_y, prev_z, ref m_base_x, ref m_base_y, ref m_base_z);
				// The origin is rotated about the pivot as well. Example: pivot (0,0,0), offset
				// (1,0,0), 90 deg about Y gives an offset of (0,0,-1).
				m_offset = point + MultiplyMatrixByVector(rx, ry, rz, m_offset - point);
			}
		}


		/// <summary>
		/// Rotate around arbitrary vector about given point.Assumed that unit_dir is normalized.
		/// </summary>
		/// <param name="unit_dir">Unit dir.</param>
		/// <param name="rad_angle">Rad angle.</param>
		/// <param name="point">Point.</param>
		public void RotateCSAroundArbitraryGlobalVectorRad(Vector3 unit_dir, float rad_angle, Vector3 point)
		{
			if (rad_angle != 0.0f)
			{
				Vector3 normalized_dir;
				FentatixCS rot_matrix_cs;
				float sin;
				float cos;
				float one_minus_cos;

				// The direction is normalized again, despite the summary. A zero-length direction
				// still gives a zero vector here.
				normalized_dir = unit_dir.normalized;
				rot_matrix_cs = new FentatixCS();
				sin = Mathf.Sin(rad_angle);
				cos = Mathf.Cos(rad_angle);
				one_minus_cos = 1.0f - cos;

				// This is the Rodrigues axis-angle matrix with its columns passed in order, so
				// positive angles turn counterclockwise when viewed from the tip of the direction.
				// It matches RotateMatrixRad for the unit axes.
				rot_matrix_cs.SetOrientation(new Vector3((one_minus_cos * normalized_dir.x * normalized_dir.x) + cos, (one_minus_cos * normalized_dir.x * normalized_dir.y) + (sin * normalized_dir.z), (one_minus_cos * normalized_dir.x * normalized_dir.z) - (sin * normalized_dir.y)),
				new Vector3((one_minus_cos * normalized_dir.y * normalized_dir.x) - (sin * normalized_dir.z), (one_minus_cos * normalized_dir.y * normalized_dir.y) + cos, (one_minus_cos * normalized_dir.y * normalized_dir.z) + (sin * normalized_dir.x)),
				new Vector3((one_minus_cos * normalized_dir.z * normalized_dir.x) + (sin * normalized_dir.y), (one_minus_cos * normalized_dir.z * normalized_dir.y) - (sin * normalized_dir.x), (one_minus_cos * normalized_dir.z * normalized_dir.z) + cos));

				// The origin's offset from the pivot is rotated before AddCS. At this point
				// rot_matrix_cs still sits at the origin, so only the rotation is applied.
				Vector3 point_g = m_offset - point;
				point_g = rot_matrix_cs.VectorFromLocalToGlobal(point_g);
				// R*this rotates the axes about a global direction. The position that AddCS
				// produces is replaced on the next line.
				rot_matrix_cs.AddCS(this);
				rot_matrix_cs.SetPosition(point + point_g);
				Set(rot_matrix_cs);
			}
		}


		/// <summary>
		/// Rotate around arbitrary vector about given point.
		/// </summary>
		/// <param name="unit_dir">Unit dir.</param>
		/// <param name="deg_angle">Deg angle.</param>
		/// <param name="point">Point.</param>
		public void RotateCSAroundArbitraryGlobalVectorDeg(Vector3 unit_dir, float deg_angle, Vector3 point)
		{
			RotateCSAroundArbitraryGlobalVectorRad(unit_dir, MathFnc.ToRadians(deg_angle), point);
		}


		/// <summary>
		/// Rotate around arbitrary vector about given point.Assumed that unit_dir is normalized.
		/// </summary>
		/// <param name="unit_dir">Unit dir.</param>
		/// <param name="rad_angle">Rad angle.</param>
		/// <param name="point">Point.</param>
		public void RotateCSAroundArbitraryLocalVectorRad(Vector3 unit_dir, float rad_angle, Vector3 point)
		{
			if (rad_angle != 0.0f)
			{
				Vector3 normalized_dir;
				FentatixCS rot_matrix_cs;
				float sin;
				float cos;
				float one_minus_cos;

				normalized_dir = unit_dir.normalized;
				rot_matrix_cs = new FentatixCS();
				sin = Mathf.Sin(rad_angle);
				cos = Mathf.Cos(rad_angle);
				one_minus_cos = 1.0f - cos;

				rot_matrix_cs.SetOrientation(new Vector3((one_minus_cos * normalized_dir.x * normalized_dir.x) + cos, (one_minus_cos * normalized_dir.x * normalized_dir.y) + (sin * normalized_dir.z), (one_minus_cos * normalized_dir.x * normalized_dir.z) - (sin * normalized_dir.y)),
				new Vector3((one_minus_cos * normalized_dir.y * normalized_dir.x) - (sin * normalized_dir.z), (one_minus_cos * normalized_dir.y * normalized_dir.y) + cos, (one_minus_cos * normalized_dir.y * normalized_dir.z) + (sin * normalized_dir.x)),
				new Vector3((one_minus_cos * normalized_dir.z * normalized_dir.x) + (sin * normalized_dir.y), (one_minus_cos * normalized_dir.z * normalized_dir.y) - (sin * normalized_dir.x), (one_minus_cos * normalized_dir.z * normalized_dir.z) + cos));

				// Here the pivot and direction are in local coordinates. Since rot_matrix_cs is at
				// the origin, point_g is R*point, and point - R*point is the local shift that
				// keeps the pivot fixed.
				Vector3 point_g = rot_matrix_cs.PointFromLocalToGlobal(point);
				Vector3 point_l = point - point_g;
				// This must be computed with the old axes, before AddCS changes them.
				point_g = PointFromLocalToGlobal(point_l);
				// this*R rotates about a local axis. AddCS also moves the offset, and that value
				// is replaced on the next line.
				AddCS(rot_matrix_cs);
				SetPosition(point_g);
			}
		}


		/// <summary>
		/// Rotate around arbitrary vector about given point.
		/// </summary>
		/// <param name="unit_dir">Unit dir.</param>
		/// <param name="deg_angle">Deg angle.</param>
		/// <param name="point">Point.</param>
		public void RotateCSAroundArbitraryLocalVectorDeg(Vector3 unit_dir, float deg_angle, Vector3 point)
		{
			RotateCSAroundArbitraryLocalVectorRad(unit_dir, MathFnc.ToRadians(deg_angle), point);
		}


		/// <summary>
		///  Rotate axes around arbitrary global vector, keeping the position. Assumed that unit_dir is normalized.
		/// </summary>
		/// <param name="unit_dir">Unit dir.</param>
		/// <param name="rad_angle">Rad angle.</param>
		public void RotateMatrixAroundArbitraryGlobalVectorRad(Vector3 unit_dir, float rad_angle)
		{
			if (rad_angle != 0.0f)
			{
				Vector3 normalized_dir;
				FentatixCS rot_matrix_cs;
				float sin;
				float cos;
				float one_minus_cos;

				normalized_dir = unit_dir.normalized;
				rot_matrix_cs = new FentatixCS();
				sin = Mathf.Sin(rad_angle);
				cos = Mathf.Cos(rad_angle);
				one_minus_cos = 1.0f - cos;

				rot_matrix_cs.SetOrientation(new Vector3((one_minus_cos * normalized_dir.x * normalized_dir.x) + cos, (one_minus_cos * normalized_dir.x * normalized_dir.y) + (sin * normalized_dir.z), (one_minus_cos * normalized_dir.x * normalized_dir.z) - (sin * normalized_dir.y)),
				new Vector3((one_minus_cos * normalized_dir.y * normalized_dir.x) - (sin * normalized_dir.z), (one_minus_cos * normalized_dir.y * normalized_dir.y) + cos, (one_minus_cos * normalized_dir.y * normalized_dir.z) + (sin * normalized_dir.x)),
				new Vector3((one_minus_cos * normalized_dir.z * normalized_dir.x) + (sin * normalized_dir.y), (one_minus_cos * normalized_dir.z * normalized_dir.y) - (sin * normalized_dir.x), (one_minus_cos * normalized_dir.z * normalized_dir.z) + cos));

				// AddCS adds this frame's rotated offset to the offset of rot_matrix_cs. Zeroing
				// this offset and giving rot_matrix_cs the current offset keeps the position
				// unchanged.
				rot_matrix_cs.SetPosition(m_offset);
				SetPosition(0.0f, 0.0f, 0.0f);
				rot_matrix_cs.AddCS(this);
				Set(rot_matrix_cs);
			}
		}


		/// <summary>
		///  Rotate axes around arbitrary global vector, keeping the position.
		/// </summary>
		/// <param name="unit_dir">Unit dir.</param>
		/// <param name="deg_angle">Deg angle.</param>
		public void RotateMatrixAroundArbitraryGlobalVectorDeg(Vector3 unit_dir, float deg_angle)
		{
			RotateMatrixAroundArbitraryGlobalVectorRad(unit_dir, MathFnc.ToRadians(deg_angle));
		}


		/// <summary>
		///  Rotate axes around arbitrary local vector, keeping the position. Assumed that unit_dir is normalized.
		/// </summary>
		/// <param name="unit_dir">Unit dir.</param>
		/// <param name="rad_angle">Rad angle.</param>
		public void RotateMatrixAroundArbitraryLocalVectorRad(Vector3 unit_dir, float rad_angle)
		{
			if (rad_angle != 0.0f)
			{
				Vector3 normalized_dir;
				FentatixCS rot_matrix_cs;
				float sin;
				float cos;
				float one_minus_cos;

				normalized_dir = unit_dir.normalized;
				rot_matrix_cs = new FentatixCS();
				sin = Mathf.Sin(rad_angle);
				cos = Mathf.Cos(rad_angle);
				one_minus_cos = 1.0f - cos;

				rot_matrix_cs.SetOrientation(new Vector3((one_minus_cos * normalized_dir.x * normalized_dir.x) + cos, (one_minus_cos * normalized_dir.x * normalized_dir.y) + (sin * normalized_dir.z), (one_minus_cos * normalized_dir.x * normalized_dir.z) - (sin * normalized_dir.y)),
				new Vector3((one_minus_cos * normalized_dir.y * normalized_dir.x) - (sin * normalized_dir.z), (one_minus_cos * normalized_dir.y * normalized_dir.y) + cos, (one_minus_cos * normalized_dir.y * normalized_dir.z) + (sin * normalized_dir.x)),
				new Vector3((one_minus_cos * normalized_dir.z * normalized_dir.x) + (sin * normalized_dir.y), (one_minus_cos * normalized_dir.z * normalized_dir.y) - (sin * normalized_dir.x), (one_minus_cos * normalized_dir.z * normalized_dir.z) + cos));

				// Multiplies by R on the right (this*R), so the direction is read in local axes.
				// rot_matrix_cs has a zero offset, so the position stays the same.
				AddCS(rot_matrix_cs);
			}
		}


		/// <summary>
		/// Rotate axes around arbitrary local vector, keeping the position.
		/// </summary>
		/// <param name="unit_dir">Unit dir.</param>
		/// <param name="deg_angle">Deg angle.</param>
		public void RotateMatrixAroundArbitraryLocalVectorDeg(Vector3 unit_dir, float deg_angle)
		{
			RotateMatrixAroundArbitraryLocalVectorRad(unit_dir, MathFnc.ToRadians(deg_angle));
		}


		/// <summary>
		///  Set orientation coordinate system x and y axes. Other axis is computed using cross product xv x yv.
		///  Note that cross product is non - commutative so that the order of arguments matters. x and y axes may be not
		///  colinear. Therefor z axis may vary even if x and y axes remains unchanged.
		/// </summary>
		/// <param name="xv">The x axis vector.</param>
		/// <param name="yv">The y axis vector.</param>
		public void SetOrientationXY(Vector3 xv, Vector3 yv)
		{
			// If x and y are parallel, or either is near zero, the orientation is left unchanged
			// without any signal. The threshold 0.0001 on the squared length means
			// |x||y|sin(angle) must be above 0.01.
			Vector3 zv = Vector3.Cross(xv, yv);

			if (zv.sqrMagnitude > 0.0001f)
			{
				// x keeps its direction exactly. y is rebuilt from z x x, so a y that was not
				// perpendicular to x is corrected.
				m_base_x = xv.normalized;
				m_base_z = zv.normalized;
				m_base_y = Vector3.Cross(m_base_z, m_base_x).normalized;
			}
		}


		/// <summary>
		///  Set orientation coordinate system x and z axes. Other axis is computed using cross product zv x xv.
		///  Note that cross product is non - commutative so that the order of arguments matters. x and z axes may be not
		///  colinear. Therefor y axis may vary even if x and z axes remains unchanged.
		/// </summary>
		/// <param name="xv">The x axis vector.</param>
		/// <param name="zv">The z axis vector.</param>
		public void SetOrientationXZ(Vector3 xv, Vector3 zv)
		{
			// With this argument order, the y axis comes out in the same sense as in a
			// right-handed frame built as z x x.
			Vector3 yv = Vector3.Cross(zv, xv);

			if (yv.sqrMagnitude > 0.0001f)
			{
				// x keeps its direction and z is rebuilt, so a z that was not perpendicular to x
				// is corrected.
				m_base_x = xv.normalized;
				m_base_y = yv.normalized;
				m_base_z = Vector3.Cross(m_base_x, m_base_y).normalized;
			}
		}


		/// <summary>
		///  Set orientation coordinate system y and x axes. Other axis is computed using cross product xv x yv.
		///  Note that cross product is non - commutative so that the order of arguments matters. x and y axes may be not
		///  colinear. Therefor z axis may vary even if x and y axes remains unchanged.
		/// </summary>
		/// <param name="yv">The y axis vector.</param>
		/// <param name="xv">The x axis vector.</param>
		public void SetOrientationYX(Vector3 yv, Vector3 xv)
		{
			Vector3 zv = Vector3.Cross(xv, yv);

			if (zv.sqrMagnitude > 0.0001f)
			{
				// Here y keeps its direction exactly and x is the axis that gets rebuilt.
				m_base_y = yv.normalized;
				m_base_z = zv.normalized;
				m_base_x = Vector3.Cross(m_base_y, m_base_z).normalized;
			}
		}


		/// <summary>
		///  Set orientation coordinate system y and z axes. Other axis is computed using cross product yv x zv.
		///  Note that cross product is non - commutative so that the order of arguments matters. y and z axes may be not
		///  colinear. Therefor x axis may vary even if y and z axes remains unchanged.
		/// </summary>
		/// <param name="yv">The y axis vector.</param>
		/// <param name="zv">The z axis vector.</param>
		public void SetOrientationYZ(Vector3 yv, Vector3 zv)
		{
			Vector3 xv = Vector3.Cross(yv, zv);

			if (xv.sqrMagnitude > 0.0001f)
			{
				// y keeps its direction exactly and z is rebuilt.
				m_base_y = yv.normalized;
				m_base_x = xv.normalized;
				m_base_z = Vector3.Cross(m_base_x, m_base_y).normalized;
			}
		}


		/// <summary>
		///  Set orientation coordinate system z and x axes. Other axis is computed using cross product zv x xv.
		///  Note that cross product is non - commutative so that the order of arguments matters. x and z axes may be not
		///  colinear. Therefor y axis may vary even if x and z axes remains unchanged.
		/// </summary>
		/// <param name="zv">The z axis vector.</param>
		/// <param name="xv">The x axis vector.</param>
		public void SetOrientationZX(Vector3 zv, Vector3 xv)
		{
			Vector3 yv = Vector3.Cross(zv, xv);

			if (yv.sqrMagnitude > 0.0001f)
			{
				// z keeps its direction exactly and x is rebuilt. SetOrientationToPoint relies on
				// the same right-handed order.
				m_base_z = zv.normalized;
				m_base_y = yv.normalized;
				m_base_x = Vector3.Cross(m_base_y, m_base_z).normalized;
			}
		}


		/// <summary>
		///  Set orientation coordinate system z and y axes. Other axis is computed using cross product yv x zv.
		///  Note that cross product is non - commutative so that the order of arguments matters. y and z axes may be not
		///  colinear. Therefor x axis may vary even if y and z axes remains unchanged.
		/// </summary>
		/// <param name="zv">The z axis vector.</param>
		/// <param name="yv">The y axis vector.</param>
		public void SetOrientationZY(Vector3 zv, Vector3 yv)
		{
			Vector3 xv = Vector3.Cross(yv, zv);

			if (xv.sqrMagnitude > 0.0001f)
			{
				// z keeps its direction exactly and y is rebuilt.
				m_base_z = zv.normalized;
				m_base_x = xv.normalized;
				m_base_y = Vector3.Cross(m_base_z, m_base_x).normalized;
			}
		}


		/// <summary>
		///  Helper function for multiplying column - vector form matrix with vector.
		/// </summary>
		/// <param name="mx">Mx.</param>
		/// <param name="my">My.</param>
		/// <param name="mz">Mz.</param>
		/// <param name="v">V.</param>
		Vector3 MultiplyMatrixByVector(Vector3 mx, Vector3 my, Vector3 mz, Vector3 v)
		{
			Vector3 res = new Vector3(0.0f, 0.0f, 0.0f);

			for (int i = 0; i < 3; i++)
			{
				// res = mx*v.x + my*v.y + mz*v.z, so mx, my and mz are treated as matrix columns.
				res[i] = mx[i] * v.x + my[i] * v.y + mz[i] * v.z;
			}

			return res;
		}


		/// <summary>
		///  Helper function for multiply matrices built from column vectors.
		/// </summary>
		/// <param name="x1">X1.</param>
		/// <param name="y1">Y1.</param>
		/// <param name="z1">Z1.</param>
		/// <param name="x2">X2.</param>
		/// <param name="y2">Y2.</param>
		/// <param name="z2">Z2.</param>
		/// <param name="xr">Xr.</param>
		/// <param name="yr">Yr.</param>
		/// <param name="zr">Zr.</param>
		void MultiplyMatrices(Vector3 x1
			, Vector3 y1
			, Vector3 z1
			, Vector3 x2
			, Vector3 y2
			, Vector3 z2
			, ref Vector3 xr
			, ref Vector3 yr
			, ref Vector3 zr)
		{
			// Each column of the result is the first matrix applied to one column of the second,
			// giving M1*M2.
			xr = MultiplyMatrixByVector(x1, y1, z1, x2);
			yr = MultiplyMatrixByVector(x1, y1, z1, y2);
			zr = MultiplyMatrixByVector(x1, y1, z1, z2);
		}
	}
}
