/*
 * Reloads the first scene in the build and first sets time scale back to 1, because time scale is
 * global and carries across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartLevel : MonoBehaviour {

	public void Restart () {
		Time.timeScale = 1f;
		SceneManager.LoadScene (0);
	}

}
