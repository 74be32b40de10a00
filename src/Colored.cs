/*
 * Maps a color number to a fixed palette color and tints the object's sprites with it at Start.
 */
using UnityEngine;
public class Colored : MonoBehaviour {
	public int colorNumber;
	void Start () {
		Color color = MyColor();
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer != null) {
			spriteRenderer.color = color;
		}
		// Child sprites get the same color, so a prefab made of several sprites is tinted as a
		// whole.
		SpriteRenderer[] childSpriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer childSpriteRenderer in childSpriteRenderers) {
			childSpriteRenderer.color = color;
		}
	}
	public Color MyColor() {
		// Numbers 1 to 4 and 9 have palette colors; 0 and any other number give white.
		switch(colorNumber) {
			case 0:
				return Color.white;
			case 1:
				return Color1();
			case 2:
				return Color2();
			case 3:
				return Color3();
			case 4:
				return Color4();
			case 9:
				return Color9();
			default:
				return Color.white;
		}
	}
	/// <summary>
	/// Color1 to Color4 and Color9 map the numbered slots onto the named colors below.
	/// </summary>
	public static Color Color1 () {
		return Red();
	}
	public static Color Color2 () {
		return Yellow();
	}
	public static Color Color3 () {
		return Blue();
	}
	public static Color Color4 () {
		return Green();
	}
	public static Color Color9 () {
		return Gray();
	}
	public static Color Red () {
		return new Color(230/255f, 42/255f, 40/255f);
	}
	public static Color Yellow () {
		return new Color(252/255f, 207/255f, 2/255f);
	}
	public static Color Blue () {
		return new Color(35/255f, 172/255f, 224/255f);
	}
	public static Color Green () {
		return new Color(155/255f, 213/255f, 40/255f);
	}
	public static Color Gray () {
		return new Color(204/255f, 204/255f, 204/255f);
	}
}
