/*
 * Drives the GAME scene with Play's text commands (waits, axes, keys, touches and moves) and
 * checks positions, animator states, printed lines and the drawn screen. Each test begins with
 * Play.Start, which reloads the scene and reseeds Random, so spawns and alien moves repeat from
 * run to run. The level counts down for about three seconds before input works and the 60-second
 * timer starts, which is why most tests wait 3.1 s first. Throw sets up the attack tests, and
 * Level picks a level before GAME loads.
 */
using System.Linq;
using DraraDor;
using QualatraLevelManager;
using UnityEngine;
using Xunit;

// The level's jobs in the GAME scene. Level 1 places presents at spawn points 0 and 1 and aliens of
// types 0 and 1 at spawn points 4 and 5, so it needs 3 presents.
public class GameTests
{
	// Where the on-screen controls sit, in screen pixels; Pause and Reload show with the mouse on too.
	const string Knob = " 280 360", AimKnob = " 1000 360", Item0 = " 496 504", Item4 = " 784 504", Attack = " 856 216", Jump = " 928 216",
		Pause = " 496 648", Reload = " 784 648";

	/// <summary>
	/// Starts from Menu so the level can be set before GAME loads; GAME then builds the chosen
	/// level.
	/// </summary>
	static void Level(int level)
	{
		Play.Start("Menu");
		LevelManager.SetCurrentLevelInCurrentGroup(level);
		UnityStub.Host.Load("GAME");
	}

	/// <summary>
	/// Passes when the distance between the two points is under tolerance, so (0, 0, 3) against (0,
	/// 0, 3.04) passes with the default 0.05.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f) =>
		Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");

	[Fact]
	public void StartsALevel()
	{
		Play.Start("GAME", "wait 0.02");
		Assert.Equal("0", Play.Output[1]);
		Assert.Equal(new[] { Scenes.SpawnPoints[0], Scenes.SpawnPoints[1] }, Play.All("Present(Clone)").Select(g => g.transform.position));
		Near(Scenes.SpawnPoints[4], Play.At("Alien0(Clone)"));
		Near(Scenes.SpawnPoints[5], Play.At("Alien1(Clone)"));
		Play.Do("wait 0.98");
		string screen = Play.Screen();
		Assert.Contains("text TimeUpText \"Ready?\"", screen);
		Assert.Contains("text TimeText \"Time: 60\"", screen);
		Assert.Contains("text GiftsText \"0/3\"", screen);
		// At 1 s the countdown text shows and the timer still reads 60; at 7 s it reads 56, four
		// seconds after it began at about 3 s.
		Play.Do("wait 6");
		screen = Play.Screen();
		Assert.DoesNotContain("TimeUpText", screen);
		Assert.Contains("text TimeText \"Time: 56\"", screen);
		// With the mouse on, the desktop camera is used and no stick is made; "mouse off" swaps in
		// the mobile camera and the on-screen knob.
		Assert.Equal("DesktopCamera", Camera.main.name);
		Assert.Null(Play.Find("Knob"));

		Play.Start("GAME", "mouse off", "wait 0.1");
		Assert.Equal("MobileCamera", Camera.main.name);
		Assert.NotNull(Play.Find("Knob"));
		Assert.Null(Play.Find("DesktopCamera"));
	}

