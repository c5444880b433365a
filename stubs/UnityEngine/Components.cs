// Stand-in for the Unity engine (not the engine): the 3D components this project reads, plain host behaviour.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A 3D physics body; here only its presence counts.
	/// </summary>
	public class Rigidbody : Component
	{
	}

	/// <summary>
	/// A 3D collision shape that can be switched off.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// What draws an object; it can be switched off.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// A named animation.
	/// </summary>
	public class AnimationClip : Object
	{
	}

	/// <summary>
	/// The playback settings of one clip in an Animation.
	/// </summary>
	public class AnimationState
	{
		public float speed = 1.0f;
	}

	/// <summary>
	/// Plays clips; clip is the default one. Each clip name has its own state, made when it is
	/// first asked for.
	/// </summary>
	public class Animation : Component
	{
		public AnimationClip clip;

		Dictionary<string, AnimationState> States = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!States.ContainsKey(name))
					States[name] = new AnimationState();
				return States[name];
			}
		}
	}
}
