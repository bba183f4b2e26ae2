// Stand-in for the Unity engine, which can't run here: scenes, which the host lists with the code
// that builds each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>
		/// The build's scenes in build order, set by the host.
		/// </summary>
		public static readonly List<KeyValuePair<string, Action>> buildScenes = new List<KeyValuePair<string, Action>>();
		private static Scene active;
		private static int pending = -1;

		public static Scene GetActiveScene()
		{
			return active;
		}

		/// <summary>
		/// Loads at the end of the frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			pending = sceneBuildIndex;
		}

		public static void LoadScene(string sceneName)
		{
			pending = buildScenes.FindIndex(scene => scene.Key == sceneName);
		}

		/// <summary>
		/// Destroys every scene object not kept, then builds the pending scene.
		/// </summary>
		internal static void Load()
		{
			if (pending < 0) {
				return;
			}
			foreach (var obj in Engine.objects.Where(obj => !obj.kept).ToList()) {
				Engine.Kill(obj);
			}
			active.name = buildScenes[pending].Key;
			var build = buildScenes[pending].Value;
			pending = -1;
			build();
		}
	}
}