	[Fact]
	public void WalksAndJumpsOnlyAfterGo()
	{
		// The forward axis is held from the start, but at 2.9 s the girl is still at the origin
		// because movement waits for the countdown.
		Play.Start("GAME", "axis Vertical 1", "wait 2.9");
		Near(Vector3.zero, Play.At("Girl"));
		Play.Do("wait 1.1", "axis Vertical 0", "wait 0.1");
		// About 1 s of walking after the countdown brings her near z = 3, so she walks at about 3
		// units a second.
		Assert.InRange(Play.At("Girl").z, 2.5f, 3.5f);
		Play.Do("axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "wait 0.1");
		Assert.True(Play.At("Girl").x > 1f);
		// Walking along +x also turns her to face +x.
		Near(Vector3.right, Play.Find("Girl").transform.forward);
		Play.Do("key Jump", "wait 0.1");
		Assert.True(Play.At("Girl").y > 0.5f);
		// 1.5 s is enough for the jump to land back on the ground at y = 0.
		Play.Do("wait 1.5");
		Assert.Equal(0f, Play.At("Girl").y, 3);
	}

	[Fact]
	public void WalksByTheStickWithoutAMouse()
	{
		// The knob is pressed after the countdown so the drag moves her at once.
		Play.Start("GAME", "mouse off", "wait 3.1", "press" + Knob);
		var knob = Play.At("Knob");
		// Dragging 72 pixels up from the knob's centre walks forward, like holding the vertical
		// axis.
		Play.Do("drag 280 432", "wait 1");
		Assert.InRange(Play.At("Girl").z, 2.5f, 3.5f);
		Play.Do("release 280 432", "wait 0.5");
		// On release the knob returns to where it rested, and she stays where she stopped.
		Near(knob, Play.At("Knob"));
		Assert.InRange(Play.At("Girl").z, 2.5f, 3.5f);

		// A tap beside each control does nothing.
		int mark = Play.Output.Count;
		// Each tap is 40 pixels off one control's position, for the eight controls in the order
		// they are declared.
		Play.Do("tap 240 360", "tap 1040 360", "tap 496 544", "tap 784 544", "tap 856 256", "tap 928 256", "tap 496 688", "tap 784 688", "wait 0.5");
		// No new printed line, the idle animation, an unchanged time scale and an unmoved knob and
		// girl show that none of the taps hit.
		Assert.Equal(mark, Play.Output.Count);
		Assert.Equal("IdleMoves_NA", Play.Get<Animator>("Girl").state);
		Assert.Equal(1f, Time.timeScale);
		Near(knob, Play.At("Knob"));
		Assert.InRange(Play.At("Girl").z, 2.5f, 3.5f);

		Play.Do("tap" + Jump, "wait 0.1");
		Assert.True(Play.At("Girl").y > 0.5f);
	}

	[Fact]
	public void CollectsAPresent()
	{
		// Two seconds of walking forward after the countdown reaches the present at spawn point 0;
		// each present is worth 1000 points.
		Play.Start("GAME", "wait 3.1", "axis Vertical 1", "wait 2", "axis Vertical 0");
		Assert.Contains("[sound] pickup", Play.Output);
		string screen = Play.Screen();
		Assert.Contains("\"Score: 1000\"", screen);
		Assert.Contains("\"1/3\"", screen);
		Assert.DoesNotContain(Play.All("Present(Clone)"), g => g.transform.position == Scenes.SpawnPoints[0]);
	}

	// Takes item KEY out, throws, and puts an alien at (0.3, 0, 3) in the throw's way.
	static Rigidbody Throw(string key, string attack, string item, string alien = "Alien0(Clone)")
	{
		// Alpha1 to Alpha4 take out items, paired in these tests with Item0, Item1, Item2 and
		// Item4; after 0.3 s the item must sit in the hand.
		Play.Start("GAME", "wait 3.1", "key " + key, "wait 0.3");
		var body = Play.Get<Rigidbody>(item);
		Assert.Equal(Play.Find("Hand").transform, body.transform.parent);
		// The texture shown must be one of the item's own textures.
		Assert.Contains(body.GetComponent<ItemCtrl>().mat.material.mainTexture, body.GetComponent<ItemCtrl>().tex);
		Play.Do(attack, "wait 0.3");
		// The alien is moved into the flight path only after the attack; a null alien leaves every
		// alien in place.
		if (alien != null) Play.Do($"move {alien} 0.3 0 3");
		return body;
	}

	[Fact]
	public void ThrowsAnItemByAttack()
	{
		var body = Throw("Alpha1", "key Fire1", "Item0(Clone)", null);
		// A thrown item leaves the hand; Fire1 gives a speed near 10.
		Assert.Null(body.transform.parent);
		Assert.InRange(body.velocity.magnitude, 9.5f, 10.5f);

		// An attack with nothing in hand throws nothing and goes back to idle; the next pick throws.
		Play.Do("key Fire1", "wait 1.2");
		Assert.Equal("IdleMoves_NA", Play.Get<Animator>("Girl").state);
		Play.Do("key Alpha2", "wait 0.3", "key Fire2", "wait 0.3");
		// Fire2 throws at near 16, faster than Fire1.
		Assert.InRange(Play.All("Item1(Clone)").Single().GetComponent<Rigidbody>().velocity.magnitude, 15.5f, 16.5f);
		Play.Do("wait 10.1");
		// Ten seconds after the throw the unused item is destroyed, which Unity's object bool test
		// reports as false, and a Poof effect is left.
		Assert.False(body);
		Assert.NotNull(Play.Find("Poof(Clone)"));
	}

	[Fact]
	public void AttackButtonGivesAttackByPressLength()
	{
		// Holding the attack button for 1.2 s gives the Fire2 throw near 16; a short click below
		// gives the Fire1 throw near 10.
		Play.Start("GAME", "mouse off", "wait 3.1", "tap" + Item4, "wait 0.3", "press" + Attack, "wait 1.2", "release" + Attack, "wait 0.3");
		Assert.InRange(Play.All("Item4(Clone)").Single().GetComponent<Rigidbody>().velocity.magnitude, 15.5f, 16.5f);
		Play.Do("tap" + Item0, "wait 0.3", "click" + Attack, "wait 0.3");
		Assert.InRange(Play.All("Item0(Clone)").Single().GetComponent<Rigidbody>().velocity.magnitude, 9.5f, 10.5f);
	}

	[Fact]
	public void KnocksOutAnAlienItHitsAndScores()
	{
		Throw("Alpha1", "key Fire1", "Item0(Clone)");
		Play.Do("wait 0.5");
		var alien = Play.Get<AIController>("Alien0(Clone)");
		// One hit is enough: the alien is dead, its collider is off so it blocks nothing, and 500
		// points are added.
		Assert.Equal(EnemyState.dead, alien.state);
		Assert.Contains("[sound] alien_hit", Play.Output);
		Assert.False(alien.GetComponent<Collider>().enabled);
		Assert.Contains("text ScoreText \"Score: 500\"", Play.Screen());
		Assert.True(Play.Find("Hit(Clone)").GetComponent<ParticleSystem>().isPlaying);
		Play.Do("wait 1");
		// The hit particles finish within a second.
		Assert.False(Play.Find("Hit(Clone)").GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void ItemTypesLureBlastAndTie()
	{
		// Lure: every alien within the blast radius walks to where the item landed.
		Throw("Alpha2", "key Fire1", "Item1(Clone)", null);
		// Alien0 is moved within range of the landing point and Alien1 left out of it, so only
		// Alien0 is lured.
		Play.Do("move Alien0(Clone) 3 0 6", "wait 1");
		Near(new Vector3(0.3f, 0, 8.2f), Play.Get<UnityEngine.AI.NavMeshAgent>("Alien0(Clone)").destination, 0.6f);
		Assert.NotEqual(EnemyState.dead, Play.Get<AIController>("Alien1(Clone)").state);

		// Blast: every alien within its radius is knocked out, and the item is gone.
		var blast = Throw("Alpha3", "key Fire1", "Item2(Clone)");
		Play.Do("wait 0.5");
		Assert.Equal(EnemyState.dead, Play.Get<AIController>("Alien0(Clone)").state);
		Assert.False(blast);

		// Tie: the alien hit shows the wrench and stands still for tiedTime, then walks on; the item
		// is gone.
		var tie = Throw("Alpha4", "key Fire1", "Item4(Clone)");
		Play.Do("wait 0.5");
		var tied = Play.Get<AIController>("Alien0(Clone)");
		Assert.True(tied.wrench.enabled);
		Assert.False(tie);
		var standing = tied.transform.position;
		// At 3 s the alien has not moved; by 6 s the tie has worn off and it has walked more than
		// a unit.
		Play.Do("wait 3");
		Near(standing, tied.transform.position);
		Play.Do("wait 3");
		Assert.False(tied.wrench.enabled);
		Assert.True((tied.transform.position - standing).magnitude > 1f);

		// A tying item that meets only the ground is gone.
		var missed = Throw("Alpha4", "key Fire1", "Item4(Clone)", null);
		Play.Do("wait 1.5");
		Assert.False(missed);
	}

	[Fact]
	public void AliensRoamStealAndDropPresents()
	{
		// Level 2 has Alien2, which takes presents, and Alien1, which roams between spawn points.
		Level(2);
		Play.Do("wait 0.1");
		var thief = Play.Get<AIController>("Alien2(Clone)");
		var roamer = Play.Get<AIController>("Alien1(Clone)");
		Assert.Equal(EnemyState.idle, thief.state);
		Play.Do("wait 3.5");
		// After 3.6 s the roamer is heading for one of the spawn points.
		Assert.Contains(Scenes.SpawnPoints, p => p == roamer.GetComponent<UnityEngine.AI.NavMeshAgent>().destination);
		Play.Do("wait 10");
		// By 13.6 s the thief has taken at least one present, shows it, and fewer than three lie
		// on the ground.
		Assert.True(thief.giftsPicked > 0);
		Assert.True(thief.gift.enabled);
		Assert.True(Play.All("Present(Clone)").Length < 3);

		int presents = Play.All("Present(Clone)").Length, carried = thief.giftsPicked;
		// The Alpha1 item is thrown and the thief moved into its path, as Throw does for Alien0.
		Play.Do("key Alpha1", "wait 0.3", "key Fire1", "wait 0.3", "move Alien2(Clone) 0.3 0 3", "wait 0.5");
		Assert.Equal(EnemyState.dead, thief.state);
		Assert.False(thief.gift.enabled);
		// Knocking it out drops every present it carried onto the ground at y = 0.
		Assert.Equal(presents + carried, Play.All("Present(Clone)").Length);
		Assert.All(Play.All("Present(Clone)"), g => Assert.Equal(0f, g.transform.position.y, 3));
	}

	[Fact]
	public void TakesPresentsBackFromAnAlien()
	{
		// Level 1 places only two presents, so the third is carried by Alien1; touching it with
		// the girl at the origin takes it back, with the same sound and count as a present on the
		// ground.
		Play.Start("GAME", "wait 3.1", "move Alien1(Clone) 0 0 0.5", "wait 0.1");
		Assert.Contains("[sound] pickup", Play.Output);
		Assert.Contains("\"1/3\"", Play.Screen());
		var alien = Play.Get<AIController>("Alien1(Clone)");
		Assert.Equal(0, alien.giftsPicked);
		Assert.False(alien.gift.enabled);
	}

	[Fact]
	public void WinsOnceEveryPresentIsCollected()
	{
		// The two moves pass over both presents on the ground, leaving only the one Alien1
		// carries.
		Play.Start("GAME", "wait 3.1", "move Girl 0 0 6", "wait 0.1", "move Girl -6 0 6", "wait 0.1");
		// The last present is taken back in mid-jump, and the girl still lands.
		Play.Do("key Jump", "wait 0.1");
		var alien = Play.At("Alien1(Clone)");
		// She is moved onto the alien at her current height, so the pickup happens while she is
		// still in the air.
		Play.Do($"move Girl {alien.x} {Play.At("Girl").y} {alien.z}", "wait 0.1");
		Assert.Contains("\"3/3\"", Play.Screen());
		Assert.True(Play.At("Girl").y > 0.5f);
		// The win text waits for her to land; 5 s later the level-completed screen appears.
		Play.Do("wait 2.1");
		Assert.Contains("text TimeUpText \"Congratulations!\"", Play.Screen());
		Assert.Contains("[sound] success", Play.Output);
		Assert.Equal(0f, Play.At("Girl").y, 3);
		Play.Do("wait 5");
		Assert.NotNull(Play.Find("LevelCompleted(Clone)"));
		Assert.True(LevelCompleted.success);
		Assert.Equal(3, LevelCompleted.stars);
		// 3000 is the three presents at 1000 each, as CollectsAPresent shows.
		Assert.Equal(3000 + 30000 + 5900, LevelCompleted.score);
	}

	[Fact]
	public void FailsWhenTimeIsUp()
	{
		// 63.1 s is the 3 s countdown plus the 60 s timer and a little more.
		Play.Start("GAME", "wait 63.1");
		Assert.Contains("text TimeUpText \"Time's Up!\"", Play.Screen());
		// Time's Up is followed 3 s later by Try Again and the failure sound, and 5 s after that
		// by the level-completed screen with no stars or score.
		Play.Do("wait 3");
		Assert.Contains("text TimeUpText \"Try Again!\"", Play.Screen());
		Assert.Contains("[sound] failed", Play.Output);
		Play.Do("wait 5");
		Assert.NotNull(Play.Find("LevelCompleted(Clone)"));
		Assert.False(LevelCompleted.success);
		Assert.Null(Play.Find("Star1"));
		Assert.Null(Play.Find("ScoreValue"));
	}

	[Fact]
	public void PausesAndReloads()
	{
		// A pause click during the countdown leaves time running.
		Play.Start("GAME", "click" + Pause);
		Assert.Equal(1f, Time.timeScale);
		Play.Do("wait 3.1", "click" + Pause, "wait 2");
		// Paused, the timer stays at 59 over 2 s and the pause mark shows; once resumed, 2 s bring
		// it to 57.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Get<Renderer>("PauseMark").enabled);
		Assert.Contains("\"Time: 59\"", Play.Screen());
		Play.Do("click" + Pause, "wait 2");
		Assert.Contains("\"Time: 57\"", Play.Screen());
		Assert.False(Play.Get<Renderer>("PauseMark").enabled);
		// Pausing and then Reload loads GAME anew and sets the time scale back to 1.
		Play.Do("click" + Pause, "click" + Reload);
		Assert.Equal("[scene] GAME 1280x720", Play.Output[Play.Output.Count - 1]);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CameraTurnsTiltsAndComesInFrontOfWalls()
	{
		// Dragging the aim stick 72 pixels right for 0.48 s turns the rig from 180 to 225 degrees
		// about y.
		Play.Start("GAME", "mouse off", "wait 0.1", "press" + AimKnob, "drag 1072 360", "wait 0.48");
		Assert.Equal(180f + 45f, Play.Find("CameraRig").transform.eulerAngles.y, 0);
		Play.Do("drag 1000 432", "wait 2");
		// Dragging down for 2 s tilts the pivot to 30 degrees; dragging up ends at 330, which
		// Unity reports for -30.
		Assert.Equal(30f, Play.Find("Pivot").transform.localRotation.eulerAngles.x, 1);
		Play.Do("drag 1000 288", "wait 2");
		Assert.Equal(330f, Play.Find("Pivot").transform.localRotation.eulerAngles.x, 1);
		Play.Do("release 1000 288");

		// A wall moved behind the girl, at z = -2.5, pulls the desktop camera in closer than z = 3
		// and switches the body to the Toon/Near shader; moving it away restores Toon/Far.
		Play.Start("GAME", "wait 0.1", "move Wall 0 2 -2.5", "wait 0.5");
		var body = Play.Get<Renderer>("Body");
		Assert.True(Play.Find("DesktopCamera").transform.localPosition.z < 3f);
		Assert.Equal("Toon/Near", body.material.shader.name);
		Play.Do("move Wall 0 2 50", "wait 0.5");
		Assert.Equal("Toon/Far", body.material.shader.name);
	}
}
