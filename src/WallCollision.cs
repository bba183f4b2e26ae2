/*
 * Puts a wall on the layer named after its collision type and tints the chosen material with that
 * type's configured colour.
 */
using UnityEngine;

public class WallCollision : MonoBehaviour
{
	//References
	public enum CollisionType { antiball, antitriangle, anticube, proball, protriangle, procube };
	public CollisionType collisionType;

	public WallColorConfig colorConfig;
	public int materialIndex = 0;

	private void Start()
	{
		// The layer must be named exactly like the enum member, for example "antiball".
		gameObject.layer = LayerMask.NameToLayer (collisionType.ToString ());
		GetComponent<Renderer>().materials[materialIndex].color = colorConfig.GetColor(collisionType);
	}
}
