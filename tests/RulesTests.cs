using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests {
	[Fact]
	public void BoardPutsTheLastLineAtTheBottomAndReadsEachCell() {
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
		Board board = new Board("o1\n");
		Assert.Equal(2, board.height);
		Assert.Null(board.GetObjectForPosition(0, 0));
		Assert.NotNull(board.GetObjectForPosition(0, 1));
	}

	[Fact]
	public void LevelsGroupByTwelve() {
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
}
