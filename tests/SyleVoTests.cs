/*
 * Tests for FentatixWheel2D, a wheel that casts down from its mount to find ground under a 2D
 * body. Build sets up a ground box, a car body and a wheel in a scene of its own and calls Start.
 * Step advances by sending FixedUpdate and moving the fixed clock on, and Hit reads the ground
 * contact the wheel reports. The tests cover suspension travel and force, drive, slip, braking, a
 * forced spin, layer masks, the wheel pose, clamped settings and the gizmo output.
 */
using System;
using System.IO;
using UnityEngine;
using SyleVo;
using Xunit;

namespace Tests
{
	public class FentatixWheel2DTests
	{
		// Each scene stands at its own x, away from the colliders of the others.
		static float NextX = 1000.0f;

		/// <summary>
		/// The current test's scene; xUnit creates a new instance for each test, so these fields
		/// are not shared between tests.
		/// </summary>
		float X;
		GameObject Ground;
		GameObject Car;
		Rigidbody2D Body;
		GameObject WheelObject;
		FentatixWheel2D Wheel;

		/// <summary>
		/// As the example sets it up: the ground's top face at y = 0, the car's body above, and the
		/// wheel's mount at 0.3, so the tyre (radius 0.35) presses 5 cm into the ground. Then Start.
		/// </summary>
		void Build(float carSpeed = 0.0f)
		{
			// The first scene stands at x = 1010, the next at 1020, and so on.
			X = NextX += 10.0f;
			Ground = new GameObject("Ground");
			Ground.transform.position = new Vector3(X, -0.05f, 0.0f);
			Ground.AddComponent<BoxCollider2D>().size = new Vector2(4.0f, 0.1f);

			Car = new GameObject("Car");
			Car.transform.position = new Vector3(X, 0.6f, 0.0f);
			Body = Car.AddComponent<Rigidbody2D>();
			// A nonzero carSpeed starts the body rolling, as the braking test uses.
			Body.velocity = new Vector2(carSpeed, 0.0f);

			WheelObject = new GameObject("Wheel");
			WheelObject.transform.position = new Vector3(X, 0.3f, 0.0f);
			Wheel = WheelObject.AddComponent<FentatixWheel2D>();
			Wheel.Body = Car.transform;
			WheelObject.SendMessage("Start");
		}

		void Step(int count)
		{
			for (int i = 0; i < count; i++)
			{
				WheelObject.SendMessage("FixedUpdate");
				// The fixed clock moves on after each FixedUpdate, so the next step sees a later
				// time.
				Time.fixedTime += Time.fixedDeltaTime;
			}
		}

		FentatixWheel2DHit Hit()
		{
			FentatixWheel2DHit hit;
			Wheel.GetGroundHit(out hit);
			return hit;
		}

		[Fact]
		public void Ground_NearestHitBesideTheCarGivesTravelAndAnUpForceThatNeverPulls()
		{
			Build();
			// A deeper box added first, and the car's own collider around the ray start.
			GameObject deeper = new GameObject("Deeper");
			deeper.transform.position = new Vector3(X, -0.7f, 0.0f);
			deeper.AddComponent<BoxCollider2D>();
			Car.AddComponent<BoxCollider2D>();

			Step(2);
			FentatixWheel2DHit hit = Hit();
			Assert.True(Wheel.isGrounded);
			// The 5 cm press shows as a travel of -0.05.
			Assert.Equal(-0.05f, Wheel.wheelTravel, 4);
			// The hit is the Ground box, not the deeper box added first and not the car's own
			// collider.
			Assert.Same(Ground.GetComponent<BoxCollider2D>(), hit.collider);
			Check.Near(new Vector2(X, 0.0f), hit.world_point);
			Check.Near(Vector2.up, hit.world_normal);
			// Spring only, now that the travel holds still: 0.05 * 100000.
			Assert.Equal(5000.0f, hit.world_force.y, 1);

			// The wheel leaves the ground fast: the damper would pull, so the force is zero.
			WheelObject.transform.position += new Vector3(0.0f, 0.15f, 0.0f);
			// The mount now stands at 0.45 and the travel jumps from -0.05 to 0.1 in one step, so
			// the wheel still touches but moves away fast.
			Step(1);
			Assert.True(Wheel.isGrounded);
			Assert.Equal(0.1f, Wheel.wheelTravel, 4);
			Assert.Equal(0.0f, Hit().world_force.y);
		}

		[Fact]
		public void Drive_MotorTorqueSpinsTheWheelAndPushesTheBodyForward()
		{
			Build();
			// The first contact comes in fast (the travel starts at 0), so the suspension settles first.
			Step(5);
			// Clearing the body's force total lets the next check see only what this one step
			// adds.
			Body.totalForce = Vector2.zero;
			Wheel.motorTorque = 500.0f;

			Step(1);
			FentatixWheel2DHit hit = Hit();
			Assert.True(Wheel.rpm > 0.0f);
			Assert.InRange(hit.world_force.x, 1.0f, 5000.0f);
			// The body receives the same force that the hit reports.
			Check.Near(hit.world_force, Body.totalForce, 0.01f);
			Assert.False(hit.is_slipping);
		}

