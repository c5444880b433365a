using UnityEngine;
using Xunit;

// The UnityEngine stand-in keeps the scene (colliders, layer matrix, clock) in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Vector comparisons within a tolerance.
	/// </summary>
	static class Check
	{
		public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f)
		{
			Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " but was " + actual);
		}

		public static void Near(Vector2 expected, Vector2 actual, float tolerance = 1e-4f)
		{
			Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " but was " + actual);
		}
	}
}
