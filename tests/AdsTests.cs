/*
 * Checks how the game uses its settings file, MommyLongLegs.txt, served from a temporary site:
 * each [key]value line sets an ad, store or promotion field, and the tests follow banners,
 * interstitials, cross-promotion, disabled ads, store links and a restart through Game commands
 * and printed lines. Settings builds a site holding only that file, Ads reaches the ad component
 * on CommonInit, and Count counts literal occurrences of a phrase.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsTests
{
	static string Settings(string lines) { return Game.Site(("MommyLongLegs.txt", lines)); }

	static CommonAds Ads { get { return Game.Find<CommonAds>("CommonInit"); } }

	static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

	[Fact]
	public void StartUpReadsPromoSettingsAndDateThenLoadsThePlayScene()
	{
		string site = Game.Site(("_CurrentPromo.txt", "GameX"), ("serverTime.php", "2026-12-14"), ("MommyLongLegs.txt",
			"[versionGoogle]\r\n[gameName]My Game\r\n[versionAMZ]7\r\n[smart]1\r\n[adWhenPlaying]0\r\n[IOSisLive]1\r\n[adInterGapSession]3\r\n" +
			"[adInterGapLevel]5\r\n[AdDisabledIn]2\r\n[placement]5\r\n[adAndroid]ca-app-1\r\n[curPromo]GameY\r\n" +
			"[brag]http://b.example/g\r\n[moreGames]http://m.example\r\n[rateAMZ]amzn://z\r\n"));
		Game.Start(site);
		// Half a second in, the loading screen shows 50 %; four seconds in, the play scene with
		// Char is running.
		Assert.Equal("Loading: LOADING.. \n50 %\n", Game.Run("wait 0.5", "look"));
		Game.Run("wait 3.5");
		Assert.NotNull(GameObject.Find("Char"));
		// Spaces are dropped from the game name, an empty versionGoogle reads as 0, 1 and 0 read
		// as true and false, and placement 5 gives BottomCenter.
		Assert.Equal("MyGame", MA.AppName);
		Assert.Equal(0, MA.NewestGoogleVersion);
		Assert.Equal(7, MA.NewestAmzVersion);
		Assert.False(MA.IsOldVersion);
		Assert.True(Ads.adSmart);
		Assert.False(Ads.adWhenPlaying);
		Assert.True(MA.IOSisLive);
		Assert.Equal(3, Ads.adInterGapSession);
		Assert.Equal(5, Ads.adInterGapLevel);
		Assert.Equal(2, MA.AdDisabledIn);
		Assert.Equal(AdMobLocation.BottomCenter, MA.AdLocation);
		Assert.Equal("ca-app-1", MA.adIDAndroid);
		Assert.Equal("GameY", MA.comInit.selfPromoString);
		Assert.Equal("http://b.example/g", MA.UrlBrag);
		Assert.Equal("2026-12-14", MA.Today);
	}

	[Fact]
	public void ANewerVersionForTheStoreShowsTheUpdateNotice()
	{
		const string notice = "New version of this app is available, please update for new features!";
		// Under the default store only a higher Google number raises the notice: 2 does, while 1
		// with an Amazon number of 5 does not.
		Game.Play(Settings("[versionGoogle]2\n[versionAMZ]1"));
		Assert.Contains(notice, Game.Look());
		Game.Play(Settings("[versionGoogle]1\n[versionAMZ]5"));
		Assert.DoesNotContain(notice, Game.Look());
	}

	[Fact]
	public void BannersComeFromTheFourthLevelOnAndOneAtATime()
	{
		Game.Play(null, () => PlayerPrefs.SetInt("LevelPlayedAbs", 2));
		Assert.DoesNotContain("CREATING AD BANNER", Game.Run("click Next", "click Menu", "wait 0.5"));
		// With 2 levels played the menu asks for no banner; with 3, one banner is received during
		// start.
		Assert.Equal(1, Count(Game.Play(null, () => PlayerPrefs.SetInt("LevelPlayedAbs", 3)), "Received Ad"));
		Game.Run("click Next");
		// While that banner is up, the menu creates no second one.
		Assert.DoesNotContain("CREATING AD BANNER", Game.Run("click Menu", "wait 0.5"));
		Assert.Contains("DESTROY AD BANNER", Game.Run("click Resume", "wait 0.5", "click TapArea", "click Menu", "wait 0.5", "click Resume", "wait 0.5"));
		// Once the banner is destroyed, raising SignalCreateAdBanner creates one; with
		// adWhenPlaying 0 and a level in play, the same signal creates none.
		MA.SignalCreateAdBanner = true;
		Assert.Contains("CREATING AD BANNER", Game.Run("wait 0.1"));
		Game.Play(Settings("[adWhenPlaying]0"), () => PlayerPrefs.SetInt("LevelPlayedAbs", 3));
		Game.Run("click Next", "click TapArea", "wait 0.2");
		MA.SignalCreateAdBanner = true;
		Assert.DoesNotContain("CREATING AD BANNER", Game.Run("wait 0.1"));
	}

	[Fact]
	public void InterstitialsShowOnlyPastTheLevelGap()
	{
		// Ads start after the settings, so they take its gap and its unescaped id.
		string started = Game.Play(Settings("[inter]1\n[adInterGapLevel]3\n[adInterAndroid]ca-app%2F2"), () => PlayerPrefs.SetInt("LevelPlayedAbs", 3));
		Assert.Contains("interstitial requested, id ca-app/2", started);
		// With a level gap of 3, the first two replays show nothing and the third shows an
		// interstitial or the self promotion.
		string first = Game.Run("click Next", "wait 0.5", "click Replay", "wait 2", "click Replay", "wait 2");
		Assert.DoesNotContain("SHOW", first);
		Assert.Matches("SHOW (AD INTERSTITAL|SELF PROMO)", Game.Run("click Replay", "wait 2"));
		// A later start keeps the session gap that the last ad stored.
		string later = Game.Play(Settings("[inter]1\n[adInterGapLevel]1"), () => {
			PlayerPrefs.SetInt("LevelPlayedAbs", 9);
			PlayerPrefs.SetInt("SessionsPlayed", 4);
			PlayerPrefs.SetInt("NextPossibleAdInterSession", 3);
		});
		// Here SessionsPlayed 4 is beyond NextPossibleAdInterSession 3, and with a level gap of 1
		// an ad shows within two replays.
		Assert.Matches("SHOW (AD INTERSTITAL|SELF PROMO)", later + Game.Run("click Replay", "wait 2", "click Replay", "wait 2"));
	}

	[Fact]
	public void AtLaunchTheFirstInterstitialShowsAsItArrives()
	{
		Game.Start(Game.Site(("_CurrentPromo.txt", "GameX"), ("GameX.txt", "[gameName]GameX"), ("MommyLongLegs.txt", "[inter]1\n[adInterAtLaunch]1")));
		// With adInterAtLaunch set, the first interstitial or self promotion shows as it arrives,
		// marked AT LAUNCH, and the flag is cleared afterwards.
		Assert.Matches("SHOW (SELF PROMO|AD INTERSTITAL) AT LAUNCH", Game.Run("wait 5"));
		Assert.False(Ads.adInterAtLaunch);
	}

	[Fact]
	public void AFailedInterstitialIsAskedForAgain()
	{
		Game.Play(Settings("[inter]1\n[adInterAndroid]"), () => PlayerPrefs.SetInt("LevelPlayedAbs", 3));
		// An empty adInterAndroid id makes the request fail, and a new REQUESTING line follows the
		// failure.
		string failed = Game.Run("click Next", "click Replay", "wait 0.5");
		Assert.Contains("Failed To Receive Interstitial Ad", failed);
		Assert.Contains("REQUESTING", failed.Substring(failed.IndexOf("Failed To Receive Interstitial Ad")));
	}

	[Fact]
	public void CrossPromotionShowsThePromotedGamesAndStopsTime()
	{
		string site = Game.Site(("_CurrentPromo.txt", "GameX;GameY"),
			("GameX.txt", "[gameName]Game X\n[tagLine]Best game\n[brag]http://games.example/x"),
			("GameY.txt", "[gameName]Game Y\n[tagLine]Other game\n[bragIMG]http://img.example/y.png\n[brag]http://games.example/y"));
		System.IO.Directory.CreateDirectory(System.IO.Path.Combine(site, "img.example"));
		System.IO.File.WriteAllText(System.IO.Path.Combine(site, "img.example", "y.png"), "png");
		Game.Play(site, () => Application.platform = RuntimePlatform.WindowsEditor);
		// The test sets the editor platform and testSelfPromo, then uses key G to ask for the
		// promotion and key S to show it.
		Game.Find<CommonSelfPromo>("SelfPromo").testSelfPromo = true;
		string asked = Game.Run("click Next", "key G", "key G", "wait 6");
		Assert.Contains("REQUESTING SELF PROMO", asked);
		Assert.Contains("selfPromoRecieved: True", asked);
		string shown = Game.Run("key S", "wait 0.5", "look");
		// Spaces are dropped from promoted names and tag lines; a game without bragIMG keeps the
		// default texture, while GameY's is named after its image address.
		Assert.Contains("SelfPromo/Panel/GameA: [b]GameX[/b]\n[sub]Bestgame", shown);
		Assert.Contains("SelfPromo/Panel/GameB: [b]GameY[/b]\n[sub]Othergame", shown);
		Assert.Equal("default", Game.Find<UITexture>("ImageA").mainTexture.name);
		Assert.Equal("http://img.example/y.png", Game.Find<UITexture>("ImageB").mainTexture.name);
		// The promotion stops time while shown; clicking a game opens its brag address, sets time
		// back to 1 and closes the panel.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("OpenURL: http://games.example/y", Game.Run("click PromoB"));
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PromoA"));
	}

	[Fact]
	public void DisablingAdsHoldsBannersBackForSomeLevels()
	{
		Game.Play(null, () => PlayerPrefs.SetInt("LevelPlayedAbs", 4));
		Game.Run("click Next", "click Menu", "wait 0.5");
		// Without AdDisabledIn there is no DisableAds button; with 2, it shows the prompt and sets
		// LevelAdResumeIn to 7.
		Assert.Null(GameObject.Find("DisableAds"));
		Game.Play(Settings("[AdDisabledIn]2"), () => PlayerPrefs.SetInt("LevelPlayedAbs", 4));
		Game.Run("click Next", "click Menu", "wait 0.5");
		string prompt = Game.Run("click DisableAds", "wait 0.5", "look");
		Assert.Contains("Ads have been disabled for a while :)", prompt);
		Assert.Equal(7, MA.LevelAdResumeIn);
		Game.Run("click Resume", "wait 0.5", "click TapArea");
		// The next level after disabling gets no banner on the menu, and the following replay
		// creates one again.
		Assert.DoesNotContain("CREATING AD BANNER", Game.Run("click Replay", "wait 0.5", "click TapArea", "click Menu", "wait 0.5"));
		Assert.Contains("CREATING AD BANNER", Game.Run("click Resume", "click Replay", "wait 0.5"));
	}

	[Fact]
	public void StoreLinksFollowTheStoreType()
	{
		Game.Play(Settings("[moreGames]http://m.example/all"));
		Game.Run("click Next", "click Menu", "wait 0.5");
		// The rate link follows storeType: Google by default, then Amazon and iOS, and Other opens
		// nothing; MoreGames opens the moreGames address.
		Assert.Contains("OpenURL: market://details?id=com.examplestudio.MommyLongLegs", Game.Run("click RateApp"));
		MA.comInit.storeType = StoreType.AMZ;
		Assert.Contains("OpenURL: amzn://apps/android?p=com.examplestudio.MommyLongLegs", Game.Run("click RateApp"));
		MA.comInit.storeType = StoreType.IOS;
		Assert.Contains("OpenURL: itms-apps://", Game.Run("click RateApp"));
		MA.comInit.storeType = StoreType.Other;
		Assert.DoesNotContain("OpenURL", Game.Run("click RateApp"));
		Assert.Contains("OpenURL: http://m.example/all", Game.Run("click MoreGames"));
	}

	[Fact]
	public void RestartGameRunsTheStartUpAgainAndContinueResetsTheLevel()
	{
		Game.Play();
		Game.Run("click Next", "click TapArea", "hit LegL z_Ground 3");
		Game.Fall(10);
		Game.Run("wait 3", "click Continue");
		// Continue after a fall sets Score and StepsTakenLevel back to 0.
		Assert.Equal(0u, MA.Score);
		Assert.Equal(0, MA.StepsTakenLevel);
		// RestartGame goes back through the loading screen, and the new play scene greets a second
		// journey.
		Game.Run("click Menu", "wait 0.5", "click RestartGame");
		Assert.Contains("LOADING.. ", Game.Run("wait 0.5", "look"));
		Game.Run("wait 4");
		Assert.Contains("Second journey", Game.Look());
	}
}
