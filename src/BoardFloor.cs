/*
 * Flashes a floor tile to a lightened color and fades it back to white over animationDuration
 * seconds.
 */
using UnityEngine;
public class BoardFloor : MonoBehaviour {
	private const float animationDuration = .7f;
	public BoardPosition boardPosition;
	private SpriteRenderer spriteRenderer;
	private bool animating = false;
	private float animationTime;
	private Color animationColor;
	void Awake () {
		boardPosition = gameObject.GetComponent<BoardPosition>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	void Update () {
		UpdateColorAnimation();
	}
	public void AnimateToColor(Color color) {
		animating = true;
		// Lightens each channel, so 1 becomes about 1.43 and 0 becomes about 0.71.
		animationColor = new Color((color.r+1)/1.4f,(color.g+1)/1.4f,(color.b+1)/1.4f);
		spriteRenderer.color = animationColor;
		animationTime = animationDuration;
	}
	void UpdateColorAnimation() {
		if (animating) {
			animationTime = Mathf.Max(animationTime-Time.deltaTime, 0);
			if (animationTime > 0) {
				// The fade is linear: with 0.35 seconds left, the color is halfway between white
				// and the flash color.
				spriteRenderer.color = Color.Lerp(Color.white, animationColor, animationTime/animationDuration);
			} else {
				animationColor = Color.white;
				spriteRenderer.color = animationColor;
				animating = false;
			}
		}
	}
}
