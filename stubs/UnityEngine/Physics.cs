// Stand-in for the Unity engine (not the engine): the 3D layer collision matrix and LayerMask, plain host behaviour.
namespace UnityEngine
{
	/// <summary>
	/// Which of the 32 layers collide with each other; every pair collides until it is ignored.
	/// </summary>
	public static class Physics
	{
		static bool[,] Ignored = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			Ignored[layer1, layer2] = ignore;
			Ignored[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return Ignored[layer1, layer2];
		}
	}

	/// <summary>
	/// A set of layers as bits: layer n is bit 1 &lt;&lt; n, and -1 holds them all.
	/// </summary>
	public struct LayerMask
	{
		public int value;

		public static implicit operator LayerMask(int value)
		{
			LayerMask mask;
			mask.value = value;
			return mask;
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}
	}
}
