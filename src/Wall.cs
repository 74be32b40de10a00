/*
 * Gives a wall its shadowless sprite when it is a middle wall. A wall counts as one if it is
 * flagged in the inspector, or if Start finds another wall at the same x and y minus one.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	public Sprite noShadowSprite;
	
	public bool middleWall = false;
	
	public BoardPosition boardPosition;
	
	private SpriteRenderer spriteRenderer;
	
	private void Awake() {
		boardPosition = this.gameObject.GetComponent<BoardPosition>();
		
		spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
	}
	
	private void Start() {
		if (!middleWall) {
			Vector2 pos = boardPosition.position;
			pos.y--;
			
			// Stops at the first Wall found in that cell and ignores any other objects there.
			foreach (GameObject possibleMiddleWall in BoardPosition.GetObjectsAtPosition(pos)) {
				
				Wall wall = possibleMiddleWall.GetComponent<Wall>();
				
				if (wall != null) {
					middleWall = true;
					break;
				}
			}
		}
		
		if (middleWall) {
			spriteRenderer.sprite = noShadowSprite;
		}
	}
}
