/*
 * A player-controlled shape that moves relative to the camera. It can pick up, carry, throw and
 * drop nearby entries in the shared catchable list. It can also merge with a dead piece of its own
 * shape to grow one state, or split back down into a smaller player plus a piece. Input names are
 * built from the player id, for example "p1_throw". Prefabs come from Singleton by state index,
 * and merging or splitting replaces this object with a new one that inherits the id.
 */
using UnityEngine;
public class Player : Throwable, Demountable
{
	/// <summary>
	/// The order matters: comparisons and the ±1 indexes into the Singleton arrays depend on ball
	/// &lt; triangle &lt; cube.
	/// </summary>
	public enum PlayerState { ball, triangle, cube };
	public PlayerState pState;

	public float speed;

	private Vector3 movimento;

	private int id = -1;

	private static int idGen = -1;

	public bool canControl = true;
	private bool isCarrying = false;

	//Carrying
	private GameObject closestCatchable;
	private float distanceClosestCatchable;

	private GameObject carried;

	//Player carrying
	private Player carriedPlayer;

	public static int GenerateId()
	{
		// Ids alternate as 1, 2, 1, 2. The counter starts at -1, goes to 0 and then 1, and wraps
		// back to 0 when it reaches 2.
		if (++idGen >= 2)
			idGen = 0;

		return idGen + 1;
	}

	protected override void Start ()
	{
		base.Start();
		// Players spawned by Demount or TryToMount get their id set right after Instantiate,
		// before Start runs, so they keep it here instead of taking a new one.
		if (id == -1) {
			id = GenerateId();
		}

		EntitiesManager.GetInstance().entitiesCatchable.Add(gameObject);
		GameCamera.MainCamera.AddTarget (transform);
	}

