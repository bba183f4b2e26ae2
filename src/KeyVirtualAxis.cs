/*
 * Builds a smoothed axis from two named keys. Holding a key ramps the value toward ±1, and
 * releasing both eases it back to zero.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyVirtualAxis : VirtualAxis
{
	public string positive;
	public string negative;
	public float speed = 1.0f;
	private float lerp = 0.0f;
	private float lastValue = 0.0f;
	
	public override void Update ()
	{
		// Key names are parsed on every frame. A name that is not a KeyCode member makes
		// Enum.Parse throw.
		var keyCodePos = (KeyCode)Enum.Parse(typeof(KeyCode), positive);
		var keyCodeNeg = (KeyCode)Enum.Parse(typeof(KeyCode), negative);
		if (Input.GetKey (keyCodePos)) {
			// The value rises by speed per second and is capped at 1. At speed 2 it goes from 0 to
			// 1 in half a second.
			value = Mathf.Min(1.0f, value + Time.deltaTime * speed);
			lastValue = value;
			lerp = 0.0f;
		} else if (Input.GetKey (keyCodeNeg)) {
			value = Mathf.Max(-1.0f, value - Time.deltaTime * speed);
			lastValue = value;
			lerp = 0.0f;
		} else {
			// lastValue is held fixed while lerp grows, so the value falls linearly to zero in
			// 1/speed seconds. For example, 0.6 at speed 1 becomes 0.3 after 0.5 s.
			lerp += Time.deltaTime * speed;
			value = Mathf.Lerp(lastValue, 0.0f, lerp);
		}
	}
}
