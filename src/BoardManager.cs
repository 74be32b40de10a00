/*
 * Builds the scene for a level. It loads the level text into a Board, instantiates a floor for
 * every cell and a wall, block or target prefab where the Board has an object, rings the grid with
 * walls, and centres it. Each created object gets its cell through BoardPosition and, if it has a
 * Colored component, its color number. Undo and Complete only fire board animations, and Complete
 * also plays the exit sound.
 */
using UnityEngine;
public class BoardManager : MonoBehaviour {
	public GameObject floorPrefab;
	public GameObject blockPrefab;
	public GameObject targetPrefab;
	public GameObject wallPrefab;
	public Transform anchor;
	public Transform floorsLayer;
	public Transform blocksLayer;
	public Transform targetsLayer;
	public Transform wallsLayer;
	public Board board;
	private Animator animator;
	void Awake () {
		animator = gameObject.GetComponent<Animator>();
	}
	public void SetupBoardForLevel(Level level) {
		board = GetBoardForLevel(level);
		for (int j = 0; j < board.height; j++) {
			for (int i = 0; i < board.width; i++) {
				// Every cell in width by height gets a floor, including cells that hold walls.
				GameObject newObject = (GameObject)Instantiate(floorPrefab);
				newObject.transform.SetParent(floorsLayer);
				BoardPosition boardPosition = newObject.GetComponent<BoardPosition>();
				if (boardPosition != null) {
					boardPosition.position = new Vector2(i, j);
				}
				BoardObject boardObject = board.GetObjectForPosition(i, j);
				if (boardObject != null) {
					GameObject createdObject = null;
					switch (boardObject.type) {
						case BoardObject.ObjectType.Wall: {
							createdObject = (GameObject)Instantiate(wallPrefab);
							createdObject.transform.SetParent(wallsLayer);
							break;
						}
						case BoardObject.ObjectType.Block: {
							createdObject = (GameObject)Instantiate(blockPrefab);
							createdObject.transform.SetParent(blocksLayer);
							break;
						}
						case BoardObject.ObjectType.Target: {
							createdObject = (GameObject)Instantiate(targetPrefab);
							createdObject.transform.SetParent(targetsLayer);
							break;
						}
					}
					BoardPosition boardPositionForObject = createdObject.GetComponent<BoardPosition>();
					if (boardPositionForObject != null) {
						boardPositionForObject.position = new Vector2(i, j);
					}
					Colored coloredForObject = createdObject.GetComponent<Colored>();
					if (coloredForObject != null) {
						coloredForObject.colorNumber = boardObject.color;
					}
					// inputEnabled comes from the parsed color, so only blocks with a color below
					// 9 react to input.
					if (boardObject.inputEnabled) {
						Block blockForObject = createdObject.GetComponent<Block>();
						if (blockForObject != null) {
							blockForObject.inputEnabled = true;
						}
					}
				}
			}
		}
		// Places walls one cell outside the grid, from -1 to width and from -1 to height, corners
		// included.
		for (int j = -1; j <= board.width; j++) {
			for (int i = -1; i <= board.height; i++) {
				if (j == -1 || j == board.width || i == -1 || i == board.height) {
					GameObject newObject = (GameObject)Instantiate(wallPrefab);
					newObject.transform.SetParent(wallsLayer);
					BoardPosition boardPosition = newObject.GetComponent<BoardPosition>();
					if (boardPosition != null) {
						boardPosition.position = new Vector2(j, i);
						// Every border wall is marked middleWall except those on the top row
						// between the two side columns.
						if (j == -1 || j == board.width || i != board.height) {
							Wall wall = newObject.GetComponent<Wall>();
							if (wall != null) {
								wall.middleWall = true;
							}
						}
					}
				}
			}
		}
		// Shifts the anchor by half the grid size; for a 5 by 3 board it goes to (-2, -1).
		anchor.transform.position = new Vector2((board.width-1)/-2f, (board.height-1)/-2f);
	}
	public Board GetBoardForLevel(Level level) {
		string levelName = string.Empty;
		if (level.level > 0) {
			// Level 7 loads Levels/level_0007 from Resources, and level 0 or below loads
			// level_test.
			levelName = "level_"+level.level.ToString("0000");
		} else {
			levelName = "level_test";
		}
		TextAsset levelAsset = (TextAsset)Resources.Load("Levels/"+levelName, typeof(TextAsset));
		return new Board(levelAsset.text);
	}
	public void Undo() {
		animator.SetTrigger("Undo");
	}
	public void Complete() {
		animator.SetTrigger("Complete");
		Singleton<MyApplication>.Instance.soundController.PlayBoardExitSound();
	}
}
