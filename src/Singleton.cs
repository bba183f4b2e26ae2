/*
 * Keeps the prefab tables across scene loads. The first instance becomes the static instance, and
 * later copies destroy themselves in Start.
 */
using UnityEngine;

public class Singleton : MonoBehaviour {
	/// <summary>
	/// Indexed by state, where index 0 holds triangle pieces and index 1 holds cube pieces.
	/// </summary>
	public GameObject[] objects;
	public GameObject[] playerObjects;
	private static Singleton instance;
	void Awake()
	{
		DontDestroyOnLoad (this);
		if (instance == null) {
			instance = this;
		}
	}
	void Start()
	{
		if (instance != this) {
			Destroy(gameObject);
		}
	}
	public static Singleton GetInstance()
	{
		return instance;
	}
}
