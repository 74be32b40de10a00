/*
 * Loads the scene named Level Select when GoToLevelSelect is called, with no fade or logging.
 */
using UnityEngine;

public class NavigationController : MonoBehaviour {
	
	public void GoToLevelSelect() {
		MadLevelManager.MadLevel.LoadLevelByName ("Level Select");
	}

}
