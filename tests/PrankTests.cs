/*
 * Clicks the Prank scene's settings at the pixel spots listed below and checks the stored choices,
 * number pickers, item pages, chosen prefabs and the prank played afterwards. Start first waits a
 * frame and splits each argument on |, so a fixed chain like ChooseScreamAndSpider counts as
 * several commands. Reloading with Host.Load instead of Play.Start keeps PlayerPrefs, which is how
 * two tests check that choices are kept.
 */
using System.Linq;
using BriveRo;
using UnityEngine;
using UnityStub;
using Xunit;

// The Prank scene: 640x960 pixels at 100 a unit. Seconds (170 830), Touches (470 830), the number
// arrows (70 710, 270 710, 370 710, 570 710), the categories Sounds (95 600), Images (245 600) and
// Animations (395 600), the page arrows (50 380, 590 380), the shown item option (320 380), Open
// (170 130), Start (470 130) and Stop (320 130).
public class PrankTests
{
	/// <summary>
	/// Picks the shown sound, switches to Animations, pages right, waits 1.5 s for the items to
	/// slide, then picks the shown one.
	/// </summary>
	const string ChooseScreamAndSpider = "click 320 380|click 395 600|click 590 380|wait 1.5|click 320 380";

	static void Start(params string[] commands) => Play.Start("Prank", new[] { "wait 0.02" }.Concat(commands.SelectMany(c => c.Split('|'))).ToArray());
	/// <summary>
	/// The vibrate line counts with the sounds because each prank start prints both.
	/// </summary>
	static string[] Sounds() => Play.Output.Where(l => l.StartsWith("[sound]") || l == "[vibrate]").ToArray();
	/// <summary>
	/// Gives the digit's material name, or hidden when its renderer is off.
	/// </summary>
	static string Digit(string name) => Play.Get<Renderer>(name).enabled ? Play.Get<Renderer>(name).sharedMaterial.name : "hidden";

	[Fact]
	public void ChoosesWhenItFires()
	{
		Start();
		Assert.Equal("Seconds", Play.Find("WhenChecker").transform.parent.name);
		Play.Do("click 470 830");
		Assert.Equal("Touches", Play.Find("WhenChecker").transform.parent.name);
		// The choice is saved, so it survives loading Prank again.
		Assert.Equal("Touches", PlayerPrefs.GetString(PrankButtonCheckboxGroup.SECONDS_OR_TOUCHES_TAG));
		Host.Load("Prank");
		Play.Do("wait 0.02");
		Assert.Equal("Touches", Play.Find("WhenChecker").transform.parent.name);
	}

	[Fact]
	public void SetsTheNumbers()
	{
		// Seconds starts at 5, so one click up gives 6, shown as 0 then 6.
		Start("click 270 710", "wait 0.02");
		Assert.Equal(6, Play.Get<PrankFontNumbers>("SecondsNumber").number);
		Assert.Equal(("digit_0", "digit_6"), (Digit("SecondsNumberDigit0"), Digit("SecondsNumberDigit1")));
		Play.Do("press 270 710", "wait 3", "release 270 710");
		// Holding the arrow repeats: 3 s held adds 12 to 18 steps.
		Assert.InRange(Play.Get<PrankFontNumbers>("SecondsNumber").number, 18, 24);
		Play.Do("press 270 710", "wait 7", "release 270 710", "wait 0.02");
		// Seven seconds held stops at 99 and hides the up arrow; six seconds down stops at 0 and
		// hides the down arrow.
		Assert.Equal(99, Play.Get<PrankFontNumbers>("SecondsNumber").number);
		Assert.False(Play.Get<Renderer>("SecondsNumberRight").enabled);
		Play.Do("press 70 710", "wait 6", "release 70 710", "wait 0.02");
		Assert.Equal(0, Play.Get<PrankFontNumbers>("SecondsNumber").number);
		Assert.False(Play.Get<Renderer>("SecondsNumberLeft").enabled);

		// Touches hides its leading zero and centres the digits it shows.
		Assert.Equal(("hidden", "digit_3"), (Digit("TouchesNumberDigit0"), Digit("TouchesNumberDigit1")));
		Assert.Equal(0f, Play.Find("TouchesNumberDigit1").transform.localPosition.x, 3);
		// Seven clicks take Touches from 3 to 10; with two digits shown the second sits at x =
		// 0.3.
		Play.Do(Enumerable.Repeat("click 570 710", 7).Append("wait 0.02").ToArray());
		Assert.Equal(("digit_1", "digit_0"), (Digit("TouchesNumberDigit0"), Digit("TouchesNumberDigit1")));
		Assert.Equal(0.3f, Play.Find("TouchesNumberDigit1").transform.localPosition.x, 3);
	}