		[Fact]
		public void Drive_LargeTorqueSlipsAtFrictionTimesLoad()
		{
			foreach (PhysicsMaterial2D material in new[] { null, new PhysicsMaterial2D() })
			{
				Build();
				if (material != null)
				{
					material.friction = 0.5f;
					Ground.GetComponent<BoxCollider2D>().sharedMaterial = material;
				}
				Wheel.motorTorque = 10000.0f;

				Step(150);
				FentatixWheel2DHit hit = Hit();
				Assert.True(hit.is_slipping);
				Assert.Equal(1.0f, hit.slip);
				// With no material the friction counts as 1, giving 1 × 5000; the 0.5 material
				// halves it to 2500.
				Assert.Equal((material == null ? 1.0f : 0.5f) * 5000.0f, hit.world_force.x, 0);
			}
		}

		[Fact]
		public void Brake_StopsASpinningWheelAndHoldsIt()
		{
			Build(2.0f);
			Wheel.motorTorque = 500.0f;
			Step(50);
			Assert.True(Wheel.rpm > 50.0f);

			Wheel.motorTorque = 0.0f;
			Wheel.brakeTorque = 2000.0f;
			Step(50);
			Assert.Equal(0.0f, Wheel.rpm);
			Step(20);
			// Twenty more steps stay at 0, so the brake holds the wheel still.
			Assert.Equal(0.0f, Wheel.rpm);
		}

		[Fact]
		public void ForcedSpin_HoldsTheSpeedAndReportsTheBackTorqueUntilMotorTorqueIsSet()
		{
			Build();
			Wheel.angularVelocity = Mathf.PI;
			// pi rad/s is half a turn per second, which is 30 rpm.
			Assert.Equal(30.0f, Wheel.rpm, 3);
			Wheel.rpm = 100.0f;

			Step(10);
			Assert.Equal(100.0f, Wheel.rpm, 3);
			// While the speed is forced, the torque that holds it shows as negative back torque.
			Assert.True(Wheel.backTorque < 0.0f);

			// Setting the motor torque ends the forced spin: the wheel slows and the back torque
			// drops to zero.
			Wheel.motorTorque = 0.0f;
			Step(10);
			Assert.True(Wheel.rpm < 99.0f);
			Assert.Equal(0.0f, Wheel.backTorque);
		}

		[Fact]
		public void Airborne_WithNoGroundInReachOrOnAMaskedLayer()
		{
			Build();
			Ground.layer = 3;
			Wheel.Layer_Mask = ~(1 << 3);
			Step(1);
			Assert.False(Wheel.isGrounded);
			// Airborne, the travel reads 0.2.
			Assert.Equal(0.2f, Wheel.wheelTravel);

			Wheel.Layer_Mask = 1 << 3;
			Step(1);
			Assert.True(Wheel.isGrounded);

			WheelObject.transform.position += new Vector3(0.0f, 2.0f, 0.0f);
			Step(1);
			Assert.False(Wheel.isGrounded);
			Assert.Equal(0.2f, Wheel.wheelTravel);
		}

		[Fact]
		public void Pose_GivesTheWheelCentreAndItsTurnedAngle()
		{
			Build();
			// pi rad/s turns the wheel 3.6 deg a step, clockwise as it rolls forward.
			Wheel.angularVelocity = Mathf.PI;
			Step(10);

			Vector2 world, local;
			float worldAngle, localAngle;
			Wheel.GetWorldPose(out world, out worldAngle);
			Wheel.GetLocalPose(out local, out localAngle);
			// Ten steps of 3.6 deg turn 36 deg clockwise, which reads as 360 - 36 = 324; the body
			// is not turned, so the world angle matches.
			Assert.Equal(324.0f, localAngle, 2);
			Assert.Equal(324.0f, worldAngle, 2);
			Check.Near(new Vector2(X, 0.3f) + local, world);
			// The 5 cm press lifts the centre above the mount by no more than 5 cm.
			Assert.InRange(local.y, 0.0f, 0.05f);
		}

		[Fact]
		public void Settings_AreHeldInRange()
		{
			Build();
			Wheel.baseNrOfSubsteps = 2.0f;
			// Values below 4 are raised to 4.
			Assert.Equal(4.0f, Wheel.baseNrOfSubsteps);
			Wheel.baseNrOfSubsteps = 10.0f;
			Assert.Equal(10.0f, Wheel.baseNrOfSubsteps);

			Wheel.Sp.WheelRadius = 0.0001f;
			Step(1);
			// After a step the radius reads 0.001 in place of 0.0001.
			Assert.Equal(0.001f, Wheel.Sp.WheelRadius);
		}

		[Fact]
		public void Gizmos_DrawTheWheelAndItsTravel()
		{
			Build();
			TextWriter console = Console.Out;
			StringWriter drawn = new StringWriter();
			// The gizmo calls write to the console, so that output is captured here and the
			// console is restored in finally even if the message throws.
			Console.SetOut(drawn);
			try
			{
				WheelObject.SendMessage("OnDrawGizmosSelected");
			}
			finally
			{
				Console.SetOut(console);
			}

			string[] lines = drawn.ToString().Trim().Split('\n');
			// The first line is the tyre circle at the mount with radius 0.35, and the second is
			// the travel line from 0.10 to 0.50, 0.2 either side of the mount.
			Assert.Equal(4, lines.Length);
			Assert.Contains("wire sphere at (" + X.ToString("F2") + ", 0.30, 0.00) radius 0.350 RGBA(0.000, 1.000", lines[0]);
			Assert.Contains("line from (" + X.ToString("F2") + ", 0.10, 0.00) to (" + X.ToString("F2") + ", 0.50, 0.00) RGBA(0.000, 0.000, 1.000", lines[1]);
		}
	}
}
