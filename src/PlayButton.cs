/*
 * Gives the play button sprite hover feedback and makes a tap or mouse press scroll the level grid
 * to the last unlocked icon. Awake finds the grid by its tag and Start wires the sprite's events.
 * The grid must therefore exist by the time the button is pressed.
 */
using UnityEngine;
using MadLevelManager;

public class PlayButton : MonoBehaviour {
	private MadLevelGridLayout madLevelGridLayout;
	
	void Awake () {
		//Grid layout
		GameObject gridLayoutObject = GameObject.FindWithTag ("MadLevelGridLayout");
		if (gridLayoutObject != null) {
			madLevelGridLayout = gridLayoutObject.GetComponent<MadLevelGridLayout> ();
		}	
	}

	void Start () {
		//Configure button feedback
		MadSprite sprite = gameObject.GetComponent<MadSprite> ();
		if (sprite != null) {
			//Mouse with animation
			sprite.onMouseEnter += delegate(MadSprite s) {
				// Scales up to 1.5 times on enter, and back to 1 on exit, over one second with an
				// elastic ease.
				sprite.AnimScaleTo (Vector3.one * 1.5f, 1.0f, MadiTween.EaseType.easeOutElastic);
			};
			sprite.onMouseExit += delegate(MadSprite s) {
				sprite.AnimScaleTo (Vector3.one, 1.0f, MadiTween.EaseType.easeOutElastic);
			};
			// One delegate serves both inputs: onTap is assigned, which replaces any earlier
			// handler, while onMouseDown has it appended.
			MadSprite.Action lookAtLastUnlocked = delegate(MadSprite s) {
				MadLevelIcon icon = madLevelGridLayout.GetLastUnlockedIcon();
				madLevelGridLayout.LookAtIconAnimate(icon);
			};
			sprite.onTap = lookAtLastUnlocked;
			sprite.onMouseDown += lookAtLastUnlocked;
		}
	}
	
	void Update () {

	}
}
