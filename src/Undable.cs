/*
 * Saves and restores undo state for an object that has a Block, a Target or both. TakeSnapshot
 * records the position and a state: the Target's state wins over the Block's, and Idle is used
 * when the object has neither. RevertToSnapshot passes the saved values back to whichever of the
 * two exist.
 */
using UnityEngine;

public class Undable : MonoBehaviour {
	
	private BoardPosition boardPosition;
	private Block block;
	private Target target;
	
	private void Awake() {
		boardPosition = this.gameObject.GetComponent<BoardPosition>();
		block = this.gameObject.GetComponent<Block>();
		target = this.gameObject.GetComponent<Target>();
	}
	
	public UndableSnapshot TakeSnapshot() {
		State state = State.Idle;
		
		if (block != null) {
			state = block.state;
		}
		
		if (target != null) {
			state = target.state;
		}
		
		// Needs a BoardPosition on the object. The position is copied because Vector2 is a struct.
		return new UndableSnapshot(this, state, boardPosition.position);
	}
	
	public void RevertToSnapshot(UndableSnapshot snapshot) {
		if (block != null) {
			block.Revert(snapshot.position, snapshot.state);
		}
		
		if (target != null) {
			target.Revert(snapshot.state);
		}
	}
	
}

/// <summary>
/// Keeps the Undable it came from, so undo can call Revert without finding the object again.
/// </summary>
public class UndableSnapshot {
	public Undable undable;
	public State state;
	public Vector2 position;
	
	public UndableSnapshot(Undable undable, State state, Vector2 position) {
		this.undable = undable;
		this.state = state;
		this.position = position;
	}
	
	public void Revert() {
		undable.RevertToSnapshot(this);
	}
}
