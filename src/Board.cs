/*
 * Parses a level text into walls, blocks and targets keyed by cell and records the grid size.
 * Lines are rows and comma-separated cells are columns; the lines are reversed so the last line
 * becomes y = 0.
 */
using System.Collections.Generic;
using UnityEngine;
public class Board {
	public int width = 0;
	public int height = 0;
	public List<BoardObject> walls;
	public List<BoardObject> blocks;
	public List<BoardObject> targets;
	public Dictionary<Vector2, BoardObject> objects;
	public Board (string content) {
		walls = new List<BoardObject>();
		blocks = new List<BoardObject>();
		targets = new List<BoardObject>();
		objects = new Dictionary<Vector2, BoardObject>();
		ParseContent(content);
	}
	void ParseContent (string content) {
		List<string> rowsStrings = new List<string>(content.Split("\n"[0]));
		// Empty lines still use a row index, so a trailing newline leaves row 0 without objects
		// and shifts the content up by one.
		rowsStrings.Reverse();
		for (int i = 0; i < rowsStrings.Count; i++) {
			if (rowsStrings[i].Length > 0) {
				List<string> columnsStrings = new List<string>(rowsStrings[i].Split(","[0]));
				for (int j = 0; j < columnsStrings.Count; j++) {
					string cell = columnsStrings[j];
					cell = cell.Trim();
					if (cell != null) {
						BoardObject boardObject = null;
						if (cell.StartsWith("w")) {
							boardObject = new BoardObject(BoardObject.ObjectType.Wall, 0);
							walls.Add(boardObject);
						} else  if (cell.StartsWith("o")) {
							// Only the single character after the letter is read as the color: o3
							// gives a block of color 3 with input enabled, while o9 gives color 9
							// with input disabled.
							string color = cell.Substring(1,1);
							boardObject = new BoardObject(BoardObject.ObjectType.Block, System.Int32.Parse(color), System.Int32.Parse(color) < 9);
							blocks.Add(boardObject);
						} else  if (cell.StartsWith("x")) {
							string color = cell.Substring(1,1);
							boardObject = new BoardObject(BoardObject.ObjectType.Target, System.Int32.Parse(color));
							targets.Add(boardObject);
						}
						if (boardObject != null) {
							this.objects.Add(new Vector2(j, i), boardObject);
						}
					}
					// width is the longest row in cells and height the highest non-empty row index
					// plus one, with empty cells counted.
					if (j+1 > width) {
						width = j+1;
					}
				}
				if (i+1 > height) {
					height = i+1;
				}
			}
		}
	}
	/// <summary>
	/// Returns null for cells without a wall, block or target.
	/// </summary>
	public BoardObject GetObjectForPosition (int x, int y) {
		Vector2 position = new Vector2(x, y);
		if (objects.ContainsKey(position)) {
			return objects[position];
		}
		return null;
	}
}
public class BoardObject {
	public enum ObjectType {
		Wall,
		Block,
		Target
	};
	public ObjectType type;
	public int color;
	public bool inputEnabled;
	public BoardObject(ObjectType aType, int aColor, bool inputEnabled=false) {
		type = aType;
		color = aColor;
		this.inputEnabled = inputEnabled;
	}
}
