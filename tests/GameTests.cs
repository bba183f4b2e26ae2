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
		return Engine.objects.FirstOrDefault(o => o.name == name);
	}

	static Vector3 At(string name)
	{
		return Find(name).transform.position;
	}

	[Fact]
	public void InputManagerRampsKeyAxesAndReportsButtonDown()
	{
		Level.Play("10 D");
		var input = GGJInputManager.mainManager;
		Assert.Equal(0.2f, input.GetVirtualAxis("p1_horizontal"), 3);
		Assert.True(At("Player 1").x > -2);
		Level.Play("50");
		Assert.Equal(0.0f, input.GetVirtualAxis("p1_horizontal"), 3);
		Level.Play("1 E");
		Assert.True(input.GetVirtualButton("p1_catch").Down());
		Level.Play("1 E");
		Assert.False(input.GetVirtualButton("p1_catch").Down());
		Level.Play("5 D Joystick1Axis0=-0.5");
		Assert.Equal(-0.5f, input.GetVirtualAxis("p1_horizontal"), 3);
	}

	[Fact]
	public void ThrownPlayerRegainsControlOnlyAfterLanding()
	{
		Level.Play("60 LeftArrow");
		Level.Play("1 E");
		var thrown = Find("Player 2").GetComponent<Player>();
		Level.Play("10 LeftArrow");
		Assert.Equal(new Vector3(-2, 1, 0), At("Player 2"));
		Level.Play("1 Q");
		Level.Play("20 LeftArrow");
		Assert.True(thrown.Thrown);
		Assert.Equal(-2, At("Player 2").x, 3);
		Assert.True(At("Player 2").y > 1 && At("Player 2").z > 3);
		Level.Play("60");
		Assert.False(thrown.Thrown);
		Assert.Equal(0, At("Player 2").y);
		Level.Play("20 LeftArrow");
		Assert.True(At("Player 2").x < -2.3f);
	}
}
