using System;
using UnityEngine;

namespace MiscMath
{
	/// <summary>
	/// 2D  coordinate system.
	/// </summary>
	[System.Serializable]
	public class FentatixCS2D
	{
		/// <summary>
		/// The two axes are the columns of the 2x2 rotation matrix. The global-to-local conversions
		/// rely on them being unit length and perpendicular.
		/// </summary>
		public Vector2 m_base_x;	//orientation of coordinate system axes;points in ankle coordimate system
		public Vector2 m_base_y;

		public Vector2 m_offset;	//position of coordinate system

		/// <summary>
		///  Default constructor. Attributes are set to default values.
		/// </summary>
		public FentatixCS2D()
		{
			m_base_x.Set(1.0f, 0.0f);
			m_base_y.Set(0.0f, 1.0f);
			m_offset.Set(0.0f, 0.0f);
		}

		/// <summary>
		///  Constructor. x,y coordinate system attributes and position are set according to parameters.
		/// </summary>
		/// <param name="base_x">X axis orientation.</param>
		/// <param name="base_y">Y axis orientation.</param>
		/// <param name="offset">Position.</param>
		public FentatixCS2D(Vector2 base_x, Vector2 base_y, Vector2 offset)
		{
			m_base_x = base_x;
			m_base_y = base_y;
			m_offset = offset;
		}


		/// <summary>
		///  Constructor. x,y coordinate system attributes and position are set according to parameters.
		/// </summary>
		/// <param name="deg_angle">Orientation in deg.</param>
		/// <param name="offset">Position.</param>
		public FentatixCS2D(float deg_angle, Vector2 offset)
		{
			// The constructor sets both axes from the angle, so the frame starts orthonormal.
			SetOrientationDeg(deg_angle);
			m_offset = offset;
		}


		/// <summary>
		///  Constructor. x,y coordinate system attributes and position are set according to parameters.
		/// </summary>
		/// <param name="cs">Coordinate system.</param>
		public FentatixCS2D(FentatixCS cs)
		{
			// Unity converts Vector3 to Vector2 implicitly by dropping z. The result is the
			// frame's projection onto its XY plane, which is not orthonormal in general.
			Set(cs.Get_X_BasisVector(), cs.Get_Y_BasisVector(), cs.GetPosition());
		}


		/// <summary>
		///  Sets x,y coordinate system attributes and position according to parameters.
		/// </summary>
		/// <param name="cs">Coordinate system.</param>
		public void Set(FentatixCS cs)
		{
			Set(cs.Get_X_BasisVector(), cs.Get_Y_BasisVector(), cs.GetPosition());
		}


		/// <summary>
		///  Sets x,y coordinate system attributes and position according to parameters.
		/// </summary>
		/// <param name="deg_angle">Deg angle.</param>
		/// <param name="offset">Offset.</param>
		public void Set(float deg_angle, Vector2 offset)
		{
			SetOrientationDeg(deg_angle);
			m_offset = offset;
		}


		/// <summary>
		/// Sets the specified base_x, base_y and offset.
		/// </summary>
		/// <param name="base_x">Base_x.</param>
		/// <param name="base_y">Base_y.</param>
		/// <param name="offset">Offset.</param>
		public void Set(Vector2 base_x, Vector2 base_y, Vector2 offset)
		{
			m_base_x = base_x;
			m_base_y = base_y;
			m_offset = offset;
		}


		/// <summary>
		///  Sets position.
		/// </summary>
		/// <param name="position">Point position.</param>
		public void SetPosition(Vector2 position)
		{
			m_offset = position;
		}


		/// <summary>
		///  Sets position.
		/// </summary>
		/// <param name="x">X position.</param>
		/// <param name="y">Y position.</param>
		public void SetPosition(float x, float y)
		{
			m_offset.Set(x, y);
		}


		/// <summary>
		///  Adds cs orientation attribute and position.
		/// </summary>
		/// <param name="AddedCS">Added coordinate system.</param>
		public void AddCS(FentatixCS2D AddedCS)
		{
			// The offset must be converted with the old axes, before SetOrientation replaces them.
			m_offset += VectorFromLocalToGlobal(AddedCS.GetPosition());
			SetOrientation(VectorFromLocalToGlobal(AddedCS.Get_X_BasisVector()), VectorFromLocalToGlobal(AddedCS.Get_Y_BasisVector()));
		}


		/// <summary>
		///  Sets x,y coordinate system attribute orientation.
		/// </summary>
		/// <param name="base_x">Base x.</param>
		/// <param name="base_y">Base y.</param>
		public void SetOrientation(Vector2 base_x, Vector2 base_y)
		{
			m_base_x = base_x;
			m_base_y = base_y;
		}


