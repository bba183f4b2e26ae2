// Stand-in for the Unity engine, which can't run here: bodies, renderers, the camera, assets,
// layers, the log and the attributes that scripts carry.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { FreezePositionX = 1, FreezePositionZ = 2, FreezeRotationX = 4, FreezeRotationZ = 8 }

	/// <summary>
	/// Moves by its velocity and falls; the ground at y = 0 stops it. Constraints are only kept.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		internal void Step()
		{
			velocity.y -= 9.81f * Time.deltaTime;
			var position = transform.position + velocity * Time.deltaTime;
			if (position.y < 0) {
				position.y = 0;
				velocity = Vector3.zero;
			}
			transform.position = position;
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Material
	{
		public Color color = Color.white;
	}

	/// <summary>
	/// Draws nothing: it holds a size and materials.
	/// </summary>
	public class Renderer : Component
	{
		public Bounds bounds;
		public Material[] materials = { new Material() };
	}

	public class Camera : Component
	{
		public static Camera main
		{
			get { return Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(camera => camera != null); }
		}
	}

	public class ScriptableObject : Object
	{
	}

	public static class LayerMask
	{
		/// <summary>
		/// The index of the layer in ProjectSettings/TagManager.asset, or -1.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"));
			var layers = lines.SkipWhile(line => line.Trim() != "layers:").Skip(1).TakeWhile(line => line.TrimStart().StartsWith("-"));
			return layers.Select(line => line.Trim().TrimStart('-').Trim()).ToList().IndexOf(layerName);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenu : Attribute
	{
		public string menuName;
		public string fileName;
		public int order;
	}
}
