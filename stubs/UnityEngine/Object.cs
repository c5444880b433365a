// Stand-in for the Unity engine (not the engine): Object, Component and MonoBehaviour, plain host behaviour.
namespace UnityEngine
{
	/// <summary>
	/// Base of everything the host holds.
	/// </summary>
	public class Object
	{
		public string name = "";

		/// <summary>
		/// True when the object exists, so that "if (obj)" reads as in Unity.
		/// </summary>
		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null);
		}
	}

	/// <summary>
	/// A part of a GameObject; the GameObject sets itself here when the component is added.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	/// <summary>
	/// A script component. The host calls its Awake when it is added, and its other messages
	/// (Start, FixedUpdate, OnDrawGizmosSelected) through GameObject.SendMessage.
	/// </summary>
	public class MonoBehaviour : Component
	{
	}
}
