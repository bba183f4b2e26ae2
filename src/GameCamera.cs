/*
 * Camera that frames every registered target. Targets are added and removed by key, and each
 * LateUpdate eases the camera toward their average position plus an offset while turning it to
 * face that average.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCamera : MonoBehaviour {
	private List<Transform> targets = new List<Transform> ();

	public float speed = 1.0f;

	/// <summary>
	/// The last GameCamera to run Awake is the one Players register with through MainCamera.
	/// </summary>
	private static GameCamera mainCamera;
	public static GameCamera MainCamera { get { return mainCamera; } }

	public Vector3 offset;

	public void AddTarget(Transform target)
	{
		// Adding a target twice has no effect, so each transform is counted once.
		if (!targets.Contains (target)) {
			targets.Add (target);
		}
	}

	public void RemoveTarget(Transform target)
	{
		if (targets.Contains (target)) {
			targets.Remove (target);
		}
	}

	private void Awake()
	{
		mainCamera = this;
	}

	private void LateUpdate()
	{
		Vector3 gravity = Vector3.zero;
		var totalTargets = 0;
		for (int i = 0; i < targets.Count; ++i) {
			var target = targets [i];
			// Destroyed targets compare equal to null, so they are skipped and left out of the
			// average.
			if (target != null) {
				gravity += target.position;
				totalTargets++;
			}
		}

		// With no live targets the centre stays at the origin, so the camera heads for the offset
		// itself.
		if (totalTargets > 0) {
			gravity /= totalTargets;
		}

		var newPosition = gravity + offset;
		// t is deltaTime * speed. At speed 1 and 60 fps the camera covers about 1.7% of the
		// remaining gap per frame.
		transform.position = Vector3.Lerp (transform.position, newPosition, Time.deltaTime * speed);
		var newRotation = Quaternion.LookRotation (gravity - transform.position);
		// Rotation eases at half the positional rate.
		transform.rotation = Quaternion.Lerp (transform.rotation, newRotation, Time.deltaTime * speed * 0.5f);
	}
}
