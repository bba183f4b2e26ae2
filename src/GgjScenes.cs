using UnityEngine;
using UnityEngine.SceneManagement;

public class GgjScenes : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The y key reloads the current scene by name.
		if (Input.GetKeyDown ("y")) {
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
	}
	/// <summary>
	/// scene is a build index, not a name.
	/// </summary>
	public void ChangeToScene(int scene) {
		Debug.Log ("ChangeScene to scene: " + scene);
		SceneManager.LoadScene (scene);
	}
}
