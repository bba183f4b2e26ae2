/*
 * Runs the game's scripts without Unity by driving the engine from standard input. Load wipes
 * every live object, registers Level1 and Level2 with Build as their builder, queues Level1 and
 * steps one frame, at whose end the scene is built. Main hands each input line to Play, which
 * replaces the held keys and axes and steps that many frames. After each accepted line, Print
 * writes the frame count, the active scene and one line per live object. Level1's goal leads to
 * build index 1, and Level2's leads back to index 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the host's part that Unity would: lists and builds the scenes, reads input lines
/// "FRAMES [KEY...] [AXIS=VALUE...]", steps frames and prints what the scene holds.
/// </summary>
public static class Level
{
	public static void Main()
	{
		// Without Load the build list is empty and no scene exists, so it has to run before any
		// line is played.
		Load();
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (Play(line)) {
				Print();
			} else {
				// Play rejects a line before it touches the input or steps a frame, so a rejected
				// line leaves the game unchanged.
				Console.Error.WriteLine("Can't read: " + line);
			}
		}
	}

	/// <summary>
	/// Starts from an empty scene with Level1 loaded.
	/// </summary>
	public static void Load()
	{
		// ToList takes a copy because DestroyImmediate removes each object from Engine.objects at
		// once. Objects marked to survive scene loads are wiped as well, so every call really
		// starts over.
		foreach (var o in Engine.objects.ToList()) {
			UnityEngine.Object.DestroyImmediate(o);
		}
		// Cleared so that calling Load again, as each test does, appends no duplicates; the build
		// indices rely on Level1 at 0 and Level2 at 1.
		SceneManager.buildScenes.Clear();
		SceneManager.buildScenes.Add(new KeyValuePair<string, Action>("Level1", () => Build(1)));
		SceneManager.buildScenes.Add(new KeyValuePair<string, Action>("Level2", () => Build(0)));
		SceneManager.LoadScene(0);
		// After this frame the scene objects exist, but none of their scripts has run yet.
		// Time.frameCount is not reset and keeps counting across loads.
		Play("1");
	}

	/// <summary>
	/// Holds the line's keys and axes, and releases all others, for its frames.
	/// </summary>
	public static bool Play(string line)
	{
		// An empty or blank line gives no words and is rejected.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames;
		// A count of zero passes: it sets the held input and steps nothing.
		if (words.Length == 0 || !int.TryParse(words[0], out frames)) {
			return false;
		}
		var keys = new HashSet<KeyCode>();
		var axes = new Dictionary<string, float>();
		// Example: "5 D Joystick1Axis0=-0.5" gives 5 frames, keys {D} and axes {Joystick1Axis0:
		// -0.5}. A word with "=" whose value doesn't parse falls through to the key check, fails
		// there and rejects the line.
		foreach (var word in words.Skip(1)) {
			var pair = word.Split('=');
			KeyCode key;
			float value;
			if (pair.Length == 2 && float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
				axes[pair[0]] = value;
			} else if (Enum.TryParse(word, out key)) {
				keys.Add(key);
			} else {
				return false;
			}
		}
		// Both are replaced whole, so anything not named on this line counts as released. A key
		// named on consecutive lines stays held across them and registers a press only in its
		// first frame.
		Input.keys = keys;
		Input.axes = axes;
		for (int i = 0; i < frames; ++i) {
			Engine.Step();
		}
		return true;
	}

	/// <summary>
	/// Objects come in Engine.objects order; prefabs were taken out of that list, so they are not
	/// printed.
	/// </summary>
	public static void Print()
	{
		Console.WriteLine("frame " + Time.frameCount + " scene " + SceneManager.GetActiveScene().name);
		foreach (var o in Engine.objects) {
			var line = o.name + " " + o.transform.position;
			if (o.transform.parent != null) {
				line += " on " + o.transform.parent.gameObject.name;
			}
			var player = o.GetComponent<Player>();
			if (player != null) {
				line += " " + player.pState + " canControl " + player.canControl + " Thrown " + player.Thrown;
			}
			var loose = o.GetComponent<DeadObjects>();
			if (loose != null) {
				line += " " + loose.state;
			}
			var wall = o.GetComponent<WallCollision>();
			if (wall != null) {
				line += " layer " + o.layer + " " + o.GetComponent<Renderer>().materials[wall.materialIndex].color;
			}
			if (o.GetComponent<GameCamera>() != null) {
				line += " forward " + o.transform.forward;
			}
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// The scene as Unity would load it. Its goal leads to the scene of build index next.
	/// </summary>
	static void Build(int next)
	{
		// The position and the look direction are opposite, so the camera looks at the origin.
		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 6, -8);
		camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -6, 8));
		camera.AddComponent<Camera>();
		camera.AddComponent<GameCamera>().offset = new Vector3(0, 6, -8);

		// Made before the other scripted objects so its Update runs first in each frame, because
		// Engine.Step walks scripts in object order.
		var input = new GameObject("Input").AddComponent<GGJInputManager>();
		input.keyAxes = new[] {
			KeyAxis("p1_horizontal", "D", "A"), KeyAxis("p1_vertical", "W", "S"),
			KeyAxis("p2_horizontal", "RightArrow", "LeftArrow"), KeyAxis("p2_vertical", "UpArrow", "DownArrow")
		};
		// Joystick 1 axis 0 is read from the input axis Joystick1Axis0, which an input word such
		// as Joystick1Axis0=-0.5 sets.
		input.joystickAxes = new[] {
			JoystickAxis("p1_horizontal", 1, 0), JoystickAxis("p1_vertical", 1, 1),
			JoystickAxis("p2_horizontal", 2, 0), JoystickAxis("p2_vertical", 2, 1)
		};
		input.buttons = new[] {
			Button("p1_catch", "E"), Button("p1_mount", "R"), Button("p1_throw", "Q"), Button("p1_break", "F"),
			Button("p2_catch", "O"), Button("p2_mount", "P"), Button("p2_throw", "I"), Button("p2_break", "U")
		};

		var singleton = new GameObject("Singleton").AddComponent<Singleton>();
		// Select's index is the shape number, so objects and playerObjects both run Ball,
		// Triangle, Cube, matching the PlayerState that Shape casts from it.
		var names = new[] { "Ball", "Triangle", "Cube" };
		// Engine.Prefab takes these out of Engine.objects, so they are neither stepped nor printed
		// and serve only as originals to copy.
		singleton.objects = names.Select((name, shape) => Engine.Prefab(Shape(name, shape, false, Vector3.zero))).ToArray();
		singleton.playerObjects = names.Select((name, shape) => Engine.Prefab(Shape(name + " Player", shape, true, Vector3.zero))).ToArray();

		new GameObject("Entities").AddComponent<EntitiesManager>().distanceToCarry = 4;

		// From Player 1 at (-2, 0, 0), Ball A is 1.5 away and Ball B 1.8; from Player 2 at (2, 0,
		// 0), the Triangle is 1.5 away and the Cube 1.8.
		var player1 = Shape("Player 1", 0, true, new Vector3(-2, 0, 0));
		Shape("Player 2", 0, true, new Vector3(2, 0, 0));
		Shape("Ball A", 0, false, new Vector3(-2, 0, 1.5f));
		Shape("Ball B", 0, false, new Vector3(-2, 0, -1.8f));
		Shape("Triangle", 1, false, new Vector3(2, 0, 1.5f));
		Shape("Cube", 2, false, new Vector3(2, 0, -1.8f));

		// One config is shared by all three walls; anticube has neither a colour pair nor a wall.
		var colors = new WallColorConfig();
		colors.colors = new[] {
			new WallColorConfig.ColorPair { type = WallCollision.CollisionType.antiball, color = new Color(1, 0, 0) },
			new WallColorConfig.ColorPair { type = WallCollision.CollisionType.protriangle, color = new Color(0, 1, 0) },
			new WallColorConfig.ColorPair { type = WallCollision.CollisionType.procube, color = new Color(0, 0, 1) }
		};
		Wall(WallCollision.CollisionType.antiball, new Vector3(-6, 0, 4), colors);
		Wall(WallCollision.CollisionType.protriangle, new Vector3(6, 0, 4), colors);
		Wall(WallCollision.CollisionType.procube, new Vector3(0, 0, 9), colors);

		var goal = new GameObject("Goal");
		goal.transform.position = new Vector3(0, 0, 5);
		var win = goal.AddComponent<WinCheck>();
		win.scenes = goal.AddComponent<GgjScenes>();
		win.distanceToWin = 4;
		// The build index loaded on winning: 1 from Level1, 0 from Level2.
		win.sceneToChange = next;

		new GameObject("Follow").AddComponent<CameraFollow>().toFollow = player1;
	}

	/// <summary>
	/// A blank placeholder shape with a body, growing from ball to cube: a player or a loose object.
	/// </summary>
	static GameObject Shape(string name, int shape, bool player, Vector3 position)
	{
		var o = new GameObject(name);
		o.transform.position = position;
		o.AddComponent<Rigidbody>();
		// Shape 0, 1 and 2 give sizes 1, 1.5 and 2.
		var size = 1 + shape * 0.5f;
		// bounds is a field and size a field of its struct, so this changes the stored bounds in
		// place.
		o.AddComponent<Renderer>().bounds.size = new Vector3(size, size, size);
		if (player) {
			var p = o.AddComponent<Player>();
			p.pState = (Player.PlayerState)shape;
			p.speed = 5;
		} else {
			o.AddComponent<DeadObjects>().state = (Player.PlayerState)shape;
		}
		return o;
	}

	static void Wall(WallCollision.CollisionType type, Vector3 position, WallColorConfig colors)
	{
		var o = new GameObject("Wall " + type);
		o.transform.position = position;
		o.AddComponent<Renderer>().bounds.size = new Vector3(1, 2, 4);
		var wall = o.AddComponent<WallCollision>();
		wall.collisionType = type;
		wall.colorConfig = colors;
	}

	static KeyVirtualAxis KeyAxis(string key, string positive, string negative)
	{
		var axis = new KeyVirtualAxis { positive = positive, negative = negative };
		SetKey(typeof(VirtualAxis), axis, key);
		return axis;
	}

	static AxisVirtualAxis JoystickAxis(string key, int joystickId, int axisId)
	{
		var axis = new AxisVirtualAxis { joystickId = joystickId, axisId = axisId };
		SetKey(typeof(VirtualAxis), axis, key);
		return axis;
	}

	static VirtualButton Button(string key, string code)
	{
		var button = new VirtualButton { codes = new[] { code } };
		SetKey(typeof(VirtualButton), button, key);
		return button;
	}

	/// <summary>
	/// Sets the private serialized key, as Unity's scene loader does.
	/// </summary>
	static void SetKey(Type type, object binding, string key)
	{
		// The base type is passed because GetField with NonPublic doesn't return private fields
		// declared on base classes. Without an instance field named key, GetField gives null and
		// SetValue throws.
		type.GetField("key", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(binding, key);
	}
}
