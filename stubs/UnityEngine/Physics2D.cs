// Stand-in for the Unity engine (not the engine): 2D bodies, box colliders and ray casts, plain host behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A 2D body. Nothing moves it here; it reports velocities and sums the forces it is given.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity = Vector2.zero;
		/// <summary>
		/// Spin about z [deg/s], counterclockwise positive.
		/// </summary>
		public float angularVelocity = 0.0f;
		public Vector2 totalForce = Vector2.zero;

		/// <summary>
		/// Velocity of a world point moving with the body: v + w x r, r taken from the body's position.
		/// </summary>
		public Vector2 GetPointVelocity(Vector2 point)
		{
			Vector2 r = point - (Vector2)transform.position;
			float w = angularVelocity * Mathf.Deg2Rad;

			return velocity + new Vector2(-w * r.y, w * r.x);
		}

		public void AddForceAtPosition(Vector2 force, Vector2 position)
		{
			totalForce += force;
		}
	}

	/// <summary>
	/// Friction of a 2D surface.
	/// </summary>
	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
	}

	/// <summary>
	/// A 2D collision shape.
	/// </summary>
	public class Collider2D : Component
	{
		public PhysicsMaterial2D sharedMaterial;
	}

	/// <summary>
	/// An axis-aligned box of the given size, centred at its object's position plus offset.
	/// </summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1.0f, 1.0f);
		public Vector2 offset = Vector2.zero;
	}

	/// <summary>
	/// One place where a ray met a collider.
	/// </summary>
	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 normal;
		public float distance;

		/// <summary>
		/// The Rigidbody2D on the collider's object or on its nearest parent that has one, or null.
		/// </summary>
		public Rigidbody2D rigidbody
		{
			get
			{
				for (Transform t = (collider != null) ? collider.transform : null; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}

	/// <summary>
	/// Ray casts against every BoxCollider2D that has been added to a GameObject.
	/// </summary>
	public static class Physics2D
	{
		internal static List<BoxCollider2D> Boxes = new List<BoxCollider2D>();

		/// <summary>
		/// Every box on a layer in layerMask that the ray meets within distance. A ray that starts
		/// inside a box hits it at distance 0, with the normal against the ray.
		/// </summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;

			foreach (BoxCollider2D box in Boxes)
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0)
					continue;

				Vector2 center = (Vector2)box.transform.position + box.offset;
				Vector2 min = center - 0.5f * box.size;
				Vector2 max = center + 0.5f * box.size;
				float t_enter = 0.0f;
				float t_exit = distance;
				Vector2 normal = -1.0f * dir;
				bool missed = false;

				// Slab test: the ray is inside the box where it is inside both axis ranges.
				for (int axis = 0; axis < 2 && !missed; axis++)
				{
					if (Math.Abs(dir[axis]) < 1e-9f)
					{
						missed = origin[axis] < min[axis] || origin[axis] > max[axis];
						continue;
					}
					float t1 = (min[axis] - origin[axis]) / dir[axis];
					float t2 = (max[axis] - origin[axis]) / dir[axis];
					Vector2 face_normal = Vector2.zero;
					face_normal[axis] = -Mathf.Sign(dir[axis]);
					if (t1 > t2)
					{
						float t = t1;
						t1 = t2;
						t2 = t;
					}
					if (t1 > t_enter)
					{
						t_enter = t1;
						normal = face_normal;
					}
					if (t2 < t_exit)
						t_exit = t2;
					missed = t_enter > t_exit;
				}

				if (!missed)
				{
					RaycastHit2D hit = new RaycastHit2D();
					hit.collider = box;
					hit.distance = t_enter;
					hit.point = origin + dir * t_enter;
					hit.normal = normal;
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}
	}
}
