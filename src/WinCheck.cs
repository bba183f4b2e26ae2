/*
 * Loads the next scene once at least two players stand near this object. Each frame it counts
 * Player entries in the shared catchable list.
 */
using UnityEngine;
public class WinCheck : MonoBehaviour
{
	//References
	public GgjScenes scenes;

	public float distanceToWin;
	public int sceneToChange;

	private int nearPlayers;

	private void Start()
	{

	}
	
	private void Update()
	{
		nearPlayers = 0;
		for(int i = 0; i < EntitiesManager.GetInstance().entitiesCatchable.Count; ++i)
		{
			Player player = EntitiesManager.GetInstance().entitiesCatchable[i].GetComponent<Player>();
			if(player != null)
			{
				var toPlayer = transform.position - EntitiesManager.GetInstance().entitiesCatchable[i].transform.position;
				// distanceToWin is a squared value, so 9 means within 3 units.
				if(toPlayer.sqrMagnitude < distanceToWin)
				{
					nearPlayers++;
					Debug.Log("Near players: " + nearPlayers);
				}
			}
		}

		// The scene change is requested on every frame the count is 2 or more.
		if(nearPlayers >= 2)
		{
			scenes.ChangeToScene(sceneToChange);
		}
	}
}
