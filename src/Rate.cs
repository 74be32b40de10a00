/*
 * Remembers in PlayerPrefs which app version the player rated, and opens a store page. RateApp
 * saves currentVersion and then opens the Android store page.
 */
using UnityEngine;

public class Rate : MonoBehaviour {
	
	private const string PlayerRatedKey = "RatedVersion";
	
	public string currentVersion;
	
	public string androidAppBundle;
	public string iOSAppId;
	
	public void RateApp() {
		PlayerPrefs.SetString(PlayerRatedKey, currentVersion);
		OpenAndroidRate();
	}
	
	public bool HasRatedThisVersion() {
		return currentVersion.Equals(RatedVersion());
	}
	
	public string RatedVersion() {
		// Returns an empty string when nothing has been saved yet, so HasRatedThisVersion stays
		// false until RateApp runs, for any non-empty currentVersion.
		return PlayerPrefs.GetString(PlayerRatedKey, string.Empty);
	}
	
	public void OpenAndroidRate() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + androidAppBundle);
	}
	
	public void OpenIOSRate() {
		Application.OpenURL("https://itunes.apple.com/app/id" + iOSAppId);
	}
}
