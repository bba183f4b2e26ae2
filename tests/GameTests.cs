/*
 * xUnit makes a new GameTests for each test, so the constructor's Level.Load gives every test a
 * fresh Level1 one frame in, with no script run yet. Tests feed input lines through Level.Play,
 * look up objects in Engine.objects by name and check their state. Because the engine is static,
 * the tests rely on xUnit not running tests of one class in parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test plays the example's level from Level1, pressing keys and stepping frames as the
/// example does, then reads the scene.
/// </summary>
public class GameTests
{
	public GameTests()
	{
		Level.Load();
	}

	static GameObject Find(string name)
	{
		// Returns the first live object with that name, or null; At then throws for a missing
		// name.
		return Engine.objects.FirstOrDefault(o => o.name == name);
	}

	static Vector3 At(string name)
	{
		return Find(name).transform.position;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// A sqrMagnitude under 1e-4 means the vectors are less than 0.01 apart.
		Assert.True((expected - actual).sqrMagnitude < 1e-4f, expected + " != " + actual);
	}

	[Fact]
	public void InputManagerRampsKeyAxesAndReportsButtonDown()
	{
		// The expected 0.2 is ten frames of the 0.02-a-frame ramp used in the walking test.
		Level.Play("10 D");
		var input = GGJInputManager.mainManager;
		Assert.Equal(0.2f, input.GetVirtualAxis("p1_horizontal"), 3);
		Assert.True(At("Player 1").x > -2);
		Level.Play("50");
		Assert.Equal(0.0f, input.GetVirtualAxis("p1_horizontal"), 3);
		// E is newly pressed in this frame, so Down is true. On the next line E is still held from
		// the previous frame, so Down is false.
		Level.Play("1 E");
		Assert.True(input.GetVirtualButton("p1_catch").Down());
		Level.Play("1 E");
		Assert.False(input.GetVirtualButton("p1_catch").Down());
		// The test expects the joystick's -0.5 even while D is held.
		Level.Play("5 D Joystick1Axis0=-0.5");
		Assert.Equal(-0.5f, input.GetVirtualAxis("p1_horizontal"), 3);
	}

	[Fact]
	public void ThrownPlayerRegainsControlOnlyAfterLanding()
	{
		// Player 2 walks left to stand by Player 1, who then catches it with E.
		Level.Play("60 LeftArrow");
		Level.Play("1 E");
		var thrown = Find("Player 2").GetComponent<Player>();
		Level.Play("10 LeftArrow");
		Near(new Vector3(-2, 1, 0), At("Player 2"));
		Level.Play("1 Q");
		Level.Play("20 LeftArrow");
		Assert.True(thrown.Thrown);
		// Holding LeftArrow must not move a thrown player.
		Assert.Equal(-2, At("Player 2").x, 3);
		Assert.True(At("Player 2").y > 1 && At("Player 2").z > 3);
		// Sixty idle frames let it land; y must be back to 0 and Thrown cleared before LeftArrow
		// moves it again.
		Level.Play("60");
		Assert.False(thrown.Thrown);
		Assert.Equal(0, At("Player 2").y);
		Level.Play("20 LeftArrow");
		Assert.True(At("Player 2").x < -2.3f);
	}

	[Fact]
	public void EachPlayerReadsOnlyItsOwnKeys()
	{
		Level.Play("20 A UpArrow");
		Assert.True(At("Player 1").x < -2.2f);
		Assert.Equal(0, At("Player 1").z, 0.05);
		Assert.True(At("Player 2").z > 0.2f);
		Assert.Equal(2, At("Player 2").x, 0.05);
	}

	[Fact]
	public void WalkingFollowsTheCameraAtSpeedAndTurnsTowardTheMotion()
	{
		// One frame first runs the scripts' Awake and Start, so the speed and rotation set below
		// come after them.
		Level.Play("1");
		var camera = Find("Main Camera");
		camera.GetComponent<GameCamera>().speed = 0;
		camera.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
		Level.Play("20 W");
		// The axis ramps 0.02 a frame and speed is 5: 5 * 0.02 * 0.02 * (1 + ... + 19).
		Near(new Vector3(-1.62f, 0, 0), At("Player 1"));
		Assert.True(Find("Player 1").transform.forward.x > 0.9f);
	}

	[Fact]
	public void CatchCarriesTheNearestOnTopAndReleaseDropsItBeside()
	{
		// Ball A, 1.5 away, is nearer to Player 1 than Ball B, 1.8 away, so E is expected to pick
		// it.
		Level.Play("1 E");
		Assert.Same(Find("Player 1").transform, Find("Ball A").transform.parent);
		Level.Play("10 D");
		Near(At("Player 1") + new Vector3(0, 1, 0), At("Ball A"));
		Level.Play("1 E");
		Assert.Null(Find("Ball A").transform.parent);
		Near(At("Player 1") + new Vector3(1, 0, 0), At("Ball A"));
	}

	[Fact]
	public void BreakSplitsThePlayerOrWhatItCarries()
	{
		// By the assertions, R merges the ball player into a triangle player, and F splits that
		// into a ball player and a loose ball. The extra frame lets the clones' scripts run, since
		// Engine.Step first reaches them the frame after they are made.
		Level.Play("1 R");
		Level.Play("1 F");
		Level.Play("1");
		Assert.Equal(Player.PlayerState.ball, Find("Ball Player(Clone)").GetComponent<Player>().pState);
		Assert.Single(Engine.objects, o => o.name == "Ball(Clone)");
		// Player 2 catches the Triangle, 1.5 away, and U splits it into two balls, making three
		// Ball(Clone) in all.
		Level.Play("1 O");
		Level.Play("1 U");
		Assert.Null(Find("Triangle"));
		Assert.Equal(3, Engine.objects.Count(o => o.name == "Ball(Clone)"));
	}

	[Fact]
	public void MountMergesWhatIsCarriedOrThePlayerItself()
	{
		// Player 1 catches Ball A, and R merges it with Ball B; the triangle is expected at Ball
		// B's place.
		Level.Play("1 E");
		Level.Play("1 R");
		Level.Play("1");
		Assert.Null(Find("Ball A"));
		Assert.Null(Find("Ball B"));
		Near(new Vector3(-2, 0, -1.8f), At("Triangle(Clone)"));
		// Loading again starts a fresh Level1 partway through the test.
		Level.Load();
		Level.Play("1 R");
		Level.Play("20 D");
		Assert.Null(Find("Player 1"));
		Assert.True(At("Triangle Player(Clone)").x > -1.7f);
	}

	[Fact]
	public void CameraEasesTowardThePlayersAndFollowKeepsItsOffset()
	{
		Level.Play("60 D");
		var camera = Find("Main Camera").transform;
		Assert.InRange(camera.position.x, 0.01f, (At("Player 1").x + At("Player 2").x) / 2 - 0.01f);
		Assert.True(camera.forward.x > 0);
		Near(At("Player 1") + new Vector3(0, 10, -10), At("Follow"));
		// After a reload where the players start before the camera, the new camera follows them.
		SceneManager.LoadScene("Level1");
		Level.Play("1");
		var newer = Find("Main Camera");
		// Moving it to the end of Engine.objects makes its scripts run after the players' in every
		// frame.
		Engine.objects.Remove(newer);
		Engine.objects.Add(newer);
		Level.Play("30 D");
		Assert.True(newer.transform.position.x > 0.01f);
	}

	[Fact]
	public void BothPlayersAtTheGoalChangeTheSceneAndKeepersSurvive()
	{
		// One frame lets the kept objects run Awake before GetInstance is called.
		Level.Play("1");
		var singleton = Singleton.GetInstance();
		var entities = EntitiesManager.GetInstance();
		// Both players head for the goal at (0, 0, 5), and the scene change, applied at the end of
		// a frame, is expected within these 60 frames.
		Level.Play("30 W D UpArrow LeftArrow");
		Level.Play("30 W UpArrow");
		Assert.Equal("Level2", SceneManager.GetActiveScene().name);
		Level.Play("1");
		Assert.Same(singleton, Singleton.GetInstance());
		Assert.Same(entities, EntitiesManager.GetInstance());
		Assert.Single(Engine.objects, o => o.GetComponent<Singleton>() != null);
		Assert.Single(Engine.objects, o => o.GetComponent<EntitiesManager>() != null);
	}

	[Fact]
	public void YReloadsTheActiveSceneByName()
	{
		Level.Play("30 W D UpArrow LeftArrow");
		Level.Play("30 W UpArrow");
		Level.Play("20 D");
		// Y is expected to reload Level2, the active scene, and put Player 1 back at its start.
		Level.Play("1 Y");
		Assert.Equal("Level2", SceneManager.GetActiveScene().name);
		Level.Play("1");
		Near(new Vector3(-2, 0, 0), At("Player 1"));
	}

	[Fact]
	public void WallsTakeTheLayerOfTheirTypeAndItsColourOrWhite()
	{
		Level.Play("1");
		var wall = Find("Wall procube");
		Assert.Equal(13, wall.layer);
		Assert.Equal(new Color(0, 0, 1), wall.GetComponent<Renderer>().materials[0].color);
		// Debug.LogError writes to Console.Error, so swapping in a StringWriter captures the
		// message.
		var stderr = Console.Error;
		var error = new StringWriter();
		Console.SetError(error);
		var colors = new WallColorConfig { colors = new WallColorConfig.ColorPair[0] };
		Assert.Equal(Color.white, colors.GetColor(WallCollision.CollisionType.anticube));
		Console.SetError(stderr);
		Assert.Contains("No color found with type anticube", error.ToString());
	}

	[Fact]
	public void BallsDontSplitCubesDontMergeNorUnequalShapes()
	{
		// Each step tries an action the test expects to fail: breaking a ball player or a carried
		// ball, mounting onto an unequal shape, and then merging two cubes.
		Level.Play("1 F");
		Level.Play("1 E");
		Level.Play("1 F");
		Level.Play("1 P");
		Find("Player 1").GetComponent<Player>().pState = Player.PlayerState.cube;
		Find("Ball A").GetComponent<DeadObjects>().state = Player.PlayerState.cube;
		Level.Play("1 R");
		Level.Play("1");
		Assert.DoesNotContain(Engine.objects, o => o.name.EndsWith("(Clone)"));
		// 15 is the scene as built: the camera, Input, Singleton, Entities, six shapes, three
		// walls, Goal and Follow.
		Assert.Equal(15, Engine.objects.Count);
	}

	[Fact]
	public void DestroyedEntitiesArePurged()
	{
		Level.Play("1");
		UnityEngine.Object.Destroy(Find("Ball A"));
		UnityEngine.Object.Destroy(Find("Ball B"));
		Level.Play("1");
		var entities = EntitiesManager.GetInstance();
		// The balls were destroyed at the end of the previous frame, so 4 is the six shapes less
		// the two balls.
		entities.RemoveNullRefs();
		Assert.Equal(4, entities.entitiesCatchable.Count);
	}
}
