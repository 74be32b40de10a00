using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;

/// <summary>
/// Scene controller for one puzzle level: builds the board, tracks completion, keeps undo snapshots
/// and drives the scene changes.
/// </summary>
public class GameController : MonoBehaviour {
	public bool testBoard;
	public BoardManager boardManager;
	public GameObject levelCompleted;
	public RectTransform gameArea;
	public RectTransform gameAreaWithHint;
	public Canvas gameCanvas;
	public Transform effectsLayer;
	public Text hintText;
	public Text levelText;
	public Finger finger;

	public GameObject touchEffectPrefab;
	public Level level;
	private bool completed;
	private List<Snapshot> snapshots = new List<Snapshot>();

	void Awake() {
		// Touching the singleton forces it to exist before any of its controllers are used below.
		Singleton<MyApplication>.Instance.WakeUp();

		if (MadLevel.currentLevelName == "Dummy") {
			// If Dummy level, load initial level
			MadLevel.LoadLevelByName("Level Select");
		} else {
			if(!testBoard) {
				// The level number comes from the level arguments string; a non-numeric string
				// gives a null level, and Start then skips all setup.
				level = Level.LevelFromString(MadLevel.arguments);
			} else {
				level = Level.LevelFromString("0");
			}

			// Runs in Awake so the board exists before InputController.Start collects the blocks.
			boardManager.SetupBoardForLevel(level);
		}
	}

	void Start () {
		if(level != null) {

			//Log page view
			Singleton<MyApplication>.Instance.logController.LogPageView("Game Level " + level.level.ToString("0000"));

			//Level text
			levelText.text = level.level.ToString();

			//Hint text
			switch(level.level) {
			case 1: hintText.text = "SLIDE THE BLOCK TO\nGET THE TARGET"; break;
			case 2: hintText.text = "YOUR BLOCK SLIDES\nTO ALL DIRECTIONS"; break;
			case 3: hintText.text = "USE THE WALLS TO\nREACH THE TARGET"; break;
			case 4: hintText.text = "FIND YOUR WAY OUT"; break;
			case 5: hintText.text = "EACH BLOCK MATCHES\nITS OWN COLOR"; break;
			case 6: hintText.text = "THE BLOCKS CAN BE\nUSED AS SUPPORT"; break;
			case 19: hintText.text = "YOUR BLOCKS CAN\nMOVE THE GRAY ONES"; break;
			default: hintText.text = string.Empty; break;
			}

			//Finger annotation
			finger.gameObject.SetActive(level.level == 1);

			//First camera adjust
			AdjustCamera();

			//Store current screen size
			lastWidth = Screen.width;
			// Stored so CheckScreenChanges can spot a later resize or rotation.
			lastHeight = Screen.height;
		}
	}

	private float lastWidth;
	private float lastHeight;

	//Adjust camera orthographic size based on current screen size and game board size
	private void AdjustCamera() {
		// Rect sizes are in canvas units; multiplying by the scale factor gives pixels to compare
		// with Screen.
		float width = gameArea.rect.width * gameCanvas.scaleFactor;
		float height = gameArea.rect.height * gameCanvas.scaleFactor;

		//Adapt with hint text
		if(!string.IsNullOrEmpty(hintText.text)) {
			width = gameAreaWithHint.rect.width * gameCanvas.scaleFactor;
			height = gameAreaWithHint.rect.height * gameCanvas.scaleFactor;
		}

		float widthRatio = width / Screen.width;
		float heightRatio = height / Screen.height;

		// Half the board width converted to vertical world units, divided by the share of the
		// screen the area covers. Example: board 6 wide on a 1080x1920 screen with widthRatio 0.9
		// gives 6*1920/1080*0.5/0.9 ≈ 5.93.
		float sizeForWidth = boardManager.board.width * Screen.height / Screen.width * 0.5f / widthRatio;
		float sizeForHeight = boardManager.board.height * 0.5f / heightRatio;
		// Lower bound, so small boards never zoom in past 7.
		float sizeForSlider = 7; //size for board and slider

		// Takes the largest so the board fits on both axes.
		Camera.main.orthographicSize = Mathf.Max(sizeForWidth, sizeForHeight, sizeForSlider);
	}

	void Update () {
		CheckInputButtons();
		// Runs before the completion check so the camera matches the current screen in the same
		// frame.
		CheckScreenChanges();

		//Check for level completion
		if (!completed && level != null) {
			// Once completed is set it stays set for this scene, so completion actions fire only
			// once.
			CheckCompletion();
		}
	}

