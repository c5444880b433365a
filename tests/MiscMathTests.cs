/*
 * Unit tests for the 3D and 2D coordinate frames in MiscMath. Each test builds a frame through a
 * setter, rotation or composition call. It then compares basis vectors, origin or angles with
 * values worked out by hand, so the numbers in the assertions trace each call. SameFrame and
 * Check.Near compare within 1e-4, and General gives a frame with three nonzero angles and an
 * offset for the composed-rotation checks.
 */
using System;
using UnityEngine;
using MiscMath;
using Xunit;

namespace Tests
{
	public class FentatixCSTests
	{
		/// <summary>
		/// The local +z direction, compared against the frame's Z basis vector.
		/// </summary>
		static readonly Vector3 Forward = new Vector3(0.0f, 0.0f, 1.0f);

		static FentatixCS General()
		{
			FentatixCS cs = new FentatixCS();
			cs.SetOrientationEuler(10.0f, 20.0f, 30.0f);
			cs.SetPosition(3.0f, 1.0f, 2.0f);
			return cs;
		}

		static void SameFrame(FentatixCS expected, FentatixCS actual)
		{
			Check.Near(expected.Get_X_BasisVector(), actual.Get_X_BasisVector());
			Check.Near(expected.Get_Y_BasisVector(), actual.Get_Y_BasisVector());
			Check.Near(expected.Get_Z_BasisVector(), actual.Get_Z_BasisVector());
			Check.Near(expected.GetPosition(), actual.GetPosition());
		}

		[Fact]
		public void Euler_ReadsBackAsEulerAndAsTheSameQuaternion()
		{
			FentatixCS cs = new FentatixCS();
			float x = 0.0f, y = 0.0f, z = 0.0f;

			cs.SetOrientationEuler(-30.0f, 200.0f, 50.0f);
			cs.GetOrientationEuler(ref x, ref y, ref z);
			// The angles come back as given, -30 and 200 included, not folded into another range.
			Assert.Equal(-30.0f, x, 3);
			Assert.Equal(200.0f, y, 3);
			Assert.Equal(50.0f, z, 3);

			Quaternion q = cs.GetOrientation();
			// The quaternion maps the unit x, y and z axes onto the frame's three basis vectors.
			Check.Near(cs.Get_X_BasisVector(), q * Vector3.right);
			Check.Near(cs.Get_Y_BasisVector(), q * Vector3.up);
			Check.Near(cs.Get_Z_BasisVector(), q * Forward);
		}

		[Fact]
		public void HPR_ReadsBackAndNegatesPitchAndRoll()
		{
			FentatixCS hpr = new FentatixCS();
			FentatixCS euler = new FentatixCS();
			float h = 0.0f, p = 0.0f, r = 0.0f;

			hpr.SetOrientationHPR(120.0f, 20.0f, -10.0f);
			hpr.GetOrientationHPR(ref h, ref p, ref r);
			Assert.Equal(120.0f, h, 3);
			Assert.Equal(20.0f, p, 3);
			Assert.Equal(-10.0f, r, 3);

			// The same frame from Euler angles: heading becomes the y angle, while pitch and roll
			// enter x and z negated.
			euler.SetOrientationEuler(-20.0f, 120.0f, 10.0f);
			SameFrame(euler, hpr);
		}

		[Fact]
		public void SingleAngles_StartFromTheIdentity()
		{
			FentatixCS cs = new FentatixCS();

			cs.SetOrientationH(90.0f);
			// Heading 90 turns the z axis onto +x and the x axis onto -z.
			Check.Near(Vector3.right, cs.Get_Z_BasisVector());
			Check.Near(Vector3.back, cs.Get_X_BasisVector());
			Assert.Equal(90.0f, cs.GetHeading(), 3);

			cs.SetOrientationP(30.0f);
			// Setting only the pitch drops the earlier heading; pitch 30 lifts z by sin 30 = 0.5
			// toward +y.
			Check.Near(new Vector3(0.0f, 0.5f, 0.8660254f), cs.Get_Z_BasisVector());

			cs.SetOrientationR(30.0f);
			// Roll 30 tips x to (cos 30, -sin 30, 0) and leaves z forward, so the pitch is gone as
			// well.
			Check.Near(new Vector3(0.8660254f, -0.5f, 0.0f), cs.Get_X_BasisVector());
			Check.Near(Forward, cs.Get_Z_BasisVector());

			cs.SetOrientationH(-90.0f);
			// A heading of -90 reads back as 270.
			Assert.Equal(270.0f, cs.GetHeading(), 3);
		}

