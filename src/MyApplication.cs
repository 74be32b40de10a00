/*
 * Application-wide singleton holding the shared controllers that scenes reach through
 * Singleton<MyApplication>.Instance. Its Awake caps the frame rate and chooses the screen
 * orientation from the physical screen size. It then turns off full screen and starts the initial
 * fade.
 */
using UnityEngine;

public class MyApplication : Singleton<MyApplication> {
	public bool isDemo = false;
	public SoundController soundController;
	public LogController logController;
	public Fader fader;
	public Rate rate;
	public PlayerController player;
	public LeaderboardController leaderboardController;

	protected MyApplication() {}

	/// <summary>
	/// Has no body; a call's only effect is evaluating Singleton&lt;MyApplication&gt;.Instance at
	/// the call site.
	/// </summary>
	public void WakeUp() {
		//NO Code here
	}

	void Awake() {
		Application.targetFrameRate = 60;
		
		//Auto rotate on tablets, lock portrait on smartphones
		if (ScreenInches () > 7) {
			Screen.orientation = ScreenOrientation.AutoRotation;
		} else {
			Screen.orientation = ScreenOrientation.Portrait;
		}

		//Use window view
		Screen.fullScreen = false;

		//Initial fade
		this.fader.Show();
		this.fader.FadeOutAfterDelay(0.5f);
	}

	//Screen physical inches
	public float ScreenInches() {
		// The pixel diagonal divided by dots per inch gives inches, e.g. 1080 by 1920 at 440 dpi
		// is about 2203 / 440, roughly 5 inches, so portrait is locked.
		float widthSquared = Screen.width * Screen.width;
		float heightSquared = Screen.height * Screen.height;
		float diagonal = widthSquared + heightSquared;
		diagonal = Mathf.Sqrt(diagonal);
		return diagonal / Screen.dpi;
	}
}
