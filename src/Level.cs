using UnityEngine;

/// <summary>
/// Level number parsed from the Mad Level Manager arguments, with grouping by 12.
/// </summary>
public class Level {
	public int level;

	public Level(int aLevel) {
		level = aLevel;
	}

	//Return level based on level string
	public static Level LevelFromString(string levelString) {
		try {
			int level = int.Parse(levelString);
			return new Level(level);
		}catch (System.Exception ex) {
			Debug.Log(ex);
			return null;
		}
	}

	//Return group for level (1-6)
	public int GetGroup() {
		// Ceiling of level/12: level 12 gives 1, level 13 gives 2. Level 0 gives group 0.
		int group = level / 12;
		if (level % 12 != 0) {
			group ++;
		}
		return group;
	}

	//Return number in group for level (1-12)
	public int GetNumberInGroup() {
		// Level 24 gives 12, not 0; level 25 gives 1.
		int numberInGroup = level % 12;
		if (numberInGroup == 0) {
			numberInGroup = 12;
		}
		return numberInGroup;
	}

	//Color based on group
	public Color GetColorForGroup() {
		int group = GetGroup ();
		switch(group) {
		case 1: return Colored.Color1();
		case 2: return Colored.Color2();
		case 3: return Colored.Color3();
		case 4: return Colored.Color4();
		// Groups 5 and 6 repeat colors 1 and 2; icons set them apart by tinting the number.
		case 5: return Colored.Color1();
		case 6: return Colored.Color2();
		default: return Color.white;
		}
	}
}
