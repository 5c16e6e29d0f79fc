/*
 * Play starts a scene and runs commands such as clicks and waits, and these tests drive the
 * level-completed screen that way. They then check the labels and objects it shows, the sounds it
 * prints, and the progress LevelManager and the player prefs keep. Tests that play a second round
 * set up progress through LevelManager between rounds, and they note Play.Output's length first so
 * that later checks see only new lines. The last test runs the same screen in the level editor,
 * where Retry and Next rebuild the level without printing a scene load.
 */
using System.Linq;
using DraraDor;
using QualatraLevelManager;
using UnityEngine;
using Xunit;

// The end-of-level screen from its test window (stars 2, score 387), level progress and the loader.
public class EndScreenTests
{
	/// <summary>
	/// Play commands: each clicks one point of the 1280 by 720 screen and is named for the button
	/// the test expects there.
	/// </summary>
	const string Success = "click 85 673", Fail = "click 244 673", Next = "click 928 144", Retry = "click 640 144", Menu = "click 352 144";

	/// <summary>
	/// Keeps the lines starting with [sound] that come after the first mark lines of output, so a
	/// test can look at the sounds of a later round only.
	/// </summary>
	static string[] Sounds(int mark = 0) => Play.Output.Skip(mark).Where(l => l.StartsWith("[sound]")).ToArray();
	/// <summary>
	/// Read through QualatraTools.PlayerPrefs, a different class from the UnityEngine PlayerPrefs
	/// that the menu test reads.
	/// </summary>
	static int LastLevelPlayed => QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed");

	[Fact]
	public void ShowsTheSuccessScreen()
	{
		Play.Start("LevelCompletedTest", Success, "wait 1.5");
		var labels = GUI.screen.Where(r => r.kind == "label").ToArray();
		Assert.Equal(new[] { "Score:", "Score:" }, labels.Take(2).Select(l => l.text));
		Assert.Equal(new[] { Color.black, Color.white, Color.black, Color.white }, labels.Select(l => l.color));
		// The score counts up: 1.5 seconds in, the fourth label shows a value from 150 to 240, and
		// two seconds later the last label reads the full 387.
		Assert.InRange(int.Parse(labels[3].text), 150, 240);
		Play.Do("wait 2");
		Assert.Equal("387", GUI.screen.Where(r => r.kind == "label").Last().text);
		Assert.Equal(new[] { "[sound] level_end", "[sound] new_record", "[sound] star_1", "[sound] star_2", "[sound] applause" }, Sounds());
		Assert.NotNull(Play.Find("Star2"));
		Assert.Null(Play.Find("Star3"));
		Assert.NotNull(Play.Find("NewRecord"));
		Assert.Contains("Level completed: group 1, level 1", Play.Output);

		// A second round on level 1 with a score of 100, below the 387 just scored, so no new
		// record is shown or sounded.
		LevelManager.SetCurrentLevelInCurrentGroup(1);
		Object.FindObjectOfType<TestValues>().score = 100;
		int mark = Play.Output.Count;
		Play.Do(Success, "wait 3");
		Assert.Null(Play.Find("NewRecord"));
		Assert.DoesNotContain("[sound] new_record", Sounds(mark));
	}

	[Fact]
	public void ShowsTheFailScreen()
	{
		Play.Start("LevelCompletedTest", Fail, "wait 3.5");
		Assert.Equal(new[] { "[sound] game_over" }, Sounds());
		Assert.Null(Play.Find("Star1"));
		Assert.Null(Play.Find("ScoreValue"));
		Assert.DoesNotContain(GUI.screen, r => r.kind == "label");
		Assert.Equal("failed_character", Play.Get<Renderer>("TopCharacter").material.GetTexture("_MainTex").name);
		Assert.Equal("failed_background", Play.Get<Renderer>("Background").material.GetTexture("_MainTex").name);
		Assert.Equal(5, LastLevelPlayed);
		Assert.Equal(1, LevelManager.GetCurrentLevelInCurrentGroup());
	}

