/*
 * Tests the board text format, level numbering and group colours, level parsing from text, and
 * every shipped level file. In that format newlines split rows and commas split cells. A cell's
 * first letter picks wall, block or target, a following digit gives its colour, and "." is empty.
 * The last text line becomes row y 0.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests {
	[Fact]
	public void BoardPutsTheLastLineAtTheBottomAndReadsEachCell() {
		// The second line becomes y 0, so "w" lands at (0,1) and "x3" at (2,1), and the width
		// matches that line's four cells.
		Board board = new Board("w,.,x3\no1,o9,.,.");
		Assert.Equal(4, board.width);
		Assert.Equal(2, board.height);
		Assert.Equal(BoardObject.ObjectType.Wall, board.GetObjectForPosition(0, 1).type);
		BoardObject target = board.GetObjectForPosition(2, 1);
		Assert.Equal(BoardObject.ObjectType.Target, target.type);
		Assert.Equal(3, target.color);
		Assert.True(board.GetObjectForPosition(0, 0).inputEnabled);
		// A gray block can only be pushed.
		BoardObject gray = board.GetObjectForPosition(1, 0);
		Assert.Equal(9, gray.color);
		Assert.False(gray.inputEnabled);
		Assert.Null(board.GetObjectForPosition(1, 1));
		Assert.Single(board.walls);
		Assert.Equal(2, board.blocks.Count);
		Assert.Single(board.targets);
	}

	[Fact]
	public void AnEmptyLineStillTakesARow() {
		// The trailing newline gives a second, empty line that becomes row 0 and leaves "o1" at
		// (0,1).
		Board board = new Board("o1\n");
		Assert.Equal(2, board.height);
		Assert.Null(board.GetObjectForPosition(0, 0));
		Assert.NotNull(board.GetObjectForPosition(0, 1));
	}

	[Fact]
	public void LevelsGroupByTwelve() {
		// Groups hold twelve levels each: 12 is still group 1, 13 starts group 2, and 24 and 25
		// are numbers 12 and 1 in their groups.
		Assert.Equal(1, new Level(12).GetGroup());
		Assert.Equal(2, new Level(13).GetGroup());
		Assert.Equal(0, new Level(0).GetGroup());
		Assert.Equal(12, new Level(24).GetNumberInGroup());
		Assert.Equal(1, new Level(25).GetNumberInGroup());
		// Groups 5 and 6 repeat the colours of 1 and 2.
		Assert.Equal(Colored.Color1(), new Level(49).GetColorForGroup());
		Assert.Equal(Colored.Color2(), new Level(72).GetColorForGroup());
		Assert.Equal(Color.white, new Level(73).GetColorForGroup());
	}

	[Fact]
	public void LevelFromStringTakesTheNumberOrGivesNull() {
		Assert.Equal(7, Level.LevelFromString("7").level);
		Assert.Null(Level.LevelFromString("dummy"));
	}

	[Fact]
	public void EveryShippedLevelParsesAsItsFileSaysWithABlockForEveryTargetColour() {
		BoardManager boardManager = new GameObject("Board").AddComponent<BoardManager>();
		for (int number = 0; number <= 72; number++) {
			Board board = boardManager.GetBoardForLevel(new Level(number));
			// Level 0 reads level_test.txt, and 7 reads level_0007.txt.
			string path = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Levels", number == 0 ? "level_test.txt" : "level_" + number.ToString("0000") + ".txt");
			string[] rows = File.ReadAllText(path).Split('\n');
			Assert.Equal(rows.Length, board.height);
			HashSet<int> blockColours = new HashSet<int>();
			for (int y = 0; y < rows.Length; y++) {
				// File lines are counted from the end, so y 0 is the last line.
				string[] cells = rows[rows.Length - 1 - y].Split(',');
				for (int x = 0; x < cells.Length; x++) {
					BoardObject boardObject = board.GetObjectForPosition(x, y);
					Assert.Equal(cells[x] == ".", boardObject == null);
					if (boardObject != null) {
						// The enum value indexes "wox", so Wall, Block and Target must keep that
						// order.
						Assert.Equal(cells[x][0], "wox"[(int)boardObject.type]);
						// "o9" gives '9' minus '0', which is 9.
						Assert.True(boardObject.type == BoardObject.ObjectType.Wall || cells[x][1] - '0' == boardObject.color);
						if (boardObject.type == BoardObject.ObjectType.Block) {
							blockColours.Add(boardObject.color);
						}
					}
				}
			}
			// Each target's colour must match at least one block.
			foreach (BoardObject target in board.targets) {
				Assert.Contains(target.color, blockColours);
			}
		}
	}
}
