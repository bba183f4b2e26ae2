/*
 * Groups the virtual axes and buttons. UpdateAll refreshes every one of them, and lookups by key
 * return the state from the last refresh.
 */
using System;
using UnityEngine;

public class GGJInputConfig
{
	public VirtualAxis[] axes;
	public VirtualButton[] buttons;
	
	public void UpdateAll()
	{
		foreach (var axis in axes) {
			axis.Update();
		}
		foreach (var button in buttons) {
			button.Update();
		}
	}

	public VirtualAxis GetAxis(string key) {
		//Dentre os eixos com a mesma chave, retorna o maior valor
		VirtualAxis maxAxis = null;

		foreach (var axis in axes) {
			if(axis.Key.Equals(key))
			{
				// Comparison uses absolute values, so between axes at -0.8 and 0.5 the -0.8 axis
				// wins. If no axis has the key, the result is null.
				if(maxAxis == null || Mathf.Abs(axis.Value) > Mathf.Abs(maxAxis.Value))
				{
					maxAxis = axis;
				}
			}
		}
		return maxAxis;
	}

	public VirtualButton GetButton(string key) {
		// The first button with a matching key wins, and null comes back when there is none.
		foreach (var button in buttons) {
			if(button.Key.Equals(key))
				return button;
		}
		return null;
	}
}