	[Fact]
	public void BrowsesTheItemPages()
	{
		Start();
		Assert.Equal((1, 2), (PrankButtonPage.pageIndex, PrankButtonPage.pageMax));
		Assert.False(Play.Get<Renderer>("PageLeft").enabled);
		// Images has three pages, so the third click right stays on page 3; 2 s lets the slide
		// finish at x = -30.
		Play.Do("click 245 600", "click 590 380", "click 590 380", "click 590 380", "wait 2");
		Assert.Equal((3, 3), (PrankButtonPage.pageIndex, PrankButtonPage.pageMax));
		Assert.False(Play.Get<Renderer>("PageRight").enabled);
		Assert.True(Play.Get<Renderer>("PageLeft").enabled);
		Assert.Equal(-30f, Play.Find("Items").transform.localPosition.x, 0);
		var title = GUI.screen.Single(r => r.kind == "label");
		// The title label is drawn in the Prank text colour.
		Assert.Equal(("Crack", Prank.instance.textColor), (title.text, title.color));

		// The stored category keeps its pages at the next start.
		Host.Load("Prank");
		Play.Do("wait 0.02");
		// After a reload the stored Images category still has a page to the right.
		Assert.True(Play.Get<Renderer>("PageRight").enabled);
		Play.Do("click 590 380", "click 590 380", "wait 2");
		Assert.Equal(-30f, Play.Find("Items").transform.localPosition.x, 0);
	}

	[Fact]
	public void ChoosesASoundAndOneOther()
	{
		Start("click 320 380");
		// Choosing only a sound leaves the other prefab empty.
		Assert.Equal("ScreamSound", PrankController.instance.soundPrefab.name);
		Assert.Null(PrankController.instance.otherPrefab);
		Start(ChooseScreamAndSpider);
		Assert.Equal(("ScreamSound", "Spider"), (PrankController.instance.soundPrefab.name, PrankController.instance.otherPrefab.name));
	}

	[Fact]
	public void StartsThePrankAfterTheSeconds()
	{
		// A tap in Seconds mode fires nothing; the prank fires between 4.5 and 5.1 s after Start.
		Start(ChooseScreamAndSpider, "click 470 130", "tap 100 150", "wait 4.5");
		Assert.Empty(Sounds());
		Play.Do("wait 0.6");
		Assert.Equal(new[] { "[sound] scream", "[vibrate]" }, Sounds());
		var frame = GUI.screen.Single(r => r.kind == "texture");
		Assert.StartsWith("spider_walk_", frame.text);
		// The spider's first walk frame is drawn at (36, 714).
		Assert.Equal((36f, 714f), (frame.rect.x, frame.rect.y));
		Play.Do("wait 0.2");
		Assert.StartsWith("spider_bite_", GUI.screen.Single(r => r.kind == "texture").text);
		// A tap during the prank plays scream_2 or scream_3.
		Play.Do("tap 300 300");
		Assert.Matches(@"\[sound\] scream_[23]", Sounds().Last());
		// Escape removes the sound object; the spider stays and is not duplicated.
		Play.Do("key Escape");
		Assert.Null(Play.Find("ScreamSound(Clone)"));
		Play.Do("wait 6");
		Assert.Single(Play.All("Spider(Clone)"));

		// One at the scene's root, with no camera of its own, takes the main camera.
		var backdrop = new GameObject("Backdrop").AddComponent<PrankStretchToFillScreen>();
		Play.Do("wait 0.02");
		Assert.Equal(Camera.main, backdrop.cam);
	}

	[Fact]
	public void TouchesModeFiresOnTheTapsOrWhenTheSecondsRunOut()
	{
		// In Touches mode, with the default count of 3, two taps do nothing and the third fires.
		Start("click 470 830", "click 320 380", "click 470 130", "tap 10 10", "tap 10 10");
		Assert.Empty(Sounds());
		Play.Do("tap 10 10", "wait 0.02");
		Assert.Equal(new[] { "[sound] scream", "[vibrate]" }, Sounds());

		// Without taps the seconds count still fires it after about 5 s.
		Start("click 470 830", "click 320 380", "click 470 130", "wait 4.5");
		Assert.Empty(Sounds());
		Play.Do("wait 0.6");
		Assert.Equal(new[] { "[sound] scream", "[vibrate]" }, Sounds());
	}

	[Fact]
	public void OpenAndStopSwapTheScreens()
	{
		// Open shows both screens briefly: Settings is still there at 0.2 s and gone by 0.3 s.
		Start("click 170 130", "wait 0.2");
		Assert.NotNull(Play.Find("Settings"));
		Play.Do("wait 0.1");
		Assert.Null(Play.Find("Settings"));
		Assert.NotNull(Play.Find("PrankScreen"));
		// Opening the prank screen leaves wasPrankEnabled false.
		Assert.False(PrankController.instance.wasPrankEnabled);
		// Stop brings Settings back within 0.3 s.
		Play.Do("click 320 130", "wait 0.3");
		Assert.NotNull(Play.Find("Settings"));
		Assert.Null(Play.Find("PrankScreen"));
	}

	[Fact]
	public void TextToolDrawsQueuedLabelsForTheScreen()
	{
		Start();
		// Doubling the screen to 1280x1920 doubles the label layout, so the title is centred at x
		// 640.
		Screen.width = 1280;
		Screen.height = 1920;
		Play.Do("wait 0.02");
		var label = GUI.screen.Single(r => r.kind == "label");
		Assert.Equal(("Scream", 640f, 1055f, 94), (label.text, label.rect.x, label.rect.y, label.fontSize));
		// 1180 760 is the right page arrow at the doubled size, and paging shows Spider.
		Play.Do("press 1180 760", "release 1180 760", "wait 1");
		Assert.Equal("Spider", GUI.screen.Single(r => r.kind == "label").text);
	}
}
