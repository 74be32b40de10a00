/*
 * Shows the on or off sprite on this object's Image to match the shared SoundController setting,
 * and flips that setting when Toogle is called.
 */
using UnityEngine;
using UnityEngine.UI;


public class SoundButton : MonoBehaviour {
	
	private Image image;
	
	public Sprite onImage;
	public Sprite offImage;
	
	private void Awake() {
		image = this.gameObject.GetComponent<Image>();
	}
	
	private void Start() {
		Refresh();
	}
	
	private void Refresh() {
		if (MyApplication.Instance.soundController.IsSoundEnabled()) {
			image.sprite = onImage;
		} else {
			image.sprite = offImage;
		}
	}
	
	public void Toogle() {
		MyApplication.Instance.soundController.ToggleSound();
		// Refreshes after toggling so the sprite shows the new setting.
		Refresh();
	}
}
