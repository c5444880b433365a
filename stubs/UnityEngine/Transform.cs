// Stand-in for the Unity engine (not the engine): Transform, plain host behaviour.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale of a GameObject, and its place in the hierarchy. The pose is
	/// held in world space; a parent only groups its children and does not carry them along.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 position = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);

		Transform Parent;
		List<Transform> Children = new List<Transform>();

		public Transform parent
		{
			get { return Parent; }
			set
			{
				if (Parent != null)
					Parent.Children.Remove(this);
				Parent = value;
				if (Parent != null)
					Parent.Children.Add(this);
			}
		}

		/// <summary>
		/// The scale with the parents' scales multiplied in.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 scale = localScale;
				if (Parent != null)
				{
					Vector3 parent_scale = Parent.lossyScale;
					scale.Set(scale.x * parent_scale.x, scale.y * parent_scale.y, scale.z * parent_scale.z);
				}
				return scale;
			}
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// Local point to world: scaled, rotated, then moved by the position.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 scale = lossyScale;
			return position + rotation * new Vector3(point.x * scale.x, point.y * scale.y, point.z * scale.z);
		}

		/// <summary>
		/// Local direction to world: rotated only.
		/// </summary>
		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public IEnumerator GetEnumerator()
		{
			return Children.GetEnumerator();
		}
	}
}