		[Fact]
		public void SetHeading_TurnsAboutVerticalAndKeepsPitchAndRoll()
		{
			FentatixCS cs = new FentatixCS();
			float h = 0.0f, p = 0.0f, r = 0.0f;

			cs.SetOrientationHPR(350.0f, 10.0f, 5.0f);
			cs.SetHeading(10.0f);
			cs.GetOrientationHPR(ref h, ref p, ref r);
			// Unlike SetOrientationH, SetHeading keeps pitch 10 and roll 5 and changes only the
			// heading, from 350 to 10.
			Assert.Equal(10.0f, h, 3);
			Assert.Equal(10.0f, p, 3);
			Assert.Equal(5.0f, r, 3);
		}

		[Fact]
		public void AxisPairs_KeepTheFirstAxisAndCompleteARightHandedFrame()
		{
			Vector3 a = new Vector3(1.0f, 2.0f, 0.5f);
			Vector3 b = new Vector3(-1.0f, 1.0f, 2.0f);
			// Each entry holds the setter and the indices (0 = X, 1 = Y, 2 = Z) of the axis that
			// takes a and of the axis built from b.
			var pairs = new (Action<FentatixCS, Vector3, Vector3> set, int first, int second)[]
			{
				((cs, u, v) => cs.SetOrientationXY(u, v), 0, 1),
				((cs, u, v) => cs.SetOrientationXZ(u, v), 0, 2),
				((cs, u, v) => cs.SetOrientationYX(u, v), 1, 0),
				((cs, u, v) => cs.SetOrientationYZ(u, v), 1, 2),
				((cs, u, v) => cs.SetOrientationZX(u, v), 2, 0),
				((cs, u, v) => cs.SetOrientationZY(u, v), 2, 1),
			};

			foreach (var pair in pairs)
			{
				FentatixCS cs = new FentatixCS();
				pair.set(cs, a, b);
				Vector3[] axes = { cs.Get_X_BasisVector(), cs.Get_Y_BasisVector(), cs.Get_Z_BasisVector() };

				Check.Near(a.normalized, axes[pair.first]);
				// The second axis is rebuilt in the plane of a and b, leaning toward b.
				Assert.Equal(0.0f, Vector3.Dot(axes[pair.second], Vector3.Cross(a, b)), 4);
				Assert.True(Vector3.Dot(axes[pair.second], b) > 0.0f);
				Assert.Equal(0.0f, Vector3.Dot(axes[pair.first], axes[pair.second]), 4);
				Assert.Equal(1.0f, axes[pair.second].magnitude, 4);
				// Whichever pair is set, the frame stays right-handed: Z = X × Y.
				Check.Near(axes[2], Vector3.Cross(axes[0], axes[1]));

				// Parallel vectors leave the orientation as it was.
				FentatixCS before = new FentatixCS(cs);
				pair.set(cs, b, 2.0f * b);
				SameFrame(before, cs);
			}
		}

		[Fact]
		public void ToPointAndToDir_AimZWithoutRollAndFallBackWhenVertical()
		{
			FentatixCS cs = new FentatixCS();
			cs.SetPosition(1.0f, 0.0f, 1.0f);

			// The target lies 10 units along +x from the origin (1, 0, 1), so z points along +x
			// and y stays up, with no roll.
			Assert.True(cs.SetOrientationToPoint(new Vector3(11.0f, 0.0f, 1.0f)));
			Check.Near(Vector3.right, cs.Get_Z_BasisVector());
			Check.Near(Vector3.back, cs.Get_X_BasisVector());
			Check.Near(Vector3.up, cs.Get_Y_BasisVector());

			// Only the direction counts, not its length of 3.
			Assert.True(cs.SetOrientationToDir(new Vector3(0.0f, 0.0f, -3.0f)));
			Check.Near(Vector3.back, cs.Get_Z_BasisVector());
			Check.Near(new Vector3(-1.0f, 0.0f, 0.0f), cs.Get_X_BasisVector());

			// A point straight above gives no heading to aim by; the call returns false, and the
			// asserted axes show the frame it leaves.
			Assert.False(cs.SetOrientationToPoint(new Vector3(1.0f, 5.0f, 1.0f)));
			Check.Near(Vector3.up, cs.Get_Z_BasisVector());
			Check.Near(Vector3.back, cs.Get_Y_BasisVector());
			Check.Near(Vector3.right, cs.Get_X_BasisVector());

			cs.ResetOrientation();
			// A straight-down direction also returns false.
			Assert.False(cs.SetOrientationToDir(new Vector3(0.0f, -2.0f, 0.0f)));
			Check.Near(Vector3.up, cs.Get_Z_BasisVector());
		}

