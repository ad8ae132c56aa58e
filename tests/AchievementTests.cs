/*
 * Checks achievements through Game commands: queued progress checks are stored one per frame, a
 * met goal is flagged done and toasted once, the page draws its rows from stored progress and done
 * flags, five reached achievements unlock football, and a goal there counts toward achievements.
 * Progress is kept under Achevement plus the number, and the done flag under AchevementDone plus
 * the number.
 */
using UnityEngine;
using Xunit;

public class AchievementTests
{
	/// <summary>
	/// Stores 100000 as the progress of each given number, far above the goals these tests meet, so
	/// those achievements count as reached.
	/// </summary>
	static void Reached(params int[] keys)
	{
		foreach (int key in keys) PlayerPrefs.SetFloat("Achevement" + key, 100000);
	}

	[Fact]
	public void ProgressIsStoredOneAFrameAndTheGoalToastsOnce()
	{
		Game.Play();
		Game.Run("click Next", "wait 0.5");
		// Three checks are queued, one with the number 99; the asserts show they are taken one at
		// a time, so after a short wait Achevement6 holds 2 and two checks still wait.
		MA.CheckAchievement(Achievements.n_Obstacles_On_1_Level_1st, 2);
		MA.CheckAchievement(99, 5);
		MA.CheckAchievement(Achievements.n_Obstacles_On_1_Level_1st, 3);
		Game.Run("wait 0.02");
		Assert.Equal(2, PlayerPrefs.GetFloat("Achevement6"));
		Assert.Equal(2, MA.curAchievementChecker.Count);
		// The third check, 3, meets the goal of 3, so it is logged as NEW, stored, and flagged
		// done with 1.
		Assert.Contains("NEW Jumper_3/3", Game.Run("wait 0.1"));
		Assert.Equal(3, PlayerPrefs.GetFloat("Achevement6"));
		Assert.Equal(1, PlayerPrefs.GetFloat("AchevementDone6"));
		Assert.Contains("UI/Toast/Label: [sub]You got a new achievement:[/sub]\nJumper", Game.Run("wait 2", "look"));
		Assert.Equal(new Color(0.9f, 0.5f, 0.05f), Game.Find<UISprite>("Background").color);
		Assert.NotNull(GameObject.Find("AchievementIcon"));
		// A check after the goal is done logs nothing new, and the toast has gone by the end of
		// the wait.
		MA.CheckAchievement(Achievements.n_Obstacles_On_1_Level_1st, 4);
		Assert.DoesNotContain("NEW", Game.Run("wait 3"));
		Assert.DoesNotContain("achievement", Game.Look());
	}

	[Fact]
	public void ThePageShowsProgressAndDoneRows()
	{
		Game.Play(null, () => {
			PlayerPrefs.SetFloat("Achevement5", 4);
			PlayerPrefs.SetFloat("Achevement2", 12);
			Reached(8);
			PlayerPrefs.SetFloat("AchevementDone8", 1);
		});
		string page = Game.Run("click Next", "click Menu", "wait 0.5", "click Achievements", "wait 0.5", "look");
		Assert.Contains("05 Achievement/Label: [a7]Hurdler   (4/10)\n\n[sup]Cross 10 obstacles[/sup][ff]", page);
		Assert.Contains("02 Achievement/Label: [a7]Stroller   (40%)", page);
		Assert.Contains("26 Achievement/Label: [a7]Striker\n\n", page);
		Assert.Contains("08 Achievement/Label: [b]Show-off[/b][80][sup]\n\nBrag on Facebook[ff][/sup]", page);
		// A row not yet done keeps its icon at alpha 0.3 and gets no brag button; the done row 8
		// is at full alpha and has Brag8.
		Assert.Equal(0.3f, GameObject.Find("05 Achievement").GetComponent<MCAchievementItem>().icon.alpha);
		Assert.Equal(1, GameObject.Find("08 Achievement").GetComponent<MCAchievementItem>().icon.alpha);
		Assert.NotNull(GameObject.Find("Brag8"));
		Assert.Null(GameObject.Find("Brag5"));
		// A row with no icon set finds it by its child's name.
		var row = GameObject.Find("05 Achievement").GetComponent<MCAchievementItem>();
		row.icon = null;
		row.ReArrange();
		Game.Run("wait 0.1");
		Assert.Equal(0.3f, row.icon.alpha);
		Game.Run("click CloseAchievements", "wait 0.5");
		Assert.Null(GameObject.Find("05 Achievement"));
	}

