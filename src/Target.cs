/*
 * Tracks whether a board target has been reached, and hides its sprite once a block gets it.
 * Revert restores an earlier state during undo and shows the sprite again, unless that state is
 * Completed.
 */
using UnityEngine;

public class Target : MonoBehaviour {
	public State state;
	
	public BoardPosition boardPosition;
	public Colored colored;

	private SpriteRenderer spriteRenderer;
	
	private void Awake() {
		boardPosition = this.gameObject.GetComponent<BoardPosition>();
		
		colored = this.gameObject.GetComponent<Colored>();
		
		spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
	}
	
	public void Revert(State state) {
		if (this.state != state) {
			
			this.state = state;
			
			if (this.state != State.Completed) {
				spriteRenderer.enabled = true;
			}
		}
	}
	
	public void GotByBlock(Block block) {
		state = State.Completed;
		
		spriteRenderer.enabled = false;
	}
}