		[Fact]
		public void MoveAndTranslate_GlobalAndLocal()
		{
			FentatixCS cs = new FentatixCS();
			cs.SetOrientationH(90.0f);

			cs.Move(new Vector3(1.0f, 2.0f, 3.0f));
			cs.Translate(new Vector3(1.0f, 0.0f, 0.0f));
			// Move and Translate both act along global axes: (1, 2, 3) + (1, 0, 0).
			Check.Near(new Vector3(2.0f, 2.0f, 3.0f), cs.GetPosition());

			cs.MoveLocal(new Vector3(1.0f, 0.0f, 0.0f));
			cs.TranslateLocal(new Vector3(0.0f, 0.0f, 2.0f));
			// After heading 90, local x is global -z and local z is global +x, so the steps add
			// (0, 0, -1) and (2, 0, 0).
			Check.Near(new Vector3(4.0f, 2.0f, 2.0f), cs.GetPosition());
		}

		[Fact]
		public void RotateMatrix_TurnsAboutGlobalAxesAndKeepsThePosition()
		{
			FentatixCS cs = new FentatixCS();
			cs.SetPosition(1.0f, 2.0f, 3.0f);

			cs.RotateMatrixDeg(VtConstants.Y_AXIS, 90.0f);
			Check.Near(Vector3.back, cs.Get_X_BasisVector());
			Check.Near(Vector3.right, cs.Get_Z_BasisVector());

			// About the global X axis, so the z axis, now along X, stays.
			cs.RotateMatrixDeg(VtConstants.X_AXIS, 90.0f);
			// A +90 turn about X maps y to z and z to -y, so x (along -z) goes to +y and y goes to
			// +z.
			Check.Near(Vector3.up, cs.Get_X_BasisVector());
			Check.Near(Forward, cs.Get_Y_BasisVector());
			Check.Near(Vector3.right, cs.Get_Z_BasisVector());

			FentatixCS before = new FentatixCS(cs);
			// Axis value 7 leaves the orientation and the origin as they were.
			cs.RotateMatrixDeg(7, 90.0f);
			SameFrame(before, cs);
			Check.Near(new Vector3(1.0f, 2.0f, 3.0f), cs.GetPosition());
		}

		[Fact]
		public void RotateCS_TurnsTheOriginAboutThePivot()
		{
			FentatixCS cs = new FentatixCS();
			cs.SetPosition(1.0f, 0.0f, 0.0f);

			// The origin (1, 0, 0) turns about the pivot at the global origin and ends at (0, 0,
			// -1).
			cs.RotateCSDeg(VtConstants.Y_AXIS, 90.0f, Vector3.zero);
			Check.Near(Vector3.back, cs.GetPosition());
			Check.Near(Vector3.back, cs.Get_X_BasisVector());

			// The pivot is the frame's own origin, so only the axes turn: x stays along -z and y
			// turns from +y to -x.
			cs.RotateCSDeg(VtConstants.Z_AXIS, 90.0f, Vector3.back);
			Check.Near(Vector3.back, cs.GetPosition());
			Check.Near(Vector3.back, cs.Get_X_BasisVector());
			Check.Near(new Vector3(-1.0f, 0.0f, 0.0f), cs.Get_Y_BasisVector());
		}

