/*
 * Moves a colored block one cell at a time in a direction, sliding until something stops it, and
 * completes it when it stops on a target of its color. A drag is turned into a direction.
 * MoveToDirection then checks the next cell through CanMoveToPosition, which may push another
 * block the same way, and sets movingPosition. Update walks boardPosition toward that cell and
 * checks for a target on arrival, and LateUpdate then tries the next cell in the same
 * movingDirection. Input arrives either through the mouse callbacks or through the public OnInput
 * methods.
 */
using UnityEngine;
public class Block : MonoBehaviour {
	public State state = State.Idle;
	public bool inputEnabled = false;
	public bool receiveLocalInput = false;
	public bool dragging = false;
	/// <summary>
	/// Distance in world units the pointer must travel on either axis before a drag counts as a
	/// move.
	/// </summary>
	private float dragTolerance = .6f;
	/// <summary>
	/// Cells per second, used as the MoveTowards step in Update.
	/// </summary>
	private float speed = 30;
	private Vector2 movingDirection;
	/// <summary>
	/// Cell the block is heading to; while it differs from boardPosition, the block is animating.
	/// </summary>
	private Vector2 movingPosition;
	private Vector2 initialMousePosition;
	public BoardPosition boardPosition;
	private Colored colored;
	private Animator animator;
	GameController gameController;
	void Awake () {
		boardPosition = gameObject.GetComponent<BoardPosition>();
		colored = gameObject.GetComponent<Colored>();
		animator = gameObject.GetComponent<Animator>();
		GameObject gameControllerObject = GameObject.FindWithTag("GameController");
        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
        }
	}
	void Start () {
		movingPosition = boardPosition.position;
	}
	/// <summary>
	/// Restores a saved position and state and drops any motion. A saved Moving state becomes Idle
	/// because the target cell is cleared. The Reset trigger fires only when the state actually
	/// changes to something other than Completed.
	/// </summary>
	public void Revert(Vector2 position, State state) {
		boardPosition.position = position;
		movingPosition = position;
		movingDirection = Vector2.zero;
		if (state == State.Moving) {
			state = State.Idle;
		}
		if (this.state != state) {
			this.state = state;
			if (this.state != State.Completed) {
				animator.SetTrigger("Reset");
			}
		}
	}
	void Update () {
		if (state != State.Completed) {
			// MoveTowards lands exactly on movingPosition, so Equals detects arrival and
			// CheckTarget runs once per cell reached.
			if (boardPosition.position.Equals(movingPosition) == false) {
				state = State.Moving;
				boardPosition.position = Vector2.MoveTowards(boardPosition.position, movingPosition, Time.deltaTime * speed);
				if (boardPosition.position.Equals(movingPosition)) {
					CheckTarget();
				}
			}
		}
	}
	/// <summary>
	/// Runs after Update, so a block completed on arrival is no longer Moving and does not slide
	/// on. Otherwise it tries the next cell in the same direction, and when that fails it stops
	/// with the hit sound and animation.
	/// </summary>
	void LateUpdate () {
		if (boardPosition.position.Equals(movingPosition) && state == State.Moving) {
			if (MoveToDirection(movingDirection) == false) {
				state = State.Idle;
				Singleton<MyApplication>.Instance.soundController.PlayHitSound();
				animator.SetTrigger("Hit");
				animator.SetBool("Active", false);
			}
		}
	}
	public bool IsMoving() {
		return state == State.Moving;
	}
	public bool IsReceivingInput() {
		return inputEnabled == true && state == State.Idle;
	}
	void OnMouseDown () {
		// receiveLocalInput gates only the mouse callbacks; the public OnInput methods check
		// inputEnabled alone.
		if (receiveLocalInput) {
			OnInputBegin(GetMousePosition());
		}
	}
	public void OnInputBegin(Vector2 inputPosition) {
		if (inputEnabled) {
			dragging = true;
			animator.SetBool("Active", true);
			animator.SetBool("Touching", true);
			animator.ResetTrigger("Hit");
			initialMousePosition = inputPosition;
		}
	}
	void OnMouseDrag () {
		if (receiveLocalInput) {
			OnInputDrag(GetMousePosition());
		}
	}
	public void OnInputDrag(Vector2 inputPosition) {
		if (inputEnabled && dragging) {
			// Only one move fires per press, because dragging is cleared as soon as the tolerance
			// is crossed, so further drag events do nothing until the next OnInputBegin.
			if (Mathf.Abs(inputPosition.x-initialMousePosition.x) > dragTolerance || Mathf.Abs(inputPosition.y-initialMousePosition.y) > dragTolerance) {
				dragging = false;
				Vector2 direction = GetMovingDirectionFromPositions(initialMousePosition, inputPosition);
				if (MoveToDirection(direction) == true) {
					Singleton<MyApplication>.Instance.soundController.PlayMoveSound();
					// The game controller is told only about moves that succeeded.
					gameController.PlayerDidMoveBlock(this);
				} else {
					animator.SetBool("Active", false);
				}
				animator.SetBool("Touching", false);
			}
		}
	}
	void OnMouseUp () {
		if (receiveLocalInput) {
			OnInputEnd();
		}
	}
	public void OnInputEnd() {
		if (inputEnabled && dragging) {
			dragging = false;
			animator.SetBool("Active", false);
			animator.SetBool("Touching", false);
			animator.ResetTrigger("Hit");
		}
	}
	Vector2 GetMousePosition() {
		return Camera.main.ScreenToWorldPoint (Input.mousePosition);
	}
	/// <summary>
	/// Picks the dominant axis of the drag, and a tie goes vertical; for example, a drag from (0,0)
	/// to (0.7,-0.9) gives (0,-1).
	/// </summary>
	Vector2 GetMovingDirectionFromPositions (Vector2 initialPos, Vector2 finalPos) {
		Vector2 direction = Vector2.zero;
		if (Mathf.Abs(finalPos.x-initialPos.x) > Mathf.Abs(finalPos.y-initialPos.y)) {
			direction.y = 0;
			if (finalPos.x-initialPos.x > 0) {
				direction.x = 1;
			} else {
				direction.x = -1;
			}
		} else {
			direction.x = 0;
			if (finalPos.y-initialPos.y > 0) {
				direction.y = 1;
			} else {
				direction.y = -1;
			}
		}
		return direction;
	}
	public bool MoveToDirection(Vector2 direction) {
		State beforeState = state;
		// movingDirection must be set before CanMoveToPosition, which pushes other blocks in this
		// direction.
		movingDirection = direction;
		Vector2 newPosition = boardPosition.position + direction;
		if (CanMoveToPosition(newPosition)) {
			movingPosition = newPosition;
			state = State.Moving;
			// Only a block starting from Idle runs DidStartMove; a block already sliding just
			// continues.
			if (beforeState == State.Idle) {
				DidStartMove(direction);
			}
			// Tints the floor of the cell being left with the block's color.
			GameObject[] objectsAtPositions = BoardPosition.GetObjectsAtPosition(boardPosition.position);
			foreach (GameObject obj in objectsAtPositions) {
				BoardFloor boardFloor = obj.GetComponent<BoardFloor>();
				if (boardFloor != null) {
					boardFloor.AnimateToColor(colored.MyColor());
					break;
				}
			}
			return true;
		}
		return false;
	}
	public void DidStartMove(Vector2 direction) {
		animator.SetBool("Active", true);
	}
	/// <summary>
	/// Decides whether the cell accepts the block. A wall refuses it, and another uncompleted block
	/// is pushed in movingDirection and its result is used, so chains of blocks move together. An
	/// uncompleted target accepts only a matching colorNumber, and a floor accepts when none of
	/// these is found. A cell with no such object returns false.
	/// </summary>
	bool CanMoveToPosition (Vector2 position) {
		bool canMove = false;
		GameObject[] objectsAtPositions = BoardPosition.GetObjectsAtPosition(position);
		foreach (GameObject obj in objectsAtPositions) {
			Wall wall = obj.GetComponent<Wall>();
			if (wall != null) {
				canMove = false;
				break;
			}
			Block block = obj.GetComponent<Block>();
			if (block != null && block != this && block.state != State.Completed) {
				State blockBeforeState = block.state;
				canMove = block.MoveToDirection(movingDirection);
				// The hit sound plays only when the pushed block was at rest, not when it was
				// already sliding.
				if (canMove == true && blockBeforeState == State.Idle) {
					Singleton<MyApplication>.Instance.soundController.PlayHitSound();
				}
				break;
			}
			Target target = obj.GetComponent<Target>();
			if (target != null && target.state != State.Completed) {
				Colored targetColored = target.GetComponent<Colored>();
				if (targetColored != null) {
					if (targetColored.colorNumber.Equals(colored.colorNumber)) {
						canMove = true;
					} else {
						canMove = false;
					}
				}
				break;
			}
			BoardFloor boardFloor = obj.GetComponent<BoardFloor>();
			if (boardFloor != null) {
				canMove = true;
			}
		}
		return canMove;
	}
	/// <summary>
	/// Only the first target found at the block's cell is considered, and it completes the block
	/// only when the colorNumbers match.
	/// </summary>
	void CheckTarget() {
		Target[] targets = FindObjectsOfType(typeof(Target)) as Target[];
		foreach (Target target in targets) {
			if (boardPosition.position.Equals(target.boardPosition.position)) {
				if (target.colored.colorNumber.Equals(colored.colorNumber)) {
					GetTarget(target);
				}
				break;
			}
		}
	}
	void GetTarget(Target target) {
		target.GotByBlock(this);
		state = State.Completed;
		Singleton<MyApplication>.Instance.soundController.PlayTargetSound();
		animator.SetBool("Active", false);
		animator.SetTrigger("Complete");
		// Tints the floors in the 3 by 3 cells centred on the completed block.
		for (int i = -1; i <= 1; i++) {
			for (int j = -1; j <= 1; j++) {
				GameObject[] objectsAtPositions = BoardPosition.GetObjectsAtPosition(new Vector2(boardPosition.position.x+i, boardPosition.position.y+j));
				foreach (GameObject obj in objectsAtPositions) {
					BoardFloor boardFloor = obj.GetComponent<BoardFloor>();
					if (boardFloor != null) {
						boardFloor.AnimateToColor(colored.MyColor());
						break;
					}
				}
			}
		}
	}
}
