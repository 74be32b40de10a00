/*
 * Button handlers for a demo screen that log interaction events or play click sounds.
 * GoToLevelSelect fades the screen in before loading the Level Select scene.
 */
using UnityEngine;
using System.Collections;
public class DemoController : MonoBehaviour {
	public void GoToLevelSelect() {
		Singleton<MyApplication>.Instance.logController.LogEvent("Interação", "Clicou em Sair");
		float delay = Singleton<MyApplication>.Instance.fader.FadeIn();
		// The fader returns its fade duration, so the scene loads only after the fade has had time
		// to cover the screen.
		StartCoroutine(DelayedGoToLevelSelect(delay));
	}
	IEnumerator DelayedGoToLevelSelect (float delay) {
		yield return new WaitForSeconds(delay);
		MadLevelManager.MadLevel.LoadLevelByName("Level Select");
	}
	public void Subscribe() {
		Singleton<MyApplication>.Instance.logController.LogEvent("Interação", "Clicou em Subscribe");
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