		[Fact]
		public void ArbitraryVectorRotations_MatchTheAxisRotations()
		{
			Vector3 pivot = new Vector3(1.0f, 0.0f, -2.0f);
			FentatixCS expected = General();
			FentatixCS actual = General();

			expected.RotateCSDeg(VtConstants.Y_AXIS, 90.0f, pivot);
			// The global vector (0, 2, 0) acts like the Y axis, so its length does not matter.
			actual.RotateCSAroundArbitraryGlobalVectorDeg(new Vector3(0.0f, 2.0f, 0.0f), 90.0f, pivot);
			SameFrame(expected, actual);

			expected = General();
			actual = General();
			expected.RotateMatrixDeg(VtConstants.X_AXIS, 40.0f);
			actual.RotateMatrixAroundArbitraryGlobalVectorDeg(Vector3.right, 40.0f);
			SameFrame(expected, actual);

			// A local direction and pivot turn the frame as their global images do.
			Vector3 dir = new Vector3(1.0f, 1.0f, 0.0f).normalized;
			expected = General();
			actual = General();
			// Turning about a local direction matches turning about its global image.
			expected.RotateMatrixAroundArbitraryGlobalVectorDeg(expected.VectorFromLocalToGlobal(dir), 40.0f);
			actual.RotateMatrixAroundArbitraryLocalVectorDeg(dir, 40.0f);
			SameFrame(expected, actual);

			expected = General();
			actual = General();
			// The pivot is converted as a point and the direction as a vector.
			expected.RotateCSAroundArbitraryGlobalVectorDeg(expected.VectorFromLocalToGlobal(dir), 40.0f, expected.PointFromLocalToGlobal(pivot));
			actual.RotateCSAroundArbitraryLocalVectorDeg(dir, 40.0f, pivot);
			SameFrame(expected, actual);
		}

		[Fact]
		public void PointsAndVectors_ConvertBothWays()
		{
			FentatixCS cs = new FentatixCS();
			cs.SetOrientationH(90.0f);
			cs.SetPosition(5.0f, 0.0f, 0.0f);

			// Local x maps to global -z, so local (1, 0, 0) lands at (5, 0, 0) + (0, 0, -1).
			Check.Near(new Vector3(5.0f, 0.0f, -1.0f), cs.PointFromLocalToGlobal(Vector3.right));
			Check.Near(Vector3.right, cs.PointFromGlobalToLocal(new Vector3(5.0f, 0.0f, -1.0f)));
			// Vectors ignore the origin, so only the rotation applies.
			Check.Near(Vector3.back, cs.VectorFromLocalToGlobal(Vector3.right));
			Check.Near(Vector3.right, cs.VectorFromGlobalToLocal(Vector3.back));
		}

		[Fact]
		public void Frames_ConvertBothWaysAddAndInvert()
		{
			FentatixCS cs = General();
			FentatixCS local = new FentatixCS();
			local.SetOrientationHPR(30.0f, -20.0f, 60.0f);
			local.SetPosition(-1.0f, 4.0f, 2.0f);

			FentatixCS global = cs.CSFromLocalToGlobal(local);
			// CSFromGlobalToLocal undoes CSFromLocalToGlobal.
			SameFrame(local, cs.CSFromGlobalToLocal(global));

			// AddCS changes cs in place into the frame that CSFromLocalToGlobal returned.
			cs.AddCS(local);
			SameFrame(global, cs);

			FentatixCS original = new FentatixCS();
			original.SetOrientationH(90.0f);
			original.SetPosition(1.0f, 0.0f, 0.0f);
			FentatixCS inverse = new FentatixCS();
			inverse.SetAsInvertOf(original);
			// The inverse origin is the original origin (1, 0, 0) turned back by the inverse
			// rotation and negated: (0, 0, -1).
			Check.Near(Vector3.back, inverse.GetPosition());

			inverse.AddCS(original);
			// Adding the original to its inverse gives the identity frame at the origin.
			SameFrame(new FentatixCS(), inverse);
		}
	}

