// Stand-in for the Unity engine, which can't run here: the frame loop that the host steps, time
// and input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// The host's side: the live scene objects, prefabs kept out of them, and one frame at a time.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();

		public static GameObject Prefab(GameObject prefab)
		{
			objects.Remove(prefab);
			foreach (var child in prefab.transform.children) {
				Prefab(child.gameObject);
			}
			return prefab;
		}

		public static void Step()
		{
			Input.Read();
			var fresh = Scripts().Where(script => !script.started).ToList();
			foreach (var script in fresh) {
				// Awake runs here, in the first frame after the object was made, unlike Unity,
				// which calls it inside AddComponent or Instantiate.
				script.Call("Awake");
			}
			foreach (var script in fresh) {
				script.started = true;
				script.Call("Start");
			}
			foreach (var body in objects.Select(o => o.GetComponent<Rigidbody>()).Where(body => body != null).ToList()) {
				body.Step();
			}
			var started = Scripts().Where(script => script.started).ToList();
			foreach (var script in started) {
				script.Call("Update");
			}
			foreach (var script in started) {
				script.Call("LateUpdate");
			}
			while (doomed.Count > 0) {
				Kill(doomed[0]);
				doomed.RemoveAt(0);
			}
			SceneManager.Load();
			Time.frameCount++;
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>();
		}

		internal static void Kill(Object obj)
		{
			if (obj.destroyed) {
				return;
			}
			obj.destroyed = true;
			if (obj is Component component) {
				component.gameObject.components.Remove(component);
				if (component is MonoBehaviour script) {
					script.Call("OnDestroy");
				}
				return;
			}
			var gameObject = (GameObject)obj;
			objects.Remove(gameObject);
			gameObject.transform.parent = null;
			gameObject.transform.destroyed = true;
			foreach (var child in gameObject.transform.children.ToList()) {
				Kill(child.gameObject);
			}
			foreach (var part in gameObject.components.ToList()) {
				Kill(part);
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 0.02 every frame, unlike Unity, where the frame time varies.
		/// </summary>
		public const float deltaTime = 0.02f;
		public static int frameCount;
	}

	public enum KeyCode { A, D, E, F, I, O, P, Q, R, S, U, W, Y, UpArrow, DownArrow, LeftArrow, RightArrow }

	/// <summary>
	/// The host sets keys and joystick axes; each frame starts by reading them.
	/// </summary>
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> last = new HashSet<KeyCode>();

		internal static void Read()
		{
			last = held;
			held = new HashSet<KeyCode>(keys);
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(string name)
		{
			var key = (KeyCode)System.Enum.Parse(typeof(KeyCode), name, true);
			return held.Contains(key) && !last.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			float value;
			// An axis the host never set reads 0, whereas Unity throws for an axis that isn't set
			// up.
			axes.TryGetValue(axisName, out value);
			return value;
		}
	}
}
