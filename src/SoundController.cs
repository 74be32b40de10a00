/*
 * Keeps a sound on/off flag that is saved in PlayerPrefs, and plays the assigned AudioSources only
 * while the flag is on. Awake loads the flag, and each change made through SetSoundEnabled or
 * ToggleSound saves it at once. Every Play method goes through PlaySound, which checks the flag.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	
	private const string soundEnabledKey = "SoundEnabled";
	
	public AudioSource clickSound;
	public AudioSource clickSoundUp;
	public AudioSource clickSoundDown;
	public AudioSource moveSound;
	public AudioSource hitSound;
	public AudioSource targetSound;
	public AudioSource boardExitSound;
	public AudioSource levelCompletedEventSound;
	
	private bool soundEnabled;
	
	private void Awake() {
		// Loads the flag in Awake so the saved value is in place before any Start method asks for
		// it.
		LoadPrefs();
	}
	
	
	public void ToggleSound() {
		SetSoundEnabled(!soundEnabled);
	}
	
	public bool IsSoundEnabled() {
		return soundEnabled;
	}
	
	public void SetSoundEnabled(bool enabled) {
		soundEnabled = enabled;
		SavePrefs();
	}
	
	
	
	private void SavePrefs() {
		PlayerPrefs.SetInt(soundEnabledKey, soundEnabled ? 1 : 0);
		
		// Writes the preferences to disk right away, so the setting is not lost if the app stops
		// before exiting normally.
		PlayerPrefs.Save();
	}
	
	private void LoadPrefs() {
		// Uses 1 as the default when the key is missing, so sound starts enabled on the first run.
		// Any stored value other than 1 counts as off.
		soundEnabled = PlayerPrefs.GetInt(soundEnabledKey, 1) == 1 ? true : false;
	}
	
	
	
	public void PlayClickSound() {
		PlaySound(clickSound);
	}
	
	public void PlayClickSoundUp() {
		PlaySound(clickSoundUp);
	}
	
	public void PlayClickSoundDown() {
		PlaySound(clickSoundDown);
	}
	
	public void PlayMoveSound() {
		PlaySound(moveSound);
	}
	
	public void PlayHitSound() {
		PlaySound(hitSound);
	}
	
	public void PlayTargetSound() {
		PlaySound(targetSound);
	}
	
	public void PlayBoardExitSound() {
		PlaySound(boardExitSound);
	}
	
	public void PlayLevelCompletedEventSound() {
		PlaySound(levelCompletedEventSound);
	}
	
	private void PlaySound(AudioSource sound) {
		if (soundEnabled) {
			sound.Play();
		}
	}
}
