using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MadLevelManager;
using UnityEngine.UI;

public class LevelSelectController : MonoBehaviour {
	public GameObject info;
	public GameObject infoButton;
	public MadLevelGridLayout madLevelGridLayout;
	public Text version;

	// Use this for initialization
	void Awake () {
		// Wake up
		Singleton<MyApplication>.Instance.WakeUp();

		//Lock dummy level until level 72 is completed
		MadLevelProfile.SetLocked("Dummy", !MadLevelProfile.IsCompleted("Level 72"));

		//Demo version
		if (Singleton<MyApplication>.Instance.isDemo) {
			version.text = "DEMO";
			infoButton.SetActive(false);
		}
	}

	void Start()
	{
		//Log page view
		Singleton<MyApplication>.Instance.logController.LogPageView("Level Select");

		//Focus on last unlocked level if never played before
		if (string.IsNullOrEmpty(MadLevel.lastPlayedLevelName)) {
			// The grid is centred on the last unlocked icon only when no level has ever been
			// played.
			madLevelGridLayout.LookAtIcon(madLevelGridLayout.GetLastUnlockedIcon(), false);
		}	
	}
	
	// Update is called once per frame
	void Update () {
		CheckBackButton();
	}

	private void CheckBackButton() {
		//Quit application button if pressed
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}
	}

	//When level play
	public void LoadLevel(MadLevelIcon level) {

		//Only for unlocked level
		if (!level.locked) {

			//Play icon sound
			ButtonClickUp();

			//Fade in
			float delay = Singleton<MyApplication>.Instance.fader.FadeIn();

			//Log event
			Singleton<MyApplication>.Instance.logController.LogEvent("Interação", "Selecionou Level", int.TryParse(level.level.arguments, out int levelNumber) ? levelNumber : 0);

			//Load after delay for logging
			StartCoroutine(DelayedLoadLevel(level, delay));
		}
	}

	private IEnumerator DelayedLoadLevel(MadLevelIcon level, float delay) {
		//First step in case of logging
		yield return new WaitForSeconds (delay);

		//Load level based on demo or not
		if (!Singleton<MyApplication>.Instance.isDemo) {
			level.LoadLevel ();
		} else {
			//Check level
			int.TryParse(level.level.arguments, out int clickedLevel);
			// Icons past level 36 lead to the demo message in the demo build.
			if (clickedLevel <= 36) {
				level.LoadLevel ();
			} else {
				//Go to message
				MadLevelManager.MadLevel.LoadLevelByName ("Demo Message");
			}
		}
	}

	public void ShowInfo() {
		//Log event
		Singleton<MyApplication>.Instance.logController.LogEvent("Interação", "Clicou em Exibir Info");

		info.SetActive (true);
	}

	public void CloseInfo() {
		//Animate exit
		Animator infoAnimator = info.GetComponent<Animator>();
		if (infoAnimator != null) {
			infoAnimator.SetTrigger("Exit");
		}

		//Delay disable 
		StartCoroutine(DisableInfoAfterDelay(0.5f));
	}

	private IEnumerator DisableInfoAfterDelay(float delay) {
		//Wait for exit animation
		yield return new WaitForSeconds (delay);
		info.SetActive (false);
	}

	//Rate the app
	public void RateApp() {
		Singleton<MyApplication>.Instance.logController.LogEvent("Interação", "Clicou em Avaliar");
		Singleton<MyApplication>.Instance.rate.RateApp();
	}

	public void ButtonClick() {
		Singleton<MyApplication>.Instance.soundController.PlayClickSound();
	}

	public void ButtonClickUp() {
		Singleton<MyApplication>.Instance.soundController.PlayClickSoundUp();
	}

	public void ButtonClickDown() {
		Singleton<MyApplication>.Instance.soundController.PlayClickSoundDown();
	}
}