	private void CheckInputButtons() {
		//Go to level select button if pressed
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GoToLevelSelect ();
		//Restart level button if pressed
		}else if (Input.GetKeyDown (KeyCode.R)) {
			RestartLevel ();
		}
	}

	private void CheckScreenChanges() {
		//Adjust camera if screen size changes
		if (lastWidth != Screen.width || lastHeight != Screen.height) {
			AdjustCamera();
		}
	}

	// Check for level completion
	private void CheckCompletion() {

		//Search for non completed target
		completed = true;
		// A level with no Target objects counts as completed at once.
		foreach(Target target in FindObjectsOfType(typeof(Target)) as Target[]) {
			if (target.state != State.Completed) {
				completed = false;
				break;
			}
		}

		//When all targets are completed will trigger completion
		if(completed) {

			//Set completed
			completed = true;

			//Level Completed actions
			LevelCompleted();
		}
	}

	//Player did move a block
	public void PlayerDidMoveBlock(Block block) {
		//Hide finger after first move
		if(finger.enabled) {
			// Hide is called on every move while the component stays enabled.
			finger.Hide();
		}

		//Instantiate touch effect
		GameObject effect = Instantiate(touchEffectPrefab) as GameObject;
		effect.transform.SetParent(effectsLayer);
		Vector3 effectPosition = block.gameObject.transform.position;
		// Zero z keeps the effect on the same plane as the effects layer.
		effectPosition.z = 0;
		effect.transform.position = effectPosition;
		effect.GetComponent<SpriteRenderer>().color = block.GetComponent<SpriteRenderer>().color;

		//Store current positions
		StorePositions();
	}

	//Store current positions on level play
	void StorePositions() {
		// Taken after the move, so each entry holds the state following a move, not before it.
		Snapshot snapshot = new Snapshot();
		snapshot.TakeSnapshot();
		snapshots.Add(snapshot);
	}

	//Undo move
	public void Undo()
	{
		//If there's a stored position, revert to it
		if (!completed && snapshots.Count > 0)
		{
			// Last in, first out: the newest snapshot is reverted and dropped.
			Snapshot snapshot = snapshots[snapshots.Count - 1];
			snapshot.Revert();
			snapshots.RemoveAt(snapshots.Count - 1);

			//Revert board
			boardManager.Undo();
		}
	}

	//Completion actions
	private void LevelCompleted() {
		//Log event
		Singleton<MyApplication>.Instance.logController.LogEvent("Interação", "Concluiu Level", level.level);

		//Mark this level as completed
		MadLevelManager.MadLevelProfile.SetCompleted(MadLevel.currentLevelName, true);
		Singleton<MyApplication>.Instance.player.SetLevelCompleted(level.level);

		//Completed after delay
		StartCoroutine(DelayedLevelCompleted());
	}

	/// <summary>
	/// Two 0.6 second waits: one for the last move to finish, one between the board animation and
	/// the popup.
	/// </summary>
	private IEnumerator DelayedLevelCompleted() {
		//Delay for last action
		yield return new WaitForSeconds (0.6f);

		//Board complete
		boardManager.Complete();

		//Animate canvas
		Animator gameCanvasAnimator = gameCanvas.GetComponent<Animator> ();
		// The canvas may have no Animator; the trigger is then skipped.
		if (gameCanvasAnimator != null) {
			gameCanvasAnimator.SetTrigger("Complete");
		}

		//Delay level completed popup
		yield return new WaitForSeconds (0.6f);

		//Show completed dialog
		levelCompleted.SetActive(true);
	}

	//Restart level
	public void RestartLevel() {
		//Log event
		Singleton<MyApplication>.Instance.logController.LogEvent("Interação", "Clicou em Reiniciar", level.level);

		//Restart level
		StartCoroutine(DelayedRestartLevel(0));
	}

	/// <summary>
	/// A zero delay still waits one frame before reloading.
	/// </summary>
	private IEnumerator DelayedRestartLevel(float delay) {
		//First step in case of logging
		yield return new WaitForSeconds (delay);
		MadLevel.ReloadCurrent();
	}

	//Go to next level
	public void GoToNextLevel() {
		//Log event
		Singleton<MyApplication>.Instance.logController.LogEvent("Interação", "Clicou em Próximo Level", level.level);

		//Fade in
		float delay = Singleton<MyApplication>.Instance.fader.FadeIn();
		StartCoroutine(DelayedGoToNextLevel(delay));
	}

	private IEnumerator DelayedGoToNextLevel(float delay) {
		//First step in case of logging
		yield return new WaitForSeconds (delay);

		// Full builds always load the next level; demo builds stop after level 36.
		if (!Singleton<MyApplication>.Instance.isDemo) {
			MadLevelManager.MadLevel.LoadNext (MadLevel.Type.Level);
		} else {
			//Go Next Level
			int nextLevel = level.level + 1;
			// 36 is the demo cap, matching the check in LevelSelectController.
			if (nextLevel <= 36) {
				MadLevelManager.MadLevel.LoadNext (MadLevel.Type.Level);
			} else {
				//Go to message
				MadLevelManager.MadLevel.LoadLevelByName ("Demo Message");
			}
		}
	}

	//Go to level selecto
	public void GoToLevelSelect() {

		//Log event
		Singleton<MyApplication>.Instance.logController.LogEvent("Interação", "Clicou em Sair", level.level);

		//Fade in
		float delay = Singleton<MyApplication>.Instance.fader.FadeIn();
		StartCoroutine(DelayedGoToLevelSelect(delay));
	}

	private IEnumerator DelayedGoToLevelSelect(float delay) {
		//First step in case of logging
		yield return new WaitForSeconds (delay);
		MadLevelManager.MadLevel.LoadLevelByName("Level Select");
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

//Snapshot class
class Snapshot
{
	public List<UndableSnapshot> objects = new List<UndableSnapshot>();

	public void TakeSnapshot()
	{
		//Take snaphot for each undable object
		foreach (Undable undable in Object.FindObjectsOfType(typeof(Undable)) as Undable[])
		{
			objects.Add (undable.TakeSnapshot());
		}
	}

	public void Revert()
	{
		//Revert snapshot for each snapshot object
		foreach (UndableSnapshot snapshot in this.objects)
		{
			snapshot.Revert();
		}
	}
}