	[Fact]
	public void SuccessMovesProgressOn()
	{
		Play.Start("LevelCompletedTest", Success, "wait 0.02");
		// After the window's 2-star success on level 1 of group 1, level 2 is unlocked and
		// current, LastLevelPlayed is 0, and level 1 has 2 stars stored.
		Assert.Equal((2, 2, 0, 2), (LevelManager.GetLastUnlockedLevelInGroup(1), LevelManager.GetCurrentLevelInCurrentGroup(), LastLevelPlayed, LevelManager.GetStars(1, 1)));

		// An older level moves on without unlocking, and its stored stars only rise.
		LevelManager.SetCurrentLevelInCurrentGroup(1);
		LevelManager.SetStars(1, 1, 3);
		Play.Do(Success, "wait 0.02");
		Assert.Equal((2, 2, 3), (LevelManager.GetLastUnlockedLevelInGroup(1), LevelManager.GetCurrentLevelInCurrentGroup(), LevelManager.GetStars(1, 1)));

		// A group's last level opens the next group at its level 1.
		LevelManager.SetCurrentLevelInCurrentGroup(8);
		LevelManager.UnlockNextLevelInGroup(1, 8);
		Play.Do(Success, "wait 0.02");
		Assert.True(LevelManager.IsUnlockedGroup(2));
		Assert.Equal((2, 1, 1, 1), (LevelManager.GetCurrentGroup(), LevelManager.GetCurrentLevelInCurrentGroup(), LevelManager.GetLastUnlockedLevelInGroup(2), LastLevelPlayed));

		// The next group is coming soon after the last one: the game is finished.
		LevelManager.SetCurrentLevelInCurrentGroup(8);
		LevelManager.UnlockNextLevelInGroup(2, 8);
		Play.Do(Success, "wait 0.02");
		Assert.Equal((2, 8, 99), (LevelManager.GetCurrentGroup(), LevelManager.GetCurrentLevelInCurrentGroup(), LastLevelPlayed));
		Assert.True(LevelCompleted.lastLevelReached);
	}

	[Fact]
	public void NextLoadsTheNewLevelOnceTheFadePasses()
	{
		// Next is clicked 2 seconds in and another point at 3 seconds, and neither loads anything;
		// only the later Next loads GAME.
		Play.Start("LevelCompletedTest", Success, "wait 2", Next, "wait 1", "click 640 300", "wait 0.1");
		Assert.DoesNotContain(Play.Output, l => l.StartsWith("[scene] GAME"));
		Play.Do(Next, "wait 0.02");
		Assert.Equal(new[] { "[scene] GAME 1280x720", "1" }, Play.Output.Skip(Play.Output.Count - 2));
		Assert.Equal(3, Play.All("Present(Clone)").Length);
		Assert.NotNull(Play.Find("Alien2(Clone)"));

		Play.Start("LevelCompletedTest");
		LevelManager.SetCurrentGroup(2);
		LevelManager.SetCurrentLevelInCurrentGroup(8);
		LevelManager.UnlockNextLevelInGroup(2, 8);
		Play.Do(Success, "wait 3.5", Next);
		Assert.Equal("[scene] gameFinishScene 1280x720", Play.Output.Last());
	}

	[Theory]
	[InlineData(1, "0")]
	[InlineData(8, "7")]
	public void RetryReplaysTheLevelJustPlayed(int level, string index)
	{
		Play.Start("LevelCompletedTest");
		LevelManager.SetCurrentLevelInCurrentGroup(level);
		LevelManager.UnlockNextLevelInGroup(1, level);
		Play.Do(Success, "wait 3.5", Retry, "wait 0.02");
		// The printed index is one less than the level retried, so level 1 gives 0 and level 8
		// gives 7, and a failed level 1 also gives 0.
		Assert.Equal(index, Play.Output.Last());
		Assert.Equal(1, LevelManager.GetCurrentGroup());

		Play.Start("LevelCompletedTest", Fail, "wait 3.5", Retry, "wait 0.02");
		Assert.Equal("0", Play.Output.Last());
	}

	[Fact]
	public void MenuGoesBackToTheMenu()
	{
		Play.Start("LevelCompletedTest", Success, "wait 3.5", Menu);
		Assert.Equal("[scene] Menu 1280x720", Play.Output.Last());
		Assert.Equal(1, PlayerPrefs.GetInt("HomeButtonPressedInGame"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelManager-ReturnedFromGame"));
	}

	[Fact]
	public void LevelEditorChangesTheLevelInPlace()
	{
		Play.Start("LevelEditor", "wait 0.02");
		var level = Play.Find("Level :1-1");
		Assert.Equal(new[] { "Block(Clone)", "Ramp(Clone)" }, level.transform.Cast<Transform>().Select(t => t.name));
		int mark = Play.Output.Count;
		Play.Do(Success, "wait 3.5", Retry, "wait 0.1");
		// The old level object now tests false through Unity's null, because Retry destroyed it
		// and built a single fresh Level :1-1 in its place.
		Assert.False(level);
		Assert.Single(Play.All("Level :1-1"));
		Assert.Equal(2, Play.All("Level :1-1")[0].transform.childCount);
		Assert.Single(Play.All("Block(Clone)"));
		Assert.Null(Play.Find("LevelCompleted(Clone)"));

		// Next places the next level the same way.
		Play.Do(Success, "wait 3.5", Next, "wait 0.1");
		Assert.Null(Play.Find("Level :1-1"));
		Assert.Equal(3, Play.Find("Level :1-2").transform.childCount);
		Assert.DoesNotContain(Play.Output.Skip(mark), l => l.StartsWith("[scene]"));
	}
}
