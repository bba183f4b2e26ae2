/*
 * A named button that is held while any of its key codes is down. It compares the current and
 * previous polls to report press and release edges.
 */
using System;
using System.Linq;
using UnityEngine;


[Serializable]
public class VirtualButton
{
	[SerializeField]
	private string key = "button";
	
	public string Key {
		get { return key; }
	}
	
	public string[] codes;
	
	private bool currState = false;
	private bool prevState = false;
	
	public bool Down()
	{
		// True only on the poll where the button went from released to pressed. This relies on
		// Update running once per frame.
		return currState && !prevState;
	}
	
	public bool Up()
	{
		return !currState && prevState;
	}
	
	public bool Held()
	{
		return currState;
	}
	
	public void Update()
	{
		prevState = currState;
		currState = codes.Any (code => Input.GetKey ((KeyCode)Enum.Parse(typeof(KeyCode), code)));
	}
}
