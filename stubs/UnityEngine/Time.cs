// Stand-in for the Unity engine (not the engine): the physics step clock, advanced by the host's loop.
namespace UnityEngine
{
	/// <summary>
	/// Physics step length and the time of the current step [s].
	/// </summary>
	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float fixedTime = 0.0f;
	}
}
