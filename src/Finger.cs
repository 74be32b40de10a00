/*
 * Places a pointing-finger hint over the first Block returned by the scene search and keeps a
 * shadow sprite following the finger.
 */
using UnityEngine;
public class Finger : MonoBehaviour {
	public GameObject finger;
	public GameObject shadow;
	private SpriteRenderer fingerSpriteRenderer;
	private SpriteRenderer shadowSpriteRenderer;
	private Vector3  shadowPositionOffset;
	private Color  shadowColor;
	void Awake() {
		fingerSpriteRenderer = finger.gameObject.GetComponent<SpriteRenderer>();
		shadowSpriteRenderer = shadow.gameObject.GetComponent<SpriteRenderer>();
	}
	void Start () {
		// The shadow's offset and color are captured once, so later animation of the finger moves
		// the shadow rigidly with it.
		shadowPositionOffset = shadow.transform.localPosition - finger.transform.localPosition;
		shadowColor = shadowSpriteRenderer.color;
		Block[] blocks = FindObjectsOfType(typeof(Block)) as Block[];
		if (blocks.Length > 0) {
			Block block = blocks[0];
			transform.position = new Vector3(block.transform.position.x, block.transform.position.y, transform.position.z);
		}
	}
	void LateUpdate() {
		shadow.transform.localPosition = finger.transform.localPosition + shadowPositionOffset;
		shadow.transform.localRotation = finger.transform.localRotation;
		// The shadow's alpha is the finger's alpha times the shadow's starting alpha, so the
		// shadow fades along with the finger.
		shadowSpriteRenderer.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, fingerSpriteRenderer.color.a*shadowColor.a);
	}
	public void Hide () {
		gameObject.SetActive(false);
	}
}
