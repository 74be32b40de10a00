/*
 * Stores an object's cell on the board and places its transform there; the setter also copies y
 * into z so that rows are layered in depth.
 */
using UnityEngine;
using System.Collections.Generic;
public class BoardPosition : MonoBehaviour {
	private const float tileSize = 1f;
	public Vector2 _position;
	public Vector2 position {
		get {
			return _position/tileSize;
		}
		set {
			_position = value;
			transform.localPosition = new Vector3(_position.x*tileSize, _position.y*tileSize, _position.y);
		}
	}
	/// <summary>
	/// Scans every BoardPosition in the scene and keeps those inside the half-open box from pos-0.5
	/// to pos+0.5, so an object mid-slide at (2.3, 1) counts as cell (2, 1).
	/// </summary>
	public static GameObject[] GetObjectsAtPosition(Vector2 pos) {
		List<GameObject> objectsAtPositionList = new List<GameObject>();
		BoardPosition[] boardPositions = FindObjectsOfType(typeof(BoardPosition)) as BoardPosition[];
		foreach (BoardPosition boardPosition in boardPositions) {
			if (boardPosition.position.x >= pos.x-0.5f && boardPosition.position.x < pos.x+0.5f) {
				if (boardPosition.position.y >= pos.y-0.5f && boardPosition.position.y < pos.y+0.5f) {
					objectsAtPositionList.Add(boardPosition.gameObject);
				}
			}
		}
		return objectsAtPositionList.ToArray();
	}
	void Start () {
	}
	void Update () {
	}
}
