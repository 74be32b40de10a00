using UnityEngine;
using MadLevelManager;

public class LevelSelectIcon : MonoBehaviour {
	public MadText levelNumber;
	public MadSprite block;
	public MadSprite effect;
	public MadAnimColor effectColorAnim;
	public Texture2D noShadowTexture;
	private MadLevelIcon madLevelIcon;
	private bool configuredOnFirstFrame;

	void Awake () {
		madLevelIcon = gameObject.GetComponent<MadLevelIcon>();
	}

	void Start () {
		ConfigureMadLevelIcon ();
	}

	void Update () {
		if (!configuredOnFirstFrame) {
			ConfigureMadLevelIconOnFirstFrame ();
			configuredOnFirstFrame = true;
		}
	}

	void ConfigureMadLevelIcon() {
		// The dummy icon is pushed far back so it draws behind every level icon.
		if (madLevelIcon.level.arguments == "dummy") {
			madLevelIcon.guiDepth = -10000;
		} else {
			// Assumes numeric arguments; a null level here throws.
			Level level = Level.LevelFromString(madLevelIcon.level.arguments);

			//Set no shadow block texture for numbers 10 and beyond in the group
			if (level.GetNumberInGroup() >= 10) {
				block.texture = noShadowTexture;
			}

			//Set text and block colors
			if (!madLevelIcon.locked) {
				levelNumber.tint = Color.white;

				//Change pivot to number
				levelNumber.transform.localPosition = levelNumber.transform.localPosition + new Vector3(0, 20, 0);
				
				//Color for groups 1-4
				if (level.GetGroup() <= 4) {
					block.tint = level.GetColorForGroup();

				//Color fot groups 5-6
				} else {
					// Groups 5-6 use a dark gray block with the group color on the number.
					block.tint = new Color (70 / 255.0f, 70 / 255.0f, 70 / 255.0f);
					levelNumber.tint = level.GetColorForGroup ();
				}

				//Effect color
				if(!madLevelIcon.completed) {
					effect.tint = block.tint;
					effectColorAnim.colorToValue = new Color(block.tint.r, block.tint.g, block.tint.b, 0);
				}else{
					effect.tint = Color.clear;
				}

			}else {

				//Set the level number color
				Color color = level.GetColorForGroup();
				if (level.GetGroup() <= 4) {
					levelNumber.tint = new Color(color.r*0.8f, color.g*0.8f, color.b*0.8f, 0.5f);					
				} else {
					levelNumber.tint = new Color(color.r*0.5f, color.g*0.5f, color.b*0.5f, 0.5f);		
				}
				
			}

			//Change depth by level
			madLevelIcon.guiDepth = madLevelIcon.guiDepth + level.level;
			effect.guiDepth = effect.guiDepth + level.level;
		}
	}

	//Do the rest of the configuration during first frame, so it will not be visible when level loads
	private void ConfigureMadLevelIconOnFirstFrame() {
		//Effect deactivate for completed and locked
		if (madLevelIcon.completed || madLevelIcon.locked) {
			effect.gameObject.SetActive(false);
		}	
	}
}
