/*
 * Routes one pointer at a time to one draggable block: the first touch if any exists, otherwise
 * the held left mouse button. Start caches the blocks that accept input. Each Update converts the
 * pointer to world space and calls OnTouch, which either forwards a drag to the active block or
 * picks the nearest eligible block. On the first frame with neither touch nor mouse after a press,
 * OnTouchUp ends input on the active block and clears it, so a new press can select again.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputController : MonoBehaviour {

	private bool touching;
	private Block activeBlock;
	private List<Block> blocks = new List<Block>();
	/// <summary>
	/// World-unit radius: a block is picked only if the press lands closer than this to its
	/// position, e.g. 1.2 units away selects it, 1.6 does not.
	/// </summary>
	private float minimumDistance = 1.5f;

	// Use this for initialization
	void Start () {
		// Blocks are gathered once here, so blocks created later, or whose inputEnabled changes
		// afterwards, are not reconsidered.
		foreach (Block block in FindObjectsOfType(typeof(Block)) as Block[]) {
			if (block.inputEnabled) {
				blocks.Add(block);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		bool inputHandled = false;

		//Mobile
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);
			inputHandled = true;
			touching = true;
			// Ended and Canceled touches still count as handled, so the release is processed on
			// the first frame with no touch rather than on this one.
			if (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended) {
				Vector2 inputPosition = Camera.main.ScreenToWorldPoint(touch.position);
				OnTouch(inputPosition);
			}
		}

		// The mouse is read only when no touch was seen this frame, so the two sources never both
		// drive OnTouch in one frame.
		if (!inputHandled && Input.GetMouseButton(0)) {
			inputHandled = true;
			touching = true;
			Vector2 inputPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			OnTouch(inputPosition);
		}

		if(!inputHandled && touching) {
			touching = false;
			OnTouchUp ();
		}
	}

	private void OnTouch(Vector2 inputPosition) {

		//An active block already exists
		if (activeBlock != null) {
			activeBlock.OnInputDrag(inputPosition);

		//Find the closest block on drag begin
		} else {
			Block closestBlock = null;
			float distance = 999;
			foreach (Block block in blocks) {

				//If a block is moving, stop the search
				if (block.IsMoving()) {
					closestBlock = null;
					break;
				}

				if (block.IsReceivingInput()) {
					float currentDistance = Vector2.Distance(inputPosition, block.transform.position);
					if (currentDistance < minimumDistance) {
						// Keeps the nearest qualifying block; on a tie, the earlier block in list
						// order wins.
						if (closestBlock == null || currentDistance < distance) {
							closestBlock = block;
							distance = currentDistance;
						}
					}
				}
			}

			//If block found
			if (closestBlock != null) {
				closestBlock.OnInputBegin(inputPosition);
				activeBlock = closestBlock;
			}
		}
	}

	private void OnTouchUp() {
		if (activeBlock != null) {
			// OnInputEnd is skipped if the block stopped receiving input mid-drag, but the
			// reference is cleared either way.
			if (activeBlock.IsReceivingInput()) {
				activeBlock.OnInputEnd();
			}
			activeBlock = null;
		}
	}
}
