using System;
using UnityEngine;
using MiscMath;
using MagicTrols;
using BeldaLin;
using SyleVo;

namespace Example
{
	/// <summary>
	/// Plays Unity's part for a FentatixWheel2D on the ground, then uses each library once.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			// The scene, set up as in the editor: the ground's top face is at y = 0, and the wheel's
			// mount sits so that the tyre presses 5 cm into it.
			GameObject ground = new GameObject("Ground");
			ground.transform.position = new Vector3(0.0f, -0.5f, 0.0f);
			ground.AddComponent<BoxCollider2D>().size = new Vector2(100.0f, 1.0f);

			GameObject car = new GameObject("Car");
			car.transform.position = new Vector3(0.0f, 0.6f, 0.0f);
			// The host does not integrate the car's motion; it keeps it rolling at 2 m/s.
			car.AddComponent<Rigidbody2D>().velocity = new Vector2(2.0f, 0.0f);

			GameObject wheelObject = new GameObject("Wheel");
			wheelObject.transform.position = new Vector3(0.0f, 0.3f, 0.0f);
			FentatixWheel2D wheel = wheelObject.AddComponent<FentatixWheel2D>();
			wheel.Body = car.transform;

			// The host: Start before the first step, then physics steps.
			wheelObject.SendMessage("Start");

			wheel.motorTorque = 500.0f;
			Step(wheelObject, 50);
			Report("Drive", wheel);

			wheel.motorTorque = 0.0f;
			wheel.brakeTorque = 2000.0f;
			Step(wheelObject, 50);
			Report("Brake", wheel);

			car.transform.position += new Vector3(0.0f, 2.0f, 0.0f);
			wheelObject.transform.position += new Vector3(0.0f, 2.0f, 0.0f);
			Step(wheelObject, 1);
			Report("Lifted", wheel);

			wheelObject.SendMessage("OnDrawGizmosSelected");

			// MiscMath: a frame turned 90 deg in heading at (5, 0, 0) maps local (1, 0, 0) to (5, 0, -1).
			FentatixCS frame = new FentatixCS();
			frame.SetOrientationH(90.0f);
			frame.SetPosition(5.0f, 0.0f, 0.0f);
			Console.WriteLine("MiscMath: local (1, 0, 0) is global {0}", frame.PointFromLocalToGlobal(new Vector3(1.0f, 0.0f, 0.0f)));

			// MagicTrols: a damped output following a step from 0 to 1.
			DampedOutput damped = new DampedOutput();
			damped.setSpecs(2.0f, 4.0f, 1.0f, 0.1f, VtUnits.Dimensionless, 0.0f, 2.0f);
			damped.setInput(1.0f);
			Console.Write("MagicTrols: damped output");
			for (int i = 0; i < 30; i++)
			{
				damped.updateValue();
				if (i % 5 == 4)
					Console.Write(" {0:F3}", damped.getOutput());
			}
			Console.WriteLine();

			// BeldaLin: a few values of a Perlin noise walk.
			PerlinLinearApplicator perlin = new PerlinLinearApplicator(new Vector2(1.5f, 2.5f), 30.0f, 0.1f);
			Console.Write("BeldaLin: Perlin walk");
			for (int i = 0; i < 5; i++)
				Console.Write(" {0:F3}", perlin.GetNewValue());
			Console.WriteLine();
		}

		/// <summary>
		/// Runs physics steps: FixedUpdate, then the clock moves on by one step.
		/// </summary>
		static void Step(GameObject obj, int count)
		{
			for (int i = 0; i < count; i++)
			{
				obj.SendMessage("FixedUpdate");
				Time.fixedTime += Time.fixedDeltaTime;
			}
		}

		static void Report(string phase, FentatixWheel2D wheel)
		{
			FentatixWheel2DHit hit;
			Vector2 pos;
			float angle;

			wheel.GetGroundHit(out hit);
			wheel.GetWorldPose(out pos, out angle);
			Console.WriteLine("{0}: isGrounded {1}, wheelTravel {2:F4}, rpm {3:F1}, backTorque {4:F1}, ground force {5}, slip {6:F3}, pose {7} at {8:F1} deg",
				phase, wheel.isGrounded, wheel.wheelTravel, wheel.rpm, wheel.backTorque, hit.world_force, hit.slip, pos, angle);
		}
	}
}
