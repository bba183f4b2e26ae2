using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the scene's axes and buttons and updates them once per frame. It must come before the
/// scripts that read it.
/// </summary>
public class GGJInputManager : MonoBehaviour
{
	public static GGJInputManager mainManager;

	public KeyVirtualAxis[] keyAxes;
	public AxisVirtualAxis[] joystickAxes;
	public VirtualButton[] buttons;

	private GGJInputConfig config;

	private void Awake()
	{
		mainManager = this;
		config = new GGJInputConfig();
		config.axes = keyAxes.Concat<VirtualAxis>(joystickAxes).ToArray();
		config.buttons = buttons;
	}

	private void Update()
	{
		config.UpdateAll();
	}

	public float GetVirtualAxis(string key)
	{
		return config.GetAxis(key).Value;
	}

	public VirtualButton GetVirtualButton(string key)
	{
		return config.GetButton(key);
	}

	/// <summary>
	/// The raw value of a joystick axis, read from the input axis named like Joystick1Axis0.
	/// </summary>
	public static float GetAxis(int joystickId, int axisId)
	{
		return Input.GetAxis("Joystick" + joystickId + "Axis" + axisId);
	}
}
