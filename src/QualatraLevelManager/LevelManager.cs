using UnityEngine;

namespace QualatraLevelManager
{
	/// <summary>
	/// The player's progress, kept in PlayerPrefs. Groups and levels count from 1; at first group 1
	/// and its level 1 are unlocked and current. A group past the last one is coming soon.
	/// </summary>
	public static class LevelManager
	{
		// Levels in each group; GameManager counts 8 a group.
		public static int[] levelsInGroups = { 8, 8 };

		public static int GetCurrentGroup()
		{
			return PlayerPrefs.GetInt("LevelManager-CurrentGroup", 1);
		}

		public static void SetCurrentGroup(int group)
		{
			PlayerPrefs.SetInt("LevelManager-CurrentGroup", group);
		}

		public static int GetCurrentLevelInCurrentGroup()
		{
			return PlayerPrefs.GetInt("LevelManager-CurrentLevel", 1);
		}

		public static void SetCurrentLevelInCurrentGroup(int level)
		{
			PlayerPrefs.SetInt("LevelManager-CurrentLevel", level);
		}

		public static int GetLevelsCountInGroup(int group)
		{
			return group >= 1 && group <= levelsInGroups.Length ? levelsInGroups[group - 1] : 0;
		}

		public static bool IsGroupCoomingSoon(int group)
		{
			return group > levelsInGroups.Length;
		}

		public static bool IsUnlockedGroup(int group)
		{
			return PlayerPrefs.GetInt("LevelManager-UnlockedGroup-" + group, group == 1 ? 1 : 0) == 1;
		}

		public static void UnlockGroup(int group)
		{
			PlayerPrefs.SetInt("LevelManager-UnlockedGroup-" + group, 1);
		}

		public static int GetLastUnlockedLevelInGroup(int group)
		{
			return PlayerPrefs.GetInt("LevelManager-LastUnlocked-" + group, group == 1 ? 1 : 0);
		}

		// Unlocking never takes back a level that is already open.
		public static void UnlockNextLevelInGroup(int group, int level)
		{
			if (level > GetLastUnlockedLevelInGroup(group))
			{
				PlayerPrefs.SetInt("LevelManager-LastUnlocked-" + group, level);
			}
		}

		public static int GetStars(int group, int level)
		{
			return PlayerPrefs.GetInt("LevelManager-Stars-" + group + "-" + level, 0);
		}

		public static void SetStars(int group, int level, int stars)
		{
			PlayerPrefs.SetInt("LevelManager-Stars-" + group + "-" + level, stars);
		}

		public static void SetReturnedFromGame(bool returned)
		{
			PlayerPrefs.SetInt("LevelManager-ReturnedFromGame", returned ? 1 : 0);
		}
	}
}
