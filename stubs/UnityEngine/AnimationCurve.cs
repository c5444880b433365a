// Stand-in for the Unity engine (not the engine): AnimationCurve and Keyframe as key containers; the curve is not evaluated.
namespace UnityEngine
{
	/// <summary>
	/// A key of a curve: where it is and the slopes that enter and leave it.
	/// </summary>
	public struct Keyframe
	{
		public float time { get; private set; }
		public float value { get; private set; }
		public float inTangent { get; private set; }
		public float outTangent { get; private set; }

		public Keyframe(float time, float value) : this(time, value, 0.0f, 0.0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>
	/// A curve through keys. keys hands out and takes in copies, as in Unity.
	/// </summary>
	public class AnimationCurve
	{
		Keyframe[] Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			Keys = (Keyframe[])keys.Clone();
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])Keys.Clone(); }
			set { Keys = (Keyframe[])value.Clone(); }
		}

		public int length { get { return Keys.Length; } }
	}
}
