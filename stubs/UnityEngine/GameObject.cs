// Stand-in for the Unity engine (not the engine): GameObject, plain host behaviour.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// An object in the scene: a name, a tag, a layer, a Transform and the components added to it.
	/// </summary>
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer = 0;
		public Transform transform { get; private set; }

		List<Component> Components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		/// <summary>
		/// Adds a new component; a MonoBehaviour gets its Awake called, as Unity does.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			Components.Add(component);
			if (component is BoxCollider2D)
				Physics2D.Boxes.Add(component as BoxCollider2D);
			if (component is MonoBehaviour)
				Invoke(component, "Awake");
			return component;
		}

		/// <summary>
		/// The first component of type T, or null when there is none.
		/// </summary>
		public T GetComponent<T>()
		{
			foreach (Component component in Components)
				if (component is T)
					return (T)(object)component;
			return default(T);
		}

		/// <summary>
		/// Components of type T on this object and all its descendants, depth first.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			CollectInChildren(list);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list)
		{
			foreach (Component component in Components)
				if (component is T)
					list.Add((T)(object)component);
			foreach (Transform child in transform)
				child.gameObject.CollectInChildren(list);
		}

		/// <summary>
		/// Calls the named method, public or private, on every MonoBehaviour of this object that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in Components.ToArray())
				if (component is MonoBehaviour)
					Invoke(component, methodName);
		}

		static void Invoke(Component component, string methodName)
		{
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (method != null)
				method.Invoke(component, null);
		}
	}
}