	protected override void Update ()
	{
		base.Update();
		
		if(canControl && !Thrown)
		{
			var vertical = "p" + id.ToString("#") + "_vertical";
			var horizontal = "p" + id.ToString("#") + "_horizontal";
			
			if(rb == null)
				rb = GetComponent<Rigidbody> ();
			
			var camForward = Camera.main.transform.forward;
			// Camera forward and right are flattened and renormalised, so stick input moves the
			// player across the ground whatever the camera pitch.
			camForward.y = 0.0f;
			camForward.Normalize ();
			
			var camRight = Camera.main.transform.right;
			camRight.y = 0.0f;
			camRight.Normalize ();
			
			var horizontalAxis = GGJInputManager.mainManager.GetVirtualAxis(horizontal);
			var verticalAxis = GGJInputManager.mainManager.GetVirtualAxis(vertical);
			
			// The current vertical velocity is carried over so gravity and falling still apply.
			movimento = (speed * (camRight * horizontalAxis + camForward * verticalAxis)) + new Vector3 (0, rb.velocity.y, 0);
			
			rb.velocity = movimento;
			
			var flatVelocity = rb.velocity;
			flatVelocity.y = 0.0f;
			// 0.1 squared is about 0.32 units/s. Below that the facing stays put instead of
			// snapping to jitter.
			if(flatVelocity.sqrMagnitude > 0.1f)
			{
				var newRotation = Quaternion.LookRotation(flatVelocity);
				transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * 10.0f);
			}

			var ctrlBr = "p" + id.ToString("#") + "_break";
			if(GGJInputManager.mainManager.GetVirtualButton(ctrlBr).Down())
			{
				// With nothing carried the player splits itself. Otherwise a carried Demountable
				// is dropped in place and then split.
				if(!isCarrying)
				{
					Demount();
				}
				else {
					Demountable demountableCarrying = carried.GetComponent<Demountable>();
					if(demountableCarrying != null)
					{
						Release(false);
						demountableCarrying.Demount();
						isCarrying = false;
					}

					carried = null;
				}
			}

			var ctrlT = "p" + id.ToString("#") + "_throw";
			if(GGJInputManager.mainManager.GetVirtualButton(ctrlT).Down())
			{
				if(isCarrying)
				{
					// A reference is kept first because Release clears carried.
					GameObject temp = carried;
					Release(false);
					Throwable t = temp.GetComponent<Throwable>();
					if(t != null)
					{
						t.Throw(transform.forward * 10 + Vector3.up * 6);
					}
				}
			}

			// Destroyed entries are pruned before the scan, so none of the positions read below
			// comes from a dead object.
			EntitiesManager.GetInstance().RemoveNullRefs();
			for(int i = 0; i < EntitiesManager.GetInstance().entitiesCatchable.Count; ++i)
			{
				if(EntitiesManager.GetInstance().entitiesCatchable[i] != this.gameObject && 
				   EntitiesManager.GetInstance().entitiesCatchable[i] != carried)
				{
					var toEntity = transform.position - EntitiesManager.GetInstance().entitiesCatchable[i].transform.position;
					// Squared distance is compared with distanceToCarry, with no square root. This
					// player and whatever it carries are skipped.
					if(toEntity.sqrMagnitude <= EntitiesManager.GetInstance().distanceToCarry)
					{
						if(closestCatchable != null)
						{
							if(toEntity.sqrMagnitude < distanceClosestCatchable)
							{
								distanceClosestCatchable = toEntity.sqrMagnitude;
								closestCatchable = EntitiesManager.GetInstance().entitiesCatchable[i];
							}
						}
						else
						{
							distanceClosestCatchable = toEntity.sqrMagnitude;
							closestCatchable = EntitiesManager.GetInstance().entitiesCatchable[i];
						}
					}
					else
					{
						// The remembered closest entry is dropped once it moves out of range.
						if(closestCatchable == EntitiesManager.GetInstance().entitiesCatchable[i])
							closestCatchable = null;
					}
				}
			}


			// Because of this guard, TryToMount only runs with something carried or a
			// closestCatchable present.
			if(closestCatchable != null || isCarrying)
			{
				var ctrlC = "p" + id.ToString("#") + "_catch";
				if(GGJInputManager.mainManager.GetVirtualButton(ctrlC).Down())
				{
					Debug.Log("Catch/release");
					//Pegar ou largar um objeto
					if(!isCarrying)
					{
						Catch(closestCatchable);
					}
					else
					{
						Debug.Log("Soltando");
						Release();
					}
				}

				var ctrlM = "p" + id.ToString("#") + "_mount";
				if(GGJInputManager.mainManager.GetVirtualButton(ctrlM).Down())
				{
					TryToMount();
				}
			}
		}
	}

	public void Demount()
	{
		// A ball cannot split. A triangle or cube becomes a player one state lower at -x, plus a
		// piece one state lower at +1.5x, where x is half the smaller player's width.
		if (pState > PlayerState.ball) {
			var x = Singleton.GetInstance().playerObjects[(int)pState - 1].GetComponentInChildren<Renderer>().bounds.size.x / 2;

			GameObject go = Instantiate (Singleton.GetInstance().playerObjects[(int)pState - 1], gameObject.transform.position - new Vector3 (x, 0, 0), gameObject.transform.rotation);
			EntitiesManager.GetInstance().entitiesCatchable.Remove(gameObject);
			Instantiate (Singleton.GetInstance().objects[(int)pState - 1], gameObject.transform.position + new Vector3 (x + (x / 2), 0, 0), gameObject.transform.rotation);
			// The new player takes over this id, so it answers to the same inputs.
			go.GetComponent<Player>().id = id;
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// When carrying, a carried piece and the nearest piece of the same shape below cube merge into
	/// one piece one state higher, at the nearby piece's spot. Otherwise this player absorbs a
	/// nearby piece of its own shape and is replaced by the next player prefab up.
	/// </summary>
	void TryToMount(){
		if(isCarrying)
		{
			DeadObjects dO = carried.GetComponent<DeadObjects>();
			DeadObjects dOF = closestCatchable != null ? closestCatchable.GetComponent<DeadObjects>() : null;
			if (dO != null && dOF != null && carried != closestCatchable) {
				Debug.Log("Try to mount carrying");
				Debug.Log("objState: " + dO.state);
				Debug.Log("objFloorState: " + dOF.state);
				if (dO.state < PlayerState.cube && dO.state == dOF.state) {
					EntitiesManager.GetInstance().entitiesCatchable.Remove(carried);
					EntitiesManager.GetInstance().entitiesCatchable.Remove(closestCatchable);
					Instantiate(Singleton.GetInstance().objects[(int)dO.state + 1], closestCatchable.gameObject.transform.position, closestCatchable.gameObject.transform.rotation);
					// Kept because Release clears carried.
					GameObject g = carried;
					Release();
					Destroy(closestCatchable);
					Destroy(g);
				}
			}
		}
		else
		{
			// Not null here, because the guard before the call means closestCatchable is set
			// whenever nothing is carried.
			DeadObjects dO = closestCatchable.GetComponent<DeadObjects>();
			if(dO != null)
			{
				Debug.Log("pState: " + pState);
				if(pState < PlayerState.cube && 
				   dO.state == pState) 
				{
					EntitiesManager.GetInstance().entitiesCatchable.Remove(gameObject);
					EntitiesManager.GetInstance().entitiesCatchable.Remove(closestCatchable);
					GameObject go = Instantiate(Singleton.GetInstance().playerObjects[(int)pState + 1], gameObject.transform.position, gameObject.transform.rotation);
					Destroy(closestCatchable);
					Destroy(gameObject);
					go.GetComponent<Player>().id = id;
				}
			}
		}
	}
	
	private void Catch (GameObject g)
	{
		// Removing the Rigidbody lets the object ride along as a child. It is placed on top, one
		// renderer height above this player.
		Destroy (closestCatchable.GetComponent<Rigidbody> ());
		var myY = GetComponentInChildren<Renderer> ().bounds.size.y;
		closestCatchable.transform.position = gameObject.transform.position + new Vector3 (0, myY, 0);
		closestCatchable.transform.parent = gameObject.transform;

		isCarrying = true;
		carried = closestCatchable;
		closestCatchable = null;
		carriedPlayer = carried.GetComponentInChildren<Player>();
		if(carriedPlayer != null)
		{
			// A carried player loses control until it is released.
			carriedPlayer.canControl = false;
		}
	}

	public bool isDemountable() {
		return pState > PlayerState.ball;
	}

	/// <summary>
	/// Release gives the object a Rigidbody back. A player keeps X/Z movement, while a piece is
	/// locked in X/Z so it only falls straight down. With move set, it is placed beside this
	/// player, half-widths apart.
	/// </summary>
	private void Release(bool move = true)
	{
		if(carriedPlayer != null)
		{
			carriedPlayer.canControl = true;
			carriedPlayer.gameObject.AddComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		}
		else
		{
			carried.AddComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		}
		if(move)
		{
			var x = carried.GetComponentInChildren<Renderer> ().bounds.size.x / 2;
			var myX = GetComponentInChildren<Renderer> ().bounds.size.x / 2;
			carried.transform.position = gameObject.transform.position + new Vector3 (x + myX, 0, 0);
		}

		carried.transform.parent = null;
		isCarrying = false;
		carried = null;
		carriedPlayer = null;
	}

	private void OnDestroy()
	{
		// Takes this player out of the camera's framing.
		GameCamera.MainCamera.RemoveTarget (transform);
	}
}
