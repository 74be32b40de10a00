/*
 * Draws a full-screen texture whose alpha, time, rises or falls by fadeDir over fadeDuration
 * seconds, optionally after a delay.
 */
using UnityEngine;
public class Fader : MonoBehaviour {
    public float fadeDuration = 0.1f;
    public Color color = Color.white;
    public Texture2D fadeTexture;
    private int drawDepth = -1000;
    private int fadeDir = -1;
    public float delay;
    private float time = 0;
    void OnGUI() {
		GUI.color = new Color(color.r, color.g, color.b, time);
       	GUI.depth = drawDepth;
       	GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
    }
	void Update () {
		if (delay > 0) {
			delay -= Time.deltaTime;
			delay = Mathf.Max(delay, 0);
		} else {
			// With a fadeDuration of 0.1 and frames of 0.02 seconds, alpha changes by 0.2 per
			// frame, so a full fade takes five frames.
			time += fadeDir * (Time.deltaTime/fadeDuration);
			time = Mathf.Clamp01(time);
		}
	}
	public float FadeIn(){
        fadeDir = 1;
        return fadeDuration;
    }
	public float FadeIn(Color fadeColor){
		color = fadeColor;
		return FadeIn();
    }
    public float FadeOut(){
        fadeDir = -1;
        return fadeDuration;
    }
	public float FadeOutAfterDelay(float delay) {
		this.delay = delay;
		return FadeOut();
	}
	public void Show() {
		// Shows the overlay fully and holds it there until the next fade call.
		time = 1;
        fadeDir = 0;
	}
    void OnLevelWasLoaded(){
        // A visible overlay fades out after a scene load.
        if (time > 0) {
            FadeOut();
        }
    }
}
