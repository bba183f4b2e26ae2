/*
 * Holds the shared list of objects players can pick up, plus the carry range. The first instance
 * to wake becomes the static instance and survives scene loads; any later copy destroys itself in
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntitiesManager : MonoBehaviour {
	public List<GameObject> entitiesCatchable = new List<GameObject>();

	/// <summary>
	/// This is compared with squared distances, so a value of 4 means a reach of 2 units.
	/// </summary>
	public float distanceToCarry;

	private static EntitiesManager instance;

	private void Awake()
	{
		DontDestroyOnLoad (this);
		if (instance == null) {
			instance = this;
		}
	}

	private void Start()
	{
		if (instance != this) {
			Destroy(gameObject);
		}
	}

	public void RemoveNullRefs()
	{
		for(int i = 0; i < entitiesCatchable.Count; ++i)
		{
			if(entitiesCatchable[i] == null) {
				// Destroyed Unity objects compare equal to null. The decrement makes sure the
				// element that shifts into slot i is checked too.
				entitiesCatchable.RemoveAt(i--);
			}
		}
	}

	public static EntitiesManager GetInstance()
	{
		return instance;
	}
}