		/// <summary>
		///  Sets x,y coordinate system attribute orientation.
		/// </summary>
		/// <param name="xv">X Vector.</param>
		public void SetOrientationX(Vector2 xv)
		{
			m_base_x = xv;
			// y is x turned +90 deg, so (1,0) gives y = (0,1). The input is not normalized, and y
			// takes on x's length.
			m_base_y.Set(-xv.y, xv.x);
		}


		/// <summary>
		///  Sets x,y coordinate system attribute orientation.
		/// </summary>
		/// <param name="yv">Y Vector.</param>
		public void SetOrientationY(Vector2 yv)
		{
			m_base_y = yv;
			// x is y turned -90 deg, so (0,1) gives x = (1,0). The input is not normalized.
			m_base_x.Set(yv.y, -yv.x);
		}


		/// <summary>
		///  Sets x,y coordinate system attribute orientation.
		/// </summary>
		/// <param name="rad_angle">Rad angle.</param>
		public void SetOrientationRad(float rad_angle)
		{
			float cosine = Mathf.Cos(rad_angle);
			float sine = Mathf.Sin(rad_angle);

			// The angle is measured counterclockwise from +x. Example: 90 deg gives x = (0,1) and
			// y = (-1,0).
			m_base_x.x = cosine;
			m_base_x.y = sine;
			m_base_y.x = -sine;
			m_base_y.y = cosine;
		}


		/// <summary>
		///  Sets x,y coordinate system attribute orientation.
		/// </summary>
		/// <param name="deg_angle">Deg angle.</param>
		public void SetOrientationDeg(float deg_angle)
		{
			SetOrientationRad(VtConstants.DEG_TO_RAD * deg_angle);
		}


		/// <summary>
		///  Rotates x,y coordinate system axes.
		/// </summary>
		/// <param name="rad_angle">Rad angle.</param>
		public void RotateMatrixRad(float rad_angle)
		{
			// A zero angle returns early and leaves the axes bit-for-bit unchanged.
			if (rad_angle != 0.0f)
			{
				Vector2 rx, ry;

				float cos = Mathf.Cos(rad_angle);
				float sin = Mathf.Sin(rad_angle);
				rx.x = cos;
				ry.x = -sin;
				rx.y = sin;
				ry.y = cos;

				Vector2 prev_x, prev_y;

				// Copies are made because the ref outputs alias the fields that the product reads.
				prev_x = m_base_x;
				prev_y = m_base_y;
				MultiplyMatrices(rx, ry, prev_x, prev_y, ref m_base_x, ref m_base_y);
			}
		}


		/// <summary>
		///  Rotates x,y coordinate system axes.
		/// </summary>
		/// <param name="deg_angle">Deg angle.</param>
		public void RotateMatrixDeg(float deg_angle)
		{
			RotateMatrixRad(VtConstants.DEG_TO_RAD * deg_angle);
		}


		/// <summary>
		///  Get the x axis of the coordinate system.
		/// </summary>
		/// <returns>X basis vector.</returns>
		public Vector2 Get_X_BasisVector()
		{
			return m_base_x;
		}


		/// <summary>
		///  Get the y axis of the coordinate system.
		/// </summary>
		/// <returns>Y basis vector.</returns>
		public Vector2 Get_Y_BasisVector()
		{
			return m_base_y;
		}


		/// <summary>
		///  Gets both x and y axes of the coordinate system as pass - by - reference variables.
		/// </summary>
		/// <param name="base_x">Base_x.</param>
		/// <param name="base_y">Base_y.</param>
		public void GetBasisVectors(ref Vector2 base_x, ref Vector2 base_y)
		{
			base_x = m_base_x;
			base_y = m_base_y;
		}


		/// <summary>
		///  Gets cs position.
		/// </summary>
		/// <returns>Position of the coordinate system origin.</returns>
		public Vector2 GetPosition()
		{
			return m_offset;
		}


		/// <summary>
		///  Gets cs position.
		/// </summary>
		/// <returns>Offset.</returns>
		public Vector2 GetOffset()
		{
			return m_offset;
		}


		/// <summary>
		///  Gets the orientation angles of the coordinate system.
		/// </summary>
		/// <returns>Orientation [deg].</returns>
		public float GetOrientationDeg()
		{
			// The result is the inverse of SetOrientationDeg, returned in [0,360). For example,
			// -90 reads back as 270.
			return MathFnc.NormalizeDeg_0_360(VtConstants.RAD_TO_DEG * Mathf.Atan2(m_base_x.y, m_base_x.x));
		}


