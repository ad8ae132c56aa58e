/*
 * These tests play the walking game through the scripted driver. Click Next leaves the how-to
 * screen and click TapArea starts a level. The move, hit and mouse commands and Game.Fall place
 * the body, fake collisions, swap legs and end a run. Assertions read game-state fields, saved
 * PlayerPrefs values and the labels printed by look. The areas covered are how-to timing, leg
 * physics, step counting, obstacle bonuses, level end, distance marks, replay counters, ordinals,
 * play days, music and sound.
 */
using UnityEngine;
using Xunit;

public class WalkTests
{
	const string HowToText = "Tap on screen to change leg, try to walk as far as possible.";

	/// <summary>
	/// Shared setup for tests that only need a running level: leave the how-to screen, then start
	/// play with the first tap.
	/// </summary>
	static void StartWalking()
	{
		Game.Play();
		Game.Run("click Next", "click TapArea");
	}

	[Fact]
	public void HowToStopsTimeOnTheFirstRunOnly()
	{
		Game.Play();
		Assert.Contains(HowToText, Game.Look());
		// Time is frozen while the how-to text shows, returns to 1 after Next, and the text does
		// not come back on Replay.
		Assert.Equal(0, Time.timeScale);
		Game.Run("click Next", "wait 0.5");
		Assert.DoesNotContain(HowToText, Game.Look());
		Assert.Equal(1, Time.timeScale);
		Game.Run("click Replay", "wait 0.5");
		Assert.DoesNotContain(HowToText, Game.Look());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TapsStartTheLevelSwapLegsAndPushTheBody()
	{
		Game.Play();
		var charr = Game.Find<Char>("Char");
		Game.Run("click Next", "wait 0.5");
		// After Next the state is Initialized; only the first tap switches it to Playing and
		// removes the "First journey" banner.
		Assert.Equal(GameState.Initialized, MA.State);
		Game.Run("click TapArea", "wait 0.1");
		Assert.Equal(GameState.Playing, MA.State);
		Assert.DoesNotContain("First journey", Game.Look());
		// LegL leads at the start, and a mouse press swaps the roles so LegR is forward and LegL
		// back.
		Assert.Same(charr.legL, charr.legFW);
		Game.Run("mouse 1", "wait 0.1");
		Assert.Same(charr.legR, charr.legFW);
		Assert.Same(charr.legL, charr.legBW);
		Game.Run("wait 0.5");
		// After 0.5 s the body moves right while LegR spins positive and LegL negative.
		Assert.True(charr.rigidbody2D.velocity.x > 0);
		Assert.True(charr.legR.angularVelocity > 0);
		Assert.True(charr.legL.angularVelocity < 0);
		float forward = charr.legR1.angularVelocity;
		// Kick raises LegR1's angular velocity within 0.2 s; after a further 0.4 s it stays
		// unchanged for 0.3 s.
		charr.Kick();
		Game.Run("wait 0.2");
		Assert.True(charr.legR1.angularVelocity > forward);
		Game.Run("wait 0.4");
		forward = charr.legR1.angularVelocity;
		Game.Run("wait 0.3");
		Assert.Equal(forward, charr.legR1.angularVelocity);
		var cam = Game.Find<Camera>("Camera").transform;
		// At x 9.5 the score reads 9.5, the camera sits 1.5 to 2.1 units ahead at x 11 to 11.6,
		// and BG0 lies to the right of BG3.
		string moved = Game.Run("move Char 9.5 2", "wait 1", "look");
		Assert.Contains("UI/HUD/Score: 9.5", moved);
		Assert.InRange(cam.position.x, 11, 11.6f);
		Assert.True(GameObject.Find("BG0").transform.position.x > GameObject.Find("BG3").transform.position.x);
	}

	[Fact]
	public void OnlyHardGroundHitsWhilePlayingCountAsSteps()
	{
		Game.Play();
		// A ground hit before the first tap does not count. During play, LegL at speed 3 on
		// z_Ground counts, LegR1 at 2.5 does not, and LegR hitting Head does not, giving one step.
		Game.Run("click Next", "hit LegL z_Ground 3");
		Assert.Equal(0, MA.StepsTakenLevel);
		Game.Run("click TapArea", "hit LegL z_Ground 3", "hit LegR1 z_Ground 2.5", "hit LegR Head 4", "wait 0.2");
		Assert.Equal(1, MA.StepsTakenLevel);
		Assert.Equal(1, MA.StepsTakenAbs);
		// The achievement is saved as the float 1 under "Achevement" plus the enum value.
		Assert.Equal(1, PlayerPrefs.GetFloat("Achevement" + Achievements.Take_n_Steps_3rd));
	}

	[Fact]
	public void PassingAnObstacleGivesABonusAndPlacesTheNext()
	{
		StartWalking();
		var first = GameObject.Find("Obstacle0").transform;
		// Obstacle0 is at x 13 to 13.5. Reaching 13.2 gives no bonus, 13.8 flies "+1", and the
		// next obstacle is placed more than 11 units beyond.
		Assert.InRange(first.position.x, 13, 13.5f);
		string passed = Game.Run("move Char 13.2 2", "wait 0.6", "look");
		Assert.DoesNotContain("BonusFly/Label", passed);
		passed = Game.Run("move Char 13.8 2", "wait 0.6", "look");
		Assert.Contains("BonusFly/Label: +1", passed);
		Assert.True(GameObject.Find("Obstacle1").transform.position.x > 13.8f + 11);
		Assert.Equal(1, MA.ObstaclesCrossedAbs);
		Assert.Equal(1, MA.ObstaclesCrossedLevel);
		Assert.Equal(0, MA.SweetTreatsAbs);
		// The current bonus label appears only after the flying bonus lands, about 2.5 s later.
		Assert.DoesNotContain("BonusCurrent/Label", Game.Look());
		Assert.Contains("Camera/BonusCurrent/Label: +1", Game.Run("wait 2.5", "look"));
		// Two obstacles crossed 0.6 s apart add the +2 and +3 that flew.
		Game.Run($"move Char {GameObject.Find("Obstacle1").transform.position.x + 0.5f} 2", "wait 0.6");
		// The second obstacle in a row is the one that raises SweetTreatsAbs to 1.
		Assert.Equal(1, MA.SweetTreatsAbs);
		Game.Run($"move Char {GameObject.Find("Obstacle2").transform.position.x + 0.5f} 2", "wait 0.6");
		Assert.Contains("Camera/BonusCurrent/Label: +6", Game.Run("wait 2.5", "look"));
	}

	[Fact]
	public void AFallWithoutBonusEndsTheLevelWithTheScore()
	{
		StartWalking();
		// The score shows at once, but CurScore appears only 2 s later. ScoreHistory keeps the
		// distance × 100, so 12.34 is stored as 1234.
		string fell = Game.Fall(12.34f) + Game.Run("look");
		Assert.Equal(GameState.LevelOver, MA.State);
		Assert.Contains("UI/HUD/Score: 12.34", fell);
		Assert.DoesNotContain("CurScore", fell);
		Game.Run("wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetFloat("Achevement" + Achievements.Char_Fell_On_n_Level_1st));
		Assert.Equal(1234, MA.ScoreHistory[0]);
		Assert.Contains("Char_Panic", Game.Find<Char>("Char").animation.played);
		Assert.Contains("UI/LevelOver/Panel/CurScore: 1234", Game.Run("wait 2", "look"));
		var jingle = Game.Find<CommonMusic>("CommonMusic").aus;
		Assert.Empty(GameObject.Find("NewHighScore").GetComponent<Animation>().played);
		Game.Run("wait 1");
		// The high-score jingle and its animation start a second after the score panel, not with
		// it.
		Assert.Equal("NewHighScore", jingle.clip.name);
		Assert.Single(GameObject.Find("NewHighScore").GetComponent<Animation>().played);
	}

	[Fact]
	public void TheFairyCarriesTheBodyPerBonusPointThenTheLevelEnds()
	{
		StartWalking();
		// Passing the obstacle near x 13 and waiting 3 s banks a +1 bonus before the fall at 17.
		Game.Run("move Char 16.6 2", "wait 3");
		Game.Fall(17);
		Game.Run("wait 1");
		Assert.Equal(GameState.LevelOver, MA.State);
		Assert.Contains("BonusCurrent/Label: +1", Game.Look());
		// Within 6 s the bonus counts down to +0, and the body, now unparented, ends at least 2
		// units past the fall point.
		string carried = Game.Run("wait 6", "look");
		Assert.Contains("BonusCurrent/Label: +0", carried);
		Assert.Contains("UI/LevelOver/Panel/CurScore", carried);
		Assert.True(GameObject.Find("Char").transform.position.x >= 17 + 2);
		Assert.Null(GameObject.Find("Char").transform.parent);
	}

	[Fact]
	public void DistanceMarksShowLastEarlierAndHighest()
	{
		StartWalking();
		// No marks exist before the first fall; the first fall at 20 sets only MarkHighest.
		Assert.DoesNotContain("Marks/", Game.Look());
		Game.Fall(20);
		string first = Game.Run("look");
		Assert.Contains("Marks/MarkHighest/Label: 20", first);
		Assert.DoesNotContain("MarkCurrent", first);
		string second = Game.Run("click Replay", "wait 0.5", "look");
		Assert.Contains("Marks/MarkLast/Label: 20", second);
		Assert.Contains("Marks/MarkHighest/Label: 20", second);
		Assert.Contains("UI/HUD/BestDistance: 20", second);
		Assert.DoesNotContain("MarkEarlier", second);
		// A lower fall at 5 shows MarkCurrent and leaves the highest at 20. The next replay then
		// shifts the marks: 20 becomes MarkEarlier and 5 becomes MarkLast.
		Game.Run("click TapArea");
		Game.Fall(5);
		string lower = Game.Run("wait 1", "look");
		Assert.Contains("Marks/MarkCurrent/Label: 5", lower);
		Assert.Equal(20, MA.disHighest);
		string third = Game.Run("click Replay", "wait 0.5", "look");
		Assert.Contains("Marks/MarkEarlier/Label: 20", third);
		Assert.Contains("Marks/MarkLast/Label: 5", third);
	}

	[Fact]
	public void ReplayCountsStreaksAndThePlays()
	{
		StartWalking();
		// After 85, counters A and B rise and C does not. After 31, A rises again but B resets to
		// 0, so B's threshold lies between 31 and 85, and A's is at most 31.
		Game.Fall(85);
		string second = Game.Run("click Replay", "wait 0.1", "look");
		Assert.Contains("Second journey of Mommy Long Legs", second);
		Assert.Equal(85, MA.disLast);
		Assert.Equal(1, MA.TimesWalkedDistanceA);
		Assert.Equal(1, MA.TimesWalkedDistanceB);
		Assert.Equal(0, MA.TimesWalkedDistanceC);
		Game.Run("click TapArea");
		Game.Fall(31);
		Game.Run("click Replay", "wait 0.1");
		Assert.Equal(2, MA.TimesWalkedDistanceA);
		Assert.Equal(0, MA.TimesWalkedDistanceB);
		Assert.Equal(85, MA.disEarlier);
	}

	[Fact]
	public void OrdinalsEndIn_th_From11To13()
	{
		// True capitalises the word form: 1 gives "First", and 2 with false gives "second". From
		// 10 up the result is digits, and 11, 12 and 113 take "th" whatever their last digit.
		Assert.Equal("First", MT.IntToOrder(1, true));
		Assert.Equal("second", MT.IntToOrder(2, false));
		Assert.Equal("11th", MT.IntToOrder(11, true));
		Assert.Equal("12th", MT.IntToOrder(12, true));
		Assert.Equal("113th", MT.IntToOrder(113, true));
		Assert.Equal("21st", MT.IntToOrder(21, true));
		Assert.Equal("22nd", MT.IntToOrder(22, true));
		Assert.Equal("103rd", MT.IntToOrder(103, true));
		Assert.Equal("10th", MT.IntToOrder(10, true));
	}

	[Fact]
	public void EachLevelStartRecordsPlayDaysAndStreaks()
	{
		// The driver serves a reply for serverTime.php, and the first start records one play day
		// with Lastday set to that reply.
		string site = Game.Site(("serverTime.php", "2026-12-14"));
		Game.Play(site);
		Assert.Equal(1, MA.PlayDays);
		Assert.Equal("2026-12-14", MA.Lastday);
		Assert.Equal(0, MA.HasBreakThroughCount);
		Game.Run("click Next", "click TapArea");
		Game.Fall(20);
		// Beating the record raises both the breakthrough and progress counts to 1, and the
		// achievement is saved within 0.5 s. A lower run resets both counts to 0.
		Game.Run("click Replay", "wait 0.1");
		Assert.Equal(1, MA.PlayDays);
		Assert.Equal(1, MA.HasBreakThroughCount);
		Assert.Equal(1, MA.HasProgressCount);
		Game.Run("wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetFloat("Achevement" + Achievements.Break_Record_C_Times_2nd));
		Game.Run("click TapArea");
		Game.Fall(10);
		Game.Run("click Replay", "wait 0.1");
		Assert.Equal(0, MA.HasBreakThroughCount);
		Assert.Equal(0, MA.HasProgressCount);
		// With Lastday set to the previous day, a replay still leaves PlayDays at 10, so replays
		// do not add play days.
		MA.Lastday = "2026-12-13";
		MA.PlayDays = 10;
		Game.Run("click Replay", "wait 0.1");
		Assert.Equal(10, MA.PlayDays);
	}

	[Fact]
	public void MusicLoopsWhilePlayingAndPausesWithTheMenu()
	{
		Game.Play();
		var aus = Game.Find<CommonMusic>("CommonMusic").aus;
		// Music is toggled off and on in the menu before the first tap. The tap then starts a
		// looping "Track" clip, and the pause menu stops it without losing its position.
		Game.Run("click Next", "click Menu", "wait 0.5", "click Music", "click Resume", "wait 0.5", "click TapArea", "wait 1");
		Assert.True(aus.isPlaying);
		Assert.True(aus.loop);
		Assert.StartsWith("Track", aus.clip.name);
		Game.Run("click Menu", "wait 0.5");
		Assert.False(aus.isPlaying);
		float at = aus.time;
		Game.Run("click Resume", "wait 0.5");
		Assert.True(aus.isPlaying);
		Assert.InRange(aus.time, at, at + 0.6f);
		// Each replay starts the music at the first tap, on a track picked at random.
		var tracks = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 4; i++)
		{
			Game.Run("click Replay", "wait 0.5");
			aus = Game.Find<CommonMusic>("CommonMusic").aus;
			Assert.False(aus.isPlaying);
			Game.Run("click TapArea", "wait 0.1");
			tracks.Add(aus.clip.name);
		}
		Assert.True(tracks.Count > 1);
		// Turning Music off in the menu keeps it silent after Resume.
		Game.Run("click Menu", "wait 0.5", "click Music", "click Resume", "wait 0.5");
		Assert.False(aus.isPlaying);
		// A second start on the settings stored by a first session keeps Music on.
		Game.Play(null, () => { PlayerPrefs.SetInt("SessionsPlayed", 1); PlayerPrefs.SetInt("music", 1); });
		Game.Run("click TapArea", "wait 0.1");
		Assert.True(Game.Find<CommonMusic>("CommonMusic").aus.isPlaying);
	}

	[Fact]
	public void HardHitsOnASoundObjectPlayItsClipWhenSoundIsOn()
	{
		Game.Play();
		MA.GameMode = GameMode.FootBall;
		Game.Run("click Next", "click Replay", "wait 0.5");
		var ball = Game.Find<SoundOnCollision>("zzzzz_FootBall");
		// A hit at speed 1.5 makes no sound, while a hit at 2 plays the clip with pitch between
		// 0.8 and 1.2. Sound switched off in the menu silences even a hit at 3.
		Game.Run("hit zzzzz_FootBall Goal 1.5");
		Assert.Null(ball.aus.lastOneShot);
		Game.Run("hit zzzzz_FootBall Goal 2");
		Assert.Same(ball.clip, ball.aus.lastOneShot);
		Assert.InRange(ball.aus.pitch, 0.8f, 1.2f);
		ball.aus.lastOneShot = null;
		Game.Run("click Menu", "wait 0.5", "click Sound", "click Resume", "wait 0.5", "hit zzzzz_FootBall Goal 3");
		Assert.Null(ball.aus.lastOneShot);
	}

	[Fact]
	public void TheShadowFollowsTheBody()
	{
		StartWalking();
		Game.Run("move Char 7 2");
		// The shadow's x matches the body's x right after the move.
		Assert.Equal(7, GameObject.Find("Shadow").transform.position.x);
	}
}
