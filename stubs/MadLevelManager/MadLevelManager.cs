// Stand-in for the Mad Level Manager package: the level configuration, level loading, the player's
// level profile (kept in PlayerPrefs), the level-select grid of pages and its icon sprites. Nothing
// is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager {
	public class MadLevelConfiguration {
		public class Level {
			public string name;
			public MadLevel.Type type;
			public string sceneName;
			public string arguments;
		}

		private static MadLevelConfiguration active;
		public readonly List<Level> levels = new List<Level>();

		public static MadLevelConfiguration GetActive() {
			return active;
		}

		// The stand-in's own: the host makes this the configuration in use.
		public void SetActive() {
			active = this;
		}

		public Level FindLevelByName(string levelName) {
			return levels.Find(level => level.name == levelName);
		}

		internal List<Level> LevelsOfType(MadLevel.Type type) {
			return levels.FindAll(level => level.type == type);
		}
	}

	public static class MadLevel {
		public enum Type {
			Level,
			Other,
			Extra
		}

		public static string currentLevelName;
		public static string arguments;
		// The Level-type level loaded before the current one in this run.
		public static string lastPlayedLevelName;

		public static void LoadLevelByName(string levelName) {
			MadLevelConfiguration.Level current = MadLevelConfiguration.GetActive().FindLevelByName(currentLevelName);
			if (current != null && current.type == Type.Level) {
				lastPlayedLevelName = current.name;
			}
			MadLevelConfiguration.Level level = MadLevelConfiguration.GetActive().FindLevelByName(levelName);
			currentLevelName = level.name;
			arguments = level.arguments;
			Application.LoadLevel(level.sceneName);
		}

		public static void ReloadCurrent() {
			LoadLevelByName(currentLevelName);
		}

		// The next level of that type after the current one, in the configuration's order.
		public static void LoadNext(Type type) {
			List<MadLevelConfiguration.Level> levels = MadLevelConfiguration.GetActive().levels;
			int current = levels.FindIndex(level => level.name == currentLevelName);
			MadLevelConfiguration.Level next = levels.Find(level => level.type == type && levels.IndexOf(level) > current);
			LoadLevelByName(next.name);
		}

		public static string FindLastCompletedLevelName() {
			MadLevelConfiguration.Level last = MadLevelConfiguration.GetActive().LevelsOfType(Type.Level).FindLast(level => MadLevelProfile.IsCompleted(level.name));
			return last == null ? null : last.name;
		}
	}

	public static class MadLevelProfile {
		public static void SetCompleted(string levelName, bool completed) {
			PlayerPrefs.SetInt("level_" + levelName + "_completed", completed ? 1 : 0);
			PlayerPrefs.Save();
		}

		public static bool IsCompleted(string levelName) {
			return PlayerPrefs.GetInt("level_" + levelName + "_completed", 0) == 1;
		}

		public static void SetLocked(string levelName, bool locked) {
			PlayerPrefs.SetInt("level_" + levelName + "_locked", locked ? 1 : 0);
			PlayerPrefs.Save();
		}

		// A level never set locked or unlocked is unlocked when it is the first level or the one before
		// it is completed.
		public static bool IsLocked(string levelName) {
			string key = "level_" + levelName + "_locked";
			if (PlayerPrefs.HasKey(key)) {
				return PlayerPrefs.GetInt(key, 0) == 1;
			}
			List<MadLevelConfiguration.Level> levels = MadLevelConfiguration.GetActive().LevelsOfType(MadLevel.Type.Level);
			int index = levels.FindIndex(level => level.name == levelName);
			return index > 0 && !IsCompleted(levels[index - 1].name);
		}
	}

	public class MadiTween {
		public enum EaseType {
			easeOutElastic
		}
	}

	public class MadSprite : MonoBehaviour {
		public delegate void Action(MadSprite sprite);

		public Texture2D texture;
		public Color tint = Color.white;
		public int guiDepth;
		// Input handlers; the host calls them as the pointer enters, leaves, presses or taps.
		public Action onMouseEnter;
		public Action onMouseExit;
		public Action onMouseDown;
		public Action onTap;

		// Nothing animates here: the scale is set at once.
		public void AnimScaleTo(Vector3 scale, float time, MadiTween.EaseType easing) {
			transform.localScale = scale;
		}
	}

	public class MadText : MadSprite {
	}

	public class MadAnimColor : MonoBehaviour {
		public Color colorToValue;
	}

	public class MadLevelIcon : MadSprite {
		public MadLevelConfiguration.Level level;

		public bool locked {
			get { return MadLevelProfile.IsLocked(level.name); }
		}

		public bool completed {
			get { return MadLevelProfile.IsCompleted(level.name); }
		}

		public void LoadLevel() {
			MadLevel.LoadLevelByName(level.name);
		}
	}

	// One icon per Level-type level, copied from the icon template, twelve to a page.
	public class MadLevelGridLayout : MonoBehaviour {
		private const int iconsPerPage = 12;
		public MadLevelIcon iconTemplate;
		private readonly List<MadLevelIcon> icons = new List<MadLevelIcon>();
		private int page = 1;

		void Awake() {
			foreach (MadLevelConfiguration.Level level in MadLevelConfiguration.GetActive().LevelsOfType(MadLevel.Type.Level)) {
				MadLevelIcon icon = (MadLevelIcon)Instantiate(iconTemplate);
				icon.level = level;
				icon.name = level.name;
				icon.transform.SetParent(transform);
				icons.Add(icon);
			}
			// Back from a level, the grid shows that level's page.
			MadLevelIcon lastPlayed = icons.Find(icon => icon.level.name == MadLevel.lastPlayedLevelName);
			if (lastPlayed != null) {
				LookAtIcon(lastPlayed, false);
			}
		}

		// Counts from 1.
		public int GetCurrentPageNumber() {
			return page;
		}

		public void LookAtIcon(MadLevelIcon icon, bool animate) {
			page = icons.IndexOf(icon) / iconsPerPage + 1;
		}

		public void LookAtIconAnimate(MadLevelIcon icon) {
			LookAtIcon(icon, true);
		}

		public MadLevelIcon GetLastUnlockedIcon() {
			return icons.FindLast(icon => !icon.locked);
		}
	}
}
