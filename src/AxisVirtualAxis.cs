/*
 * Feeds a virtual axis from one joystick axis, polled again on every Update call.
 */
using System;
using UnityEngine;

[Serializable]
public class AxisVirtualAxis : VirtualAxis
{
	public int joystickId;
	public int axisId;
	
	public override void Update ()
	{
		value = GGJInputManager.GetAxis(joystickId, axisId);
	}
}
