/*
 * Exercises the BeldaLin helpers through the UnityEngine host classes. MiscExtensionsTests checks
 * the vector, Transform, GameObject, layer mask, colour and curve extensions by tracing known
 * inputs to exact results. PerlinLinearApplicatorTests checks that the noise walk stays in [0, 1],
 * changes in small steps, reflects off the box walls and obeys its start settings and box limits.
 * Expected noise values come from Mathf.PerlinNoise at the points the walk should reach.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldaLin;
using Xunit;

namespace Tests
{
	public class MiscExtensionsTests
	{
		[Fact]
		public void VectorHelpers_ChangeTheCallersVector()
		{
			Vector3 v = new Vector3(3.0f, 7.0f, 4.0f);
			// Only x and z count: sqrt(3*3 + 4*4) = 5, and dividing by 5 gives (0.6, 0, 0.8).
			Assert.Equal(5.0f, v.MagnitudeXZ(), 4);
			Check.Near(new Vector3(0.6f, 0.0f, 0.8f), v.NormalizedXZ());
			// A vector with no x or z part normalizes to zero instead of dividing by a zero
			// length.
			Check.Near(Vector3.zero, new Vector3(0.0f, 5.0f, 0.0f).NormalizedXZ());

			// The helpers are called on the local itself, and the assertions show they change it
			// in place.
			Vector2 dir = Vector2.zero;
			dir.SetAsUnitDirRad(Mathf.PI / 2.0f);
			Check.Near(Vector2.up, dir);
			dir.SetAsUnitDirDeg(180.0f);
			Check.Near(new Vector2(-1.0f, 0.0f), dir);
			dir.MultiplyX(3.0f);
			Check.Near(new Vector2(-3.0f, 0.0f), dir);

			v = new Vector3(1.0f, 2.0f, 3.0f);
			v.FlipX();
			v.FlipY();
			v.FlipZ();
			Check.Near(new Vector3(-1.0f, -2.0f, -3.0f), v);
			v.MultiplyX(2.0f);
			v.MultiplyY(3.0f);
			v.MultiplyZ(-1.0f);
			Check.Near(new Vector3(-2.0f, -6.0f, 3.0f), v);
			v.AddX(1.0f);
			v.AddY(1.0f);
			v.AddZ(1.0f);
			Check.Near(new Vector3(-1.0f, -5.0f, 4.0f), v);
		}

		[Fact]
		public void TransformHelpers_ChangeOneCoordinate()
		{
			Transform t = new GameObject("t").transform;
			t.position = new Vector3(1.0f, 2.0f, 3.0f);

			t.SetPositionX(4.0f);
			t.SetPositionY(5.0f);
			t.SetPositionZ(6.0f);
			Check.Near(new Vector3(4.0f, 5.0f, 6.0f), t.position);
			t.FlipPositionX();
			t.FlipPositionY();
			t.FlipPositionZ();
			Check.Near(new Vector3(-4.0f, -5.0f, -6.0f), t.position);
			t.MultiplyPositionX(2.0f);
			t.MultiplyPositionY(-1.0f);
			t.MultiplyPositionZ(0.5f);
			// Trace: (-4, -5, -6) times (2, -1, 0.5) gives (-8, 5, -3). Adding 1 to each part then
			// gives (-7, 6, -2) below.
			Check.Near(new Vector3(-8.0f, 5.0f, -3.0f), t.position);
			t.AddPositionX(1.0f);
			t.AddPositionY(1.0f);
			t.AddPositionZ(1.0f);
			Assert.Equal(-7.0f, t.GetPositionX());
			Assert.Equal(6.0f, t.GetPositionY());
			Assert.Equal(-2.0f, t.GetPositionZ());
		}

		[Fact]
		public void GameObjectHelpers_WalkTheHierarchy()
		{
			// root (Collider, Rigidbody) > a "Wheel" (Collider, Renderer, Rigidbody) > c (Collider, Renderer, Animation)
			//                            > b "Wheel" (Collider)
			GameObject root = new GameObject("root");
			GameObject a = new GameObject("a");
			GameObject b = new GameObject("b");
			GameObject c = new GameObject("c");
			a.transform.parent = root.transform;
			b.transform.parent = root.transform;
			c.transform.parent = a.transform;
			a.tag = "Wheel";
			b.tag = "Wheel";
			Collider colRoot = root.AddComponent<Collider>();
			Collider colA = a.AddComponent<Collider>();
			Collider colB = b.AddComponent<Collider>();
			Collider colC = c.AddComponent<Collider>();
			Renderer rendA = a.AddComponent<Renderer>();
			Renderer rendC = c.AddComponent<Renderer>();
			root.AddComponent<Rigidbody>();
			Rigidbody rigidA = a.AddComponent<Rigidbody>();
			Animation anim = c.AddComponent<Animation>();

			Assert.True(a.HasRigidbody());
			Assert.False(c.HasRigidbody());
			Assert.True(c.HasAnimation());
			Assert.False(a.HasAnimation());

			anim.clip = new AnimationClip();
			anim.clip.name = "run";
			// SetSpeed acts on the state named after the default clip, so "run" becomes 2 while
			// "walk", which is never set, keeps 1.
			anim.SetSpeed(2.0f);
			Assert.Equal(2.0f, anim["run"].speed);
			Assert.Equal(1.0f, anim["walk"].speed);

			root.SetLayerRecursively(8);
			Assert.All(new[] { root, a, b, c }, obj => Assert.Equal(8, obj.layer));

			root.SetCollisionRecursively(false);
			Assert.All(new[] { colRoot, colA, colB, colC }, col => Assert.False(col.enabled));
			root.SetVisualRecursively(false);
			Assert.False(rendA.enabled);
			Assert.False(rendC.enabled);

			// Only the tagged objects a and b count; root is "Untagged", and c is untagged even
			// though its parent is tagged.
			Assert.Equal(new[] { colA, colB }, root.GetComponentsInChildrenWithTag<Collider>("Wheel"));
			// The order root, a, c, b shows a depth-first walk: a's child c comes before a's
			// sibling b.
			Assert.Equal(new List<Collider> { colRoot, colA, colC, colB }, MiscExtensions.GetComponentsInChildren<Collider>(root));
			// Objects without the component add nothing: a and b are tagged but have no Animation, root has no Renderer.
			Assert.Empty(root.GetComponentsInChildrenWithTag<Animation>("Wheel"));
			Assert.Equal(new List<Renderer> { rendA, rendC }, MiscExtensions.GetComponentsInChildren<Renderer>(root));

			// The search starts at c itself and stops at the nearest match, so it returns a's
			// Rigidbody rather than root's.
			Assert.Same(rigidA, c.GetComponentInParents<Rigidbody>());
			Assert.Null(b.GetComponentInParents<Animation>());
			// The list runs from the object itself outward to the root.
			Assert.Equal(new[] { colC, colA, colRoot }, c.GetComponentsInParents<Collider>());
			Assert.Equal(new List<Collider> { colC, colA, colRoot }, c.GetComponentsListInParents<Collider>());
		}

		[Fact]
		public void GetCollisionMask_ClearsTheBitsOfIgnoredLayers()
		{
			GameObject obj = new GameObject("obj");
			// Physics holds its ignore matrix in static state, so the finally block restores it
			// for other tests.
			Physics.IgnoreLayerCollision(0, 2, true);
			try
			{
				// With layers 0 and 2 ignoring each other, layer 0's mask is -1 with bit 2
				// cleared, which is -5. Seen from layer 2, bit 0 is cleared instead, giving -2.
				Assert.Equal(-5, obj.GetCollisionMask());
				Assert.Equal(-2, obj.GetCollisionMask(2));
			}
			finally
			{
				Physics.IgnoreLayerCollision(0, 2, false);
			}
			Assert.Equal(-1, obj.GetCollisionMask());
		}

		[Fact]
		public void WithAlpha_KeepsTheColour()
		{
			Color color = new Color(0.1f, 0.2f, 0.3f, 1.0f).WithAlpha(0.5f);

			Assert.Equal(new[] { 0.1f, 0.2f, 0.3f, 0.5f }, new[] { color.r, color.g, color.b, color.a });
		}

		[Fact]
		public void Linearize_SetsTangentsToTheNeighbouringSlopes()
		{
			// The keys at time 2 and at time 3 each come in pairs with the same time, so the slope
			// between the two keys of a pair has a zero time step.
			AnimationCurve curve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(2.0f, 4.0f), new Keyframe(2.0f, 1.0f), new Keyframe(3.0f, 5.0f), new Keyframe(3.0f, 6.0f));

			curve.Linearize();
			Keyframe[] keys = curve.keys;
			// The slopes are 2 for (0,0) to (2,4), and 4 for (2,1) to (3,5). A value that drops at
			// equal times (4 to 1) gives float.MinValue, and one that rises (5 to 6) gives
			// float.MaxValue. The first in-tangent and the last out-tangent stay 0.
			Assert.Equal(new[] { 0.0f, 2.0f, float.MinValue, 4.0f, float.MaxValue }, new[] { keys[0].inTangent, keys[1].inTangent, keys[2].inTangent, keys[3].inTangent, keys[4].inTangent });
			Assert.Equal(new[] { 2.0f, float.MinValue, 4.0f, float.MaxValue, 0.0f }, new[] { keys[0].outTangent, keys[1].outTangent, keys[2].outTangent, keys[3].outTangent, keys[4].outTangent });
			// Linearize changes only the tangents; the duplicate-time key keeps its time and
			// value.
			Assert.Equal(new[] { 2.0f, 1.0f }, new[] { keys[2].time, keys[2].value });
		}
	}

	public class PerlinLinearApplicatorTests
	{
		[Fact]
		public void GetNewValue_WalksSmoothlyThroughTheNoise()
		{
			PerlinLinearApplicator perlin = new PerlinLinearApplicator(new Vector2(1.3f, 2.7f), 30.0f, 0.01f);
			float last = perlin.GetNewValue();
			float lowest = last, highest = last;

			for (int i = 0; i < 1000; i++)
			{
				float value = (i % 2 == 0) ? perlin.GetNewValue() : perlin.GetNewValue(0.01f);
				Assert.InRange(value, 0.0f, 1.0f);
				// Each step is 0.01 long, so the noise should change by less than 0.05 between
				// readings. The final check below confirms the walk still moves by more than 0.1
				// overall.
				Assert.True(System.Math.Abs(value - last) < 0.05f);
				last = value;
				lowest = System.Math.Min(lowest, value);
				highest = System.Math.Max(highest, value);
			}
			Assert.True(highest - lowest > 0.1f);
		}

		[Fact]
		public void Walk_ReflectsOffEachWall()
		{
			// start, direction [deg], and the two points the walk reaches with steps of 0.5.
			var cases = new (Vector2 start, float dir, Vector2 first, Vector2 second)[]
			{
				(new Vector2(9.8f, 5.0f), 0.0f, new Vector2(9.7f, 5.0f), new Vector2(9.2f, 5.0f)),
				(new Vector2(0.2f, 5.0f), 180.0f, new Vector2(0.3f, 5.0f), new Vector2(0.8f, 5.0f)),
				(new Vector2(5.0f, 9.8f), 90.0f, new Vector2(5.0f, 9.7f), new Vector2(5.0f, 9.2f)),
				(new Vector2(5.0f, 0.2f), 270.0f, new Vector2(5.0f, 0.3f), new Vector2(5.0f, 0.8f)),
			};

			// Each walk first steps by 0.5 before its first value. From 9.8, moving in x, the
			// point reaches 10.3, which reflects off the wall at 10 to 9.7. The next step heads
			// back to 9.2.
			foreach (var c in cases)
			{
				PerlinLinearApplicator perlin = new PerlinLinearApplicator(c.start, c.dir, 0.5f);
				Assert.Equal(Mathf.PerlinNoise(c.first.x, c.first.y), perlin.GetNewValue(), 4);
				Assert.Equal(Mathf.PerlinNoise(c.second.x, c.second.y), perlin.GetNewValue(0.5f), 4);
			}
		}

		[Fact]
		public void StartSettings_ClipAndTurnTheNextWalk()
		{
			PerlinLinearApplicator perlin = new PerlinLinearApplicator();

			perlin.StartPos = new Vector2(12.0f, -3.0f);
			Check.Near(new Vector2(12.0f, -3.0f), perlin.StartPos);
			perlin.ClipToBox = true;
			perlin.StartPos = new Vector2(12.0f, -3.0f);
			// With ClipToBox set, (12, -3) is clamped to the box edges 10 and 0.
			Check.Near(new Vector2(10.0f, 0.0f), perlin.StartPos);

			perlin.StartPos = new Vector2(1.0f, 1.0f);
			perlin.StartDir = 90.0f;
			perlin.dT = 0.25f;
			perlin.Init();
			// The first value is taken after one step: from (1, 1) at 90 deg with dT 0.25, the
			// point is (1, 1.25).
			Assert.Equal(Mathf.PerlinNoise(1.0f, 1.25f), perlin.GetNewValue(), 4);

			perlin.Init(new Vector2(2.0f, 2.0f), 180.0f, 0.5f);
			Assert.Equal(Mathf.PerlinNoise(1.5f, 2.0f), perlin.GetNewValue(), 4);
		}

		[Fact]
		public void SetBox_RejectsAnEmptyRangeAndKeepsTheOldBox()
		{
			PerlinLinearApplicator perlin = new PerlinLinearApplicator(new Vector2(9.8f, 5.0f), 0.0f, 0.5f);

			Assert.False(perlin.SetBox(5.0f, 5.0f));
			Assert.True(perlin.SetBox(0.0f, 20.0f));
			// Both rejected calls leave the box at [0, 20]. So 9.8 + 0.5 = 10.3 passes without a
			// reflection at 10.
			Assert.False(perlin.SetBox(30.0f, 1.0f));
			Assert.Equal(Mathf.PerlinNoise(10.3f, 5.0f), perlin.GetNewValue(), 4);
		}
	}
}