	public class FentatixCS2DTests
	{
		[Fact]
		public void Orientation_ByAngleOrByOneAxis()
		{
			FentatixCS2D cs = new FentatixCS2D();

			cs.SetOrientationDeg(90.0f);
			// At 90 deg the x axis points along +y and the y axis along -x.
			Check.Near(new Vector2(0.0f, 1.0f), cs.Get_X_BasisVector());
			Check.Near(new Vector2(-1.0f, 0.0f), cs.Get_Y_BasisVector());

			cs.Set(-90.0f, new Vector2(1.0f, 2.0f));
			// -90 reads back as 270.
			Assert.Equal(270.0f, cs.GetOrientationDeg(), 3);

			// One axis gives the other turned by 90 deg, with the same length.
			cs.SetOrientationX(new Vector2(0.0f, 2.0f));
			Check.Near(new Vector2(-2.0f, 0.0f), cs.Get_Y_BasisVector());
			cs.SetOrientationY(new Vector2(0.0f, 1.0f));
			Check.Near(new Vector2(1.0f, 0.0f), cs.Get_X_BasisVector());
		}

		[Fact]
		public void RotateMatrix_AddsToTheAngle()
		{
			FentatixCS2D cs = new FentatixCS2D(45.0f, Vector2.zero);

			cs.RotateMatrixDeg(30.0f);
			Assert.Equal(75.0f, cs.GetOrientationDeg(), 3);
			// Adding -100 deg to 75 gives -25, which reads back as 335.
			cs.RotateMatrixRad(-MathFnc.ToRadians(100.0f));
			Assert.Equal(335.0f, cs.GetOrientationDeg(), 3);
		}

		[Fact]
		public void Conversions_GoBothWays()
		{
			FentatixCS2D cs = new FentatixCS2D(90.0f, new Vector2(5.0f, 0.0f));
			FentatixCS2D local = new FentatixCS2D(30.0f, new Vector2(1.0f, 2.0f));

			// Local x points along global +y, so local (1, 0) lies at (5, 0) + (0, 1).
			Check.Near(new Vector2(5.0f, 1.0f), cs.PointFromLocalToGlobal(Vector2.right));
			Check.Near(Vector2.right, cs.PointFromGlobalToLocal(new Vector2(5.0f, 1.0f)));
			Check.Near(Vector2.up, cs.VectorFromLocalToGlobal(Vector2.right));
			Check.Near(Vector2.right, cs.VectorFromGlobalToLocal(Vector2.up));

			FentatixCS2D global = cs.CSFromLocalToGlobal(local);
			// Angles add, 90 + 30 = 120; the local origin (1, 2) turned by 90 is (-2, 1), so the
			// global origin is (5, 0) + (-2, 1) = (3, 1).
			Assert.Equal(120.0f, global.GetOrientationDeg(), 3);
			Check.Near(new Vector2(3.0f, 1.0f), global.GetPosition());
			FentatixCS2D back = cs.CSFromGlobalToLocal(global);
			Assert.Equal(30.0f, back.GetOrientationDeg(), 3);
			Check.Near(local.GetPosition(), back.GetPosition());
		}

		[Fact]
		public void AddCS_TurnsAndMovesByTheAddedFrame()
		{
			FentatixCS2D cs = new FentatixCS2D(30.0f, new Vector2(1.0f, 0.0f));

			cs.AddCS(new FentatixCS2D(60.0f, new Vector2(1.0f, 0.0f)));
			Assert.Equal(90.0f, cs.GetOrientationDeg(), 3);
			// The added origin (1, 0), turned by the current 30 deg, is (cos 30, sin 30), which is
			// added to (1, 0).
			Check.Near(new Vector2(1.8660254f, 0.5f), cs.GetPosition());
		}

		[Fact]
		public void FromFentatixCS_TakesTheXYProjection()
		{
			FentatixCS cs3 = new FentatixCS();
			cs3.SetOrientationR(-30.0f);
			cs3.SetPosition(1.0f, 2.0f, 3.0f);

			FentatixCS2D cs = new FentatixCS2D(cs3);
			// Roll -30 leaves the x axis at (cos 30, sin 30, 0), so the projected angle is +30 and
			// the z coordinate 3 is dropped.
			Assert.Equal(30.0f, cs.GetOrientationDeg(), 3);
			Check.Near(new Vector2(1.0f, 2.0f), cs.GetPosition());

			cs.Set(new FentatixCS());
			// An identity frame gives angle 0 at the origin.
			Assert.Equal(0.0f, cs.GetOrientationDeg(), 3);
			Check.Near(Vector2.zero, cs.GetPosition());
		}
	}
}
