using UnityEngine;

/// <summary>
/// Something that can be launched. Thrown stays set until its body comes to rest.
/// </summary>
public class Throwable : MonoBehaviour
{
	protected Rigidbody rb;

	public bool Thrown { get; private set; }

	protected virtual void Start()
	{
		rb = GetComponent<Rigidbody> ();
	}

	protected virtual void Update()
	{
		if (Thrown && (rb == null || rb.velocity.sqrMagnitude < 0.01f)) {
			Thrown = false;
		}
	}

	/// <summary>
	/// Gives the current body the velocity. Releasing adds a new body, so it is fetched again.
	/// </summary>
	public void Throw(Vector3 velocity)
	{
		rb = GetComponent<Rigidbody> ();
		rb.velocity = velocity;
		Thrown = true;
	}
}
