/*
 * Fills in the level-completed popup when it wakes. It finds the GameController by tag and writes
 * the level number into the title. It shows the rate-app objects only for a fixed set of levels
 * outside demo mode, then plays the completion sound. All of this work happens in Awake, so it
 * reflects the level at the moment the popup object is activated.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletedController : MonoBehaviour {
	public Text title;
	public Image background;
	public GameObject[] rateObjects;

	private GameController gameController;

	// Use this for initialization
	void Awake () {
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent<GameController> ();
		}

		//Set initial values
		SetInitialValues ();

		//Check type and display rate app
		CheckAndDisplayRate();
		PlaySound();
	}
	
	void SetInitialValues() {
		//Title (Level Completed)
		title.text = "LEVEL " + gameController.level.level.ToString () + "\n COMPLETED!";
	}

	void PlaySound() {
		Singleton<MyApplication>.Instance.soundController.PlayLevelCompletedEventSound();
	}

	void CheckAndDisplayRate() {
		bool rateLevelCompleted = false;
		if (!Singleton<MyApplication>.Instance.isDemo) {
			int[] rateLevels = {29, 33, 38, 43, 47, 51, 56, 65, 70, 72};
			// IndexOf returns -1 when the level is absent, e.g. level 29 shows the rate objects
			// and level 30 hides them.
			if(System.Array.IndexOf(rateLevels, gameController.level.level) != -1) {
				rateLevelCompleted = true;
			}
		}
		foreach (GameObject rateObject in rateObjects) {
			rateObject.SetActive (rateLevelCompleted);
		}
	}
}
