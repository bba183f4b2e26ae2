/*
 * A catchable piece that can be split into two smaller pieces. Start registers it with
 * EntitiesManager, and Demount swaps it for two copies of the prefab one state lower, taken from
 * Singleton.objects.
 */
using UnityEngine;

public class DeadObjects : Throwable, Demountable
{
	public Player.PlayerState state;

	public void Demount()
	{
		if (isDemountable())
		{
			// x is half the width of the smaller prefab. The two pieces go at -x and +x, so they
			// sit side by side around this position, raised 0.2.
			var x = Singleton.GetInstance().objects[(int)state - 1].GetComponentInChildren<Renderer>().bounds.size.x / 2;
			var pieceX = -x;
			
			for(int i = 0; i < 2; ++i)
			{
				// For state cube (2) this spawns objects[1] twice; for triangle (1) it spawns
				// objects[0]. A ball never reaches here.
				Instantiate(Singleton.GetInstance().objects[(int)state - 1], gameObject.transform.position + new Vector3(pieceX, 0.2f, 0), gameObject.transform.rotation);
				pieceX += (x * 2);
			}

			Destroy(gameObject);
		}
	}
		
	public bool isDemountable() {
		return state > Player.PlayerState.ball;
	}

	protected override void Start()
	{
		EntitiesManager.GetInstance().entitiesCatchable.Add(gameObject);
	}
}
