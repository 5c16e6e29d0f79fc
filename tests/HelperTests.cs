/*
 * Checks the back-key quit menu, the resume panel, the back key in the Entry scene, the tutorial
 * hand's clicks, replay loading, snowman placement and frame-synced audio. Buttons are looked up
 * in GUI.screen, the list of what was drawn, and Click turns a button's rect into a click command.
 * Two tests switch the working directory to a temporary folder and restore it in finally, since
 * the prefs file and Resources are read relative to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

// The quit and resume overlay, the tutorial hand and the small helpers.
public class HelperTests
{
	static string Click(string text)
	{
		// GUI rects count y down from the top while the click command counts it up from the
		// bottom: a button at y 100, 50 high, on a 720-pixel screen is clicked at y 720 - 125 =
		// 595.
		var r = GUI.screen.Single(b => b.kind == "button" && b.text == text).rect;
		return $"click {r.x + r.width / 2} {Screen.height - (r.y + r.height / 2)}";
	}

	// The buttons drawn lie inside the panel drawn with them.
	static void ButtonsInside(string panel)
	{
		var p = GUI.screen.Single(r => r.kind == "texture" && r.text == panel).rect;
		var buttons = GUI.screen.Where(r => r.kind == "button").ToArray();
		Assert.NotEmpty(buttons);
		// Each edge of each button must lie on or inside the panel's rect.
		Assert.All(buttons, b => Assert.True(b.rect.x >= p.x && b.rect.y >= p.y && b.rect.x + b.rect.width <= p.x + p.width
			&& b.rect.y + b.rect.height <= p.y + p.height, b.text + " " + b.rect + " outside " + p));
	}

	[Fact]
	public void BackKeyInALevelOffersQuitMoreAndCancel()
	{
		Play.Start("GAME", "wait 3.5", "key Escape");
		// Escape freezes time and draws the quit menu over the level.
		Assert.Equal(0f, Time.timeScale);
		ButtonsInside("quit_menu");
		Assert.NotNull(Play.Find("RayBan Object (Quit Menu)"));
		// more prints a link and lets time run on.
		Play.Do(Click("more"));
		Assert.Contains("[url] market://details?id=com.example.gingerbreadrun", Play.Output);
		Assert.Equal(1f, Time.timeScale);

		Play.Do("key Escape");
		// cancel resumes, and a frame later the overlay object and every drawn texture are gone.
		Play.Do(Click("cancel"), "wait 0.02");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Play.Find("RayBan Object (Quit Menu)"));
		Assert.DoesNotContain(GUI.screen, r => r.kind == "texture");

		Play.Do("key Escape");
		Play.Do(Click("quit"));
		Assert.Equal("[scene] Entry 1280x720", Play.Output.Last());
	}

	[Fact]
	public void BackKeyInTheEntrySceneGoesOnOrQuits()
	{
		Play.Start("Menu");
		// With FromEnrty at 99, Escape in Entry goes on to GAME.
		PlayerPrefs.SetInt("FromEnrty", 99);
		Host.Load("Entry");
		Play.Do("key Escape");
		Assert.Equal("[scene] GAME 1280x720", Play.Output.Last());

		string folder = Path.Combine(Path.GetTempPath(), "entry-" + Guid.NewGuid().ToString("N")), home = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(folder);
		// Program.Main reads the prefs file from the working folder and the commands from standard
		// input, so both are set up here.
		File.WriteAllText(Path.Combine(folder, Program.PrefsFile), "FromEnrty\tint\t2\n");
		Directory.SetCurrentDirectory(folder);
		try
		{
			Play.Start("Menu");
			Console.SetIn(new StringReader("key Escape\nwait 1\n"));
			// With FromEnrty at 2, Escape quits and Main returns 0; the saved file then holds 99
			// for the key.
			Assert.Equal(0, Program.Main(new[] { "Entry" }));
			Assert.Equal(new[] { "[scene] Entry 1280x720", "[quit]" }, Play.Output.Skip(1));
			Assert.Equal("FromEnrty\tint\t99", File.ReadAllText(Program.PrefsFile).Trim());
		}
		finally { Directory.SetCurrentDirectory(home); }

		Play.Start("Menu");
		PlayerPrefs.SetInt("FromEnrty", 2);
		Host.Load("Entry");
		// Here the quit comes one frame after the key, not at once.
		Play.Do("key Escape");
		Assert.DoesNotContain("[quit]", Play.Output);
		Play.Do("wait 0.02");
		Assert.Equal("[quit]", Play.Output.Last());
	}

	[Fact]
	public void ResumePanelWaitsForTimeToFreeze()
	{
		// The first frame after pausing draws the panel but no buttons; the buttons appear a frame
		// later.
		Play.Start("GAME", "wait 3.5", "pause", "wait 0.02");
		Assert.Contains(GUI.screen, r => r.kind == "texture" && r.text == "resume_menu");
		Assert.DoesNotContain(GUI.screen, r => r.kind == "button");
		Play.Do("wait 0.02");
		ButtonsInside("resume_menu");
		// The resume button's text is a single space.
		Play.Do(Click(" "));
		Assert.Equal(1f, Time.timeScale);
		Play.Do("wait 1");
		Assert.Empty(GUI.screen);
		Assert.Contains("\"Time: 58\"", Play.Screen());

		// Where time does not freeze, the resume button shows at once.
		Play.Start("GAME", "wait 3.5");
		// With timeFreeze off, clicking resume right after pausing clears the screen within a
		// frame.
		Play.Get<quitMenuTest>("QuitMenu").timeFreeze = false;
		Play.Do("pause", "wait 0.02");
		Play.Do(Click(" "), "wait 0.02");
		Assert.Empty(GUI.screen);
	}

	class Probe : MonoBehaviour
	{
		public static List<string> got = new List<string>();
		/// <summary>
		/// These private methods are reached only by name as messages; each records the receiver's
		/// name.
		/// </summary>
		void handClick(int count) => got.Add(name + " " + count);
		void clickedByHandRecorder() => got.Add(name + " clicked");
	}

	[Fact]
	public void TutorialHandClicksOncePerMove()
	{
		Play.Start("Tutorial", "wait 0.02");
		Probe.got.Clear();
		Play.Find("Target").AddComponent<Probe>();
		Play.Find("Main Camera").AddComponent<Probe>();
		// Moving the hand onto the target sends handClick with count 1 to both the target and the
		// camera and one click to the target, and prints KLICK once.
		Play.Do("move Hand 0 0 5", "wait 0.1");
		Assert.Equal(new[] { "Main Camera 1", "Target 1", "Target clicked" }, Probe.got.OrderBy(s => s));
		Assert.Single(Play.Output, "KLICK");
		Assert.Contains("raycatch Target", Play.Output);
		// Moving away and back counts a second move, 2, but the target is not clicked again.
		Play.Do("move Hand 99999 0 0", "wait 0.02", "move Hand 3 3 5", "wait 0.02");
		Assert.Contains("Target 2", Probe.got);
		Assert.DoesNotContain("Target clicked", Probe.got.Skip(3));
	}

	[Fact]
	public void ReplayLoadsTheRecordingWhereItExists()
	{
		string folder = Path.Combine(Path.GetTempPath(), "replay-" + Guid.NewGuid().ToString("N")), home = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(Path.Combine(folder, "Resources"));
		Directory.SetCurrentDirectory(folder);
		try
		{
			// The static recording is cleared first so a value from an earlier test cannot pass
			// the null check.
			ReplayManager.recording = null;
			Play.Start("Tutorial", "wait 0.02");
			Assert.Null(ReplayManager.recording);
			// Resources is read from the working folder, so the file written here is what the next
			// start loads.
			File.WriteAllText(Path.Combine("Resources", "recordedMovements.bytes"), "moves");
			Play.Start("Tutorial", "wait 0.02");
			Assert.Equal("moves", ReplayManager.recording.text);
		}
		finally { Directory.SetCurrentDirectory(home); }
	}

	[Fact]
	public void InstantiateObjectsPlacesTwoCopies()
	{
		Play.Start("GAME", "wait 0.02");
		// Two snowmen, 5 units apart in x.
		Assert.Equal(new[] { new Vector3(0, 10, 57), new Vector3(5, 10, 57) }, Play.All("Snowman(Clone)").Select(g => g.transform.position));
	}

	[Fact]
	public void AttachedAudioFollowsTheFrames()
	{
		Play.Start("Menu");
		var source = new GameObject("Music").AddComponent<AudioSource>();
		source.clip = new AudioClip("music");
		var audio = new AttachedAudio { attachedAudioSource = source, fps = 30, frameIndex = 45 };
		// A second Play while playing does not start the clip again.
		audio.Play();
		audio.Play();
		Assert.Single(Play.Output, "[sound] music");
		audio.Toggle();
		Assert.False(source.isPlaying);
		// Resuming at frame 60 at 30 fps sets the clip time to 2 s; Sync at frame 90 sets it to 3
		// s.
		audio.frameIndex = 60;
		audio.Toggle();
		Assert.True(source.isPlaying);
		Assert.Equal(2f, source.time);
		audio.frameIndex = 90;
		audio.Sync();
		Assert.Equal(3f, source.time);
		audio.Stop();
		Assert.False(source.isPlaying);
	}
}
