/*
 * Sends the player straight to the Level Select scene on Start.
 */
using UnityEngine;
public class EndScene : MonoBehaviour {
	void Start () {
		MadLevelManager.MadLevel.LoadLevelByName("Level Select");
	}
}
