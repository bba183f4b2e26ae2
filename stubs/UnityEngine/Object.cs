// Stand-in for the Unity engine, which can't run here: objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == is Unity's null rule; Equals stays reference equality.
	public class Object
	{
		internal bool destroyed;

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		static bool Dead(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.destroyed;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = Copy(original);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject original)
		{
			var copy = new GameObject(original.name) { layer = original.layer };
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (var component in original.components) {
				// MemberwiseClone shares arrays and referenced objects with the original and
				// copies private fields, unlike Unity, which copies serialized fields deeply.
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (var child in original.transform.children) {
				Copy(child.gameObject).transform.parent = copy.transform;
			}
			return copy;
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj != null) {
				Engine.doomed.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.Kill(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var component = target as Component;
			(component != null ? component.gameObject : (GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;

		/// <summary>
		/// A new object is in the scene; Engine.Prefab takes it out.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			// The Transform is not in components, so GetComponent<Transform>() gives null here,
			// unlike Unity.
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			var component = GetComponent<T>();
			return component != null ? component : transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>
		/// Calls a message such as Update if the script declares it, at any access level.
		/// </summary>
		internal void Call(string message)
		{
			for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
				var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null) {
					method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}
	}

	/// <summary>
	/// A child keeps its offset from its parent as the parent moves.
	/// </summary>
	public class Transform : Component
	{
		private Vector3 offset;
		private Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// Rotation is world-space only, and a child's offset isn't turned by its parent's
		/// rotation, unlike Unity, where children turn with their parent.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return up == null ? offset : up.position + offset; }
			set { offset = up == null ? value : value - up.position; }
		}

		public Transform parent
		{
			get { return up; }
			set
			{
				var kept = position;
				if (up != null) {
					up.children.Remove(this);
				}
				up = value;
				if (up != null) {
					up.children.Add(this);
				}
				position = kept;
			}
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0, 0, 1); }
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1, 0, 0); }
		}
	}
}
