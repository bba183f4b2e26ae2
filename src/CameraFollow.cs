/*
 * Keeps this object at a fixed offset of 10 up and 10 back from the followed object, if one is
 * set.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	//References
	public GameObject toFollow;

	private void Start()
	{
		
	}
	
	private void Update()
	{
		if (toFollow != null)
		{
			transform.position = new Vector3(toFollow.transform.position.x, toFollow.transform.position.y + 10, toFollow.transform.position.z - 10);
		}
	}
}
