/*
 * Checks the pause menu through Game commands: pausing and resuming, the device and global score
 * tabs, posting a score, Facebook sign-in, brag and challenge posts, score-row pictures and
 * clearing settings at quit. AfterALevelOf starts afresh, plays one level, drops the body at the
 * given distance and waits for the level to end. A distance of 10 is kept as 1000 and shown as 10,
 * so scores appear at a hundredth of their stored value.
 */
using ITGS.Gaming;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void AfterALevelOf(float distance)
	{
		Game.Play();
		Game.Run("click Next", "click TapArea");
		Game.Fall(distance);
		Game.Run("wait 3");
	}

	[Fact]
	public void TheMenuPausesTheGameAndResumeGoesOn()
	{
		Game.Play();
		var aus = Game.Find<CommonMusic>("CommonMusic").aus;
		Game.Run("click Next", "click TapArea", "wait 0.5");
		// The music is started by hand so the menu can be seen to stop it; Resume does not start
		// it again.
		aus.Play();
		string menu = Game.Run("click Menu", "wait 0.5", "look");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(GameState.Paused, MA.State);
		Assert.False(aus.isPlaying);
		Assert.True(Game.Find<UIToggle>("TabGeneral").value);
		Assert.DoesNotContain("UI/Toast", menu);
		Game.Run("click Resume", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(GameState.Playing, MA.State);
		Assert.False(aus.isPlaying);

		AfterALevelOf(10);
		Assert.Contains("UI/LevelOver", Game.Look());
		Game.Run("click Menu", "wait 0.5");
		// Opened after a level ends, the menu hides the level-over screen, and Resume returns to
		// the LevelOver state rather than Playing.
		Assert.DoesNotContain("UI/LevelOver", Game.Look());
		Game.Run("click Resume", "wait 0.5");
		Assert.Equal(GameState.LevelOver, MA.State);
	}

	[Fact]
	public void TheDeviceTabListsTheStoredScores()
	{
		AfterALevelOf(10);
		Game.Run("click Replay", "wait 0.5", "click TapArea");
		Game.Fall(12.5f);
		string tab = Game.Run("wait 3", "click Menu", "wait 0.5", "click TabDevice", "look");
		// The device list puts the higher score, 12.5, before 10.
		Assert.Contains("UI/Menus/Panel/Device/HighScoreList:   Device's Highscores:\n    12.5\n    10\n", tab);
		Assert.Contains("UI/Menus/Panel/Device/HighScore: [sup]Highest Score:[/sup]\n12.5", tab);
	}

	[Fact]
	public void TheGlobalTabListsTheBoardByRankAndKeepsIt()
	{
		Game.Play();
		Scores.Submit("Ann", 3000);
		Scores.Submit("Ann", 1000, new[] { new Scores.RecordID("fb-ann", Scores.RecordIDTypes.Local) });
		Game.Run("click Next", "click Menu", "wait 0.5", "click TabGlobal", "wait 0.1");
		// The board is not drawn after the first 0.1 seconds, only after the second.
		Assert.DoesNotContain("Rows/zz", Game.Look());
		string rows = Game.Run("wait 0.1", "look");
		// Rows are named from zz07 down by score: 3000 shows as 30 in zz07 and 1000 as 10 in zz08.
		Assert.Contains("Global/Scroll/Rows/zz07/Score: 30\n", rows);
		Assert.Contains("Global/Scroll/Rows/zz08/Score: 10\n", rows);
		Assert.Contains("Global/Rank:   RANKED 3 ON THE WORLD", rows);
		Scores.Submit("Bob", 5000, new[] { new Scores.RecordID("bob", Scores.RecordIDTypes.Local) });
		// Switching tabs reuses the fetched board, so Bob's later score shows only after Refresh,
		// which puts him first and moves the player's rank from 3 to 4.
		Assert.DoesNotContain("Bob", Game.Run("click TabDevice", "click TabGlobal", "wait 0.5", "look"));
		string refreshed = Game.Run("click Refresh", "wait 0.5", "look");
		Assert.Contains("Rows/zz07/Name:     Bob", refreshed);
		Assert.Contains("RANKED 4 ON THE WORLD", refreshed);
	}

	[Fact]
	public void PostScoreSubmitsTheBestUnderTheNickname()
	{
		AfterALevelOf(10);
		Game.Run("click Menu", "wait 0.5", "click TabGlobal", "wait 0.5");
		var input = Game.Find<UIInput>("NickName");
		string asked = Game.Run("click PostScore", "wait 0.1", "look");
		// An empty nickname asks for one and selects the input; the nickname NICK NAME submits
		// nothing.
		Assert.Contains("Please enter Nick Name", asked);
		Assert.True(input.isSelected);
		Game.Run("type NickName NICK NAME", "click PostScore");
		Assert.Empty(Scores.RequestByType(Scores.RecordIDTypes.Local, 50, Scores.OrderTypes.Highest));
		// A score of 1500 beats the stored 1000, becomes the best in ScoreHistory and is posted as
		// 15 under Zoe.
		MA.Score = 1500;
		string posted = Game.Run("type NickName Zoe", "click PostScore", "wait 0.5", "look");
		Assert.Equal(1500, MA.ScoreHistory[0]);
		Assert.Contains("Rows/zz07/Name:     Zoe", posted);
		Assert.Contains("Rows/zz07/Score: 15\n", posted);
	}

	[Fact]
	public void FacebookSignInSubmitsTheBestAndListsFriends()
	{
		AfterALevelOf(10);
		FB.Friends["200002"] = "Friend One";
		FB.Friends["300003"] = "Friend Two";
		Scores.Submit("Friend One", 2000, new[] { new Scores.RecordID("200002", Scores.RecordIDTypes.Facebook) });
		Game.Run("click Menu", "wait 0.5", "click TabFB");
		Assert.NotNull(GameObject.Find("FBLogin"));
		string signedIn = Game.Run("click FBLogin", "wait 0.2", "look");
		Assert.Contains("SignedIn/FBLogout/Label: [sup][80]Logout [/sup][ff]Stand-in Player", signedIn);
		Assert.Contains("SignedIn/Name: [sup][80]Logout [/sup][ff]Stand-in Player", signedIn);
		Assert.Null(GameObject.Find("FBLogin"));
		Assert.Equal("100001", MA.FBID);
		// Only friends with a stored Facebook score are listed, beside the signed-in player's best
		// of 10; Friend Two has none and is left out.
		string friends = Game.Run("wait 0.2", "look");
		Assert.Contains("Friends/Scroll/Rows/zz07/Name:     Friend One", friends);
		Assert.Contains("Friends/Scroll/Rows/zz08/Name:     Stand-in Player", friends);
		Assert.Contains("Friends/Scroll/Rows/zz08/Score: 10", friends);
		Assert.DoesNotContain("Friend Two", friends);
		string signedOut = Game.Run("click FBLogout", "wait 0.1", "look");
		Assert.Equal("", MA.FBName);
		Assert.Equal("", MA.FBID);
		Assert.DoesNotContain("Friends/Scroll/Rows/zz", signedOut);
		Assert.NotNull(GameObject.Find("FBLogin"));
	}

	[Fact]
	public void BragPostsTheBestScoreAndCountsTheAchievement()
	{
		Game.Play();
		string empty = Game.Run("click Next", "click Menu", "wait 0.5", "click Brag", "wait 0.2");
		// Bragging with no score yet posts 0 with an empty description, logs in, and flags
		// achievement 8 done.
		Assert.Contains("\"posted\":\"Scored 0 in Mommy Long Legs !\"", empty);
		Assert.Contains("\"description\":\"\"", empty);
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(1, PlayerPrefs.GetFloat("AchevementDone8"));
		AfterALevelOf(10);
		string best = Game.Run("click Menu", "wait 0.5", "click Brag", "wait 0.2");
		Assert.Contains("\"posted\":\"Scored 10 in Mommy Long Legs !\",\"caption\":\"Play Mommy Long Legs now! It's FREE!\",\"description\":\"Can you do better?\"", best);
		Game.Run("click Achievements", "wait 0.5");
		Assert.Contains("\"posted\":\"I got the achievement Show-off in Mommy Long Legs !\"", Game.Run("click Brag8", "wait 0.2"));
	}

	[Fact]
	public void ChallengeSendsAnAppRequest()
	{
		AfterALevelOf(10);
		string sent = Game.Run("click Menu", "wait 0.5", "click Challenge", "wait 0.2");
		// The challenge names the stored score 1000, not the 10 that brag shows, and flags
		// achievement 9 done.
		Assert.Contains("{\"request\":\"Scored 1000 in Mommy Long Legs ! Can you beat it?\",\"title\":\"Pick friends to challenge\"}", sent);
		Assert.Equal(1, PlayerPrefs.GetFloat("AchevementDone9"));
	}

	[Fact]
	public void AScoreRowLoadsThePlayersPictureOnce()
	{
		string site = Game.Site();
		string pictures = System.IO.Path.Combine(site, "graph.facebook.com", "200002");
		System.IO.Directory.CreateDirectory(pictures);
		System.IO.File.WriteAllText(System.IO.Path.Combine(pictures, "picture"), "jpeg");
		Game.Play(site);
		Scores.Submit("Friend", 2000, new[] { new Scores.RecordID("200002", Scores.RecordIDTypes.Local) });
		Scores.Submit("Other", 1000, new[] { new Scores.RecordID("400004", Scores.RecordIDTypes.Local) });
		Game.Run("click Next", "click Menu", "wait 0.5", "click TabGlobal", "wait 2");
		var rows = Game.Find<CommonMenus>("Menus").allGblEntity;
		// Downloads are looked up by host and path under WWW_ROOT, so the file at
		// graph.facebook.com/200002/picture answers the address with its query; the second row's
		// player has no file, so it gets no texture and stays unloaded.
		Assert.Equal("https://graph.facebook.com/200002/picture?width=64&height=64", rows[0].img.mainTexture.name);
		Assert.True(rows[0].imgLoaded);
		Assert.Null(rows[1].img.mainTexture);
		Assert.False(rows[1].imgLoaded);
	}

	[Fact]
	public void QuittingCanClearTheStoredSettings()
	{
		AfterALevelOf(10);
		UnityEngine.Engine.Quit();
		Assert.Equal(1000, MA.ScoreHistory[0]);
		// The first quit keeps the settings; with playerPrefsDeleteAll set, quitting clears them,
		// so the best score and levels played read 0.
		Game.Find<CommonOperator>("CommonOperator").playerPrefsDeleteAll = true;
		UnityEngine.Engine.Quit();
		Assert.Equal(0, MA.ScoreHistory[0]);
		Assert.Equal(0, PlayerPrefs.GetInt("LevelPlayedAbs"));
	}
}