	[Fact]
	public void FootballUnlocksWithFiveAchievements()
	{
		// Four reached achievements are one short of five, so the prompt asks for one more, and OK
		// closes it without leaving Adventure.
		Game.Play(null, () => Reached(8, 9, 26, 1));
		string locked = Game.Run("click Next", "click Menu", "wait 0.5", "click Football", "wait 0.5", "look");
		Assert.Contains("UI/Prompt/Panel/Message: Need 1 Achievements more\n[sub][80]to unlock Secret Game[/sub][ff]", locked);
		Assert.Contains("UI/Prompt/Panel/Grid/Buttons/MCButton(Clone)/Label: OK", locked);
		Assert.DoesNotContain("UI/Prompt", Game.Run("click MCButton(Clone)", "wait 0.5", "look"));
		Assert.Equal(GameMode.Adventure, MA.GameMode);

		// A fresh start with a fifth reached switches straight to football: its camera, colours,
		// ball and kick appear and the obstacles go, until Adventure brings them back.
		Game.Play(null, () => Reached(8, 9, 26, 1, 2));
		string football = Game.Run("click Next", "click Menu", "wait 0.5", "click Football", "wait 0.5", "look");
		Assert.Equal(GameMode.FootBall, MA.GameMode);
		Assert.Contains("UI/Toast/Label: Shoot the ball in to the goal", football);
		Assert.DoesNotContain("BestDistance", football);
		var cam = Game.Find<Camera>("Camera");
		Assert.Equal(5, cam.orthographicSize);
		Assert.Equal(new Color(0.3f, 0.7f, 0.3f), cam.backgroundColor);
		Assert.NotNull(GameObject.Find("zzzzz_FootBall"));
		Assert.NotNull(GameObject.Find("Kick"));
		Assert.Null(GameObject.Find("Obstacles"));
		Game.Run("click Menu", "wait 0.5", "click Adventure", "wait 0.5");
		Assert.Equal(GameMode.Adventure, MA.GameMode);
		Assert.Null(GameObject.Find("zzzzz_FootBall"));
		Assert.NotNull(GameObject.Find("Obstacles"));
	}

	[Fact]
	public void AGoalPushesBallAndGoalAndCountsTowardAchievements()
	{
		Game.Play();
		MA.GameMode = GameMode.FootBall;
		Game.Run("click Next", "click Replay", "wait 0.5", "click TapArea");
		var ball = Game.Find<Rigidbody2D>("zzzzz_FootBall");
		// The leg's hit sets the ball moving at 4; the goal's hit of 3 adds to that, giving 7, and
		// moves the goal at 3.
		Game.Run("hit LegL zzzzz_FootBall 4");
		Assert.Equal(4, ball.velocity.x);
		var goal = GameObject.Find("Goal");
		string scored = Game.Run("hit Goal zzzzz_FootBall 3", "wait 0.1", "look");
		Assert.Contains("Star_Activated", goal.GetComponent<Animation>().played);
		Assert.Contains("Char_Pleased", Game.Find<Char>("Char").animation.played);
		Assert.Equal(7, ball.velocity.x);
		Assert.Equal(3, goal.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Contains("UI/Toast/Label: GOALLL!!!!!!!!!!", scored);
		Assert.Equal(1, MA.FootBallScoredAbs);
		// The first goal flags achievement 26 done and sets the progress of 28 to 1.
		Assert.Equal(1, PlayerPrefs.GetFloat("AchevementDone26"));
		Assert.Equal(1, PlayerPrefs.GetFloat("Achevement28"));
	}
}