		/// <summary>
		///  Convert point coordinates from local coordinate system to global coordinate system defined by x, y basis vectors and postion.
		/// </summary>
		/// <param name="local_point">Point in local coordinate system.</param>
		/// <returns>Global_point.</returns>
		public Vector2 PointFromLocalToGlobal(Vector2 local_point)
		{
			Vector2 global_point = MultiplyMatrixByVector(m_base_x, m_base_y, local_point);
			global_point += m_offset;

			return global_point;
		}


		/// <summary>
		///  Convert vector coordinates from local coordinate system to global coordinate system defined by x, y basis vectors.
		/// </summary>
		/// <param name="local_vector">Vector in local coordinate system.</param>
		/// <returns>Vector in global coordinate system.</returns>
		public Vector2 VectorFromLocalToGlobal(Vector2 local_vector)
		{
			return MultiplyMatrixByVector(m_base_x, m_base_y, local_vector);
		}


		/// <summary>
		///  Convert point coordinates from global coordinate system to local coordinate system defined by x, y basis vectors and postion.
		/// </summary>
		/// <param name="global_point">Point in the global coordinate system.</param>
		/// <returns>Point in the local coordinate system.</returns>
		public Vector2 PointFromGlobalToLocal(Vector2 global_point)
		{
			Vector2 relative_point = global_point - m_offset;
			// This is R^T*(p - offset), which is exact only for orthonormal axes.
			return new Vector2(Vector2.Dot(m_base_x, relative_point), Vector2.Dot(m_base_y, relative_point));
		}


		/// <summary>
		///  Convert vector coordinates from global coordinate system to local coordinate system defined by x, y basis vectors.
		/// </summary>
		/// <param name="global_vector">Global_vector.</param>
		/// <returns>Local_vector.</returns>
		public Vector2 VectorFromGlobalToLocal(Vector2 global_vector)
		{
			return new Vector2(Vector2.Dot(m_base_x, global_vector), Vector2.Dot(m_base_y, global_vector));
		}


		/// <summary>
		///  Convert coordinate system parameters from local coordinate system to global coordinate system.
		/// </summary>
		/// <param name="local_cs">Local_cs.</param>
		/// <returns>Global_cs.</returns>
		public FentatixCS2D CSFromLocalToGlobal(FentatixCS2D local_cs)
		{
			return new FentatixCS2D(VectorFromLocalToGlobal(local_cs.Get_X_BasisVector()), VectorFromLocalToGlobal(local_cs.Get_Y_BasisVector()),
			PointFromLocalToGlobal(local_cs.GetPosition()));
		}


		/// <summary>
		///  Convert coordinate system parameters from global coordinate system to local coordinate system.
		/// </summary>
		/// <param name="global_cs">Global_cs.</param>
		/// <returns>Local_cs.</returns>
		public FentatixCS2D CSFromGlobalToLocal(FentatixCS2D global_cs)
		{
			return new FentatixCS2D(VectorFromGlobalToLocal(global_cs.Get_X_BasisVector()), VectorFromGlobalToLocal(global_cs.Get_Y_BasisVector()),
			PointFromGlobalToLocal(global_cs.GetPosition()));
		}


		/// <summary>
		///  Helper function for multiplying column - vector form matrix with vector.
		/// </summary>
		/// <param name="mx">Mx.</param>
		/// <param name="my">My.</param>
		/// <param name="v">V.</param>
		Vector2 MultiplyMatrixByVector(Vector2 mx, Vector2 my, Vector2 v)
		{
			Vector2 res = new Vector2(0.0f, 0.0f);

			for (int i = 0; i < 2; i++)
			{
				// res = mx*v.x + my*v.y, so mx and my are the matrix columns.
				res[i] = mx[i] * v.x + my[i] * v.y;
			}

			return res;
		}


		/// <summary>
		///  Helper function for multiply matrices built from column vectors.
		/// </summary>
		/// <param name="x1">X1.</param>
		/// <param name="y1">Y1.</param>
		/// <param name="x2">X2.</param>
		/// <param name="y2">Y2.</param>
		/// <param name="xr">Xr.</param>
		/// <param name="yr">Yr.</param>
		void MultiplyMatrices(Vector2 x1, Vector2 y1, Vector2 x2, Vector2 y2, ref Vector2 xr, ref Vector2 yr)
		{
			// Each column of the result is the first matrix applied to one column of the second,
			// giving M1*M2.
			xr = MultiplyMatrixByVector(x1, y1, x2);
			yr = MultiplyMatrixByVector(x1, y1, y2);
		}

	}
}
