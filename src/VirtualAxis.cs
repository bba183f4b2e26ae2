/*
 * Base for named axes: each subclass writes value in its Update, and readers use Value.
 */
using UnityEngine;

public abstract class VirtualAxis
{
	[SerializeField]
	private string key = "virtual_axis";

	public string Key {
		get { return key; }
	}
	protected float value = 0.0f;
	
	public float Value {
		get { return value; }
	}
	
	public abstract void Update ();
}
