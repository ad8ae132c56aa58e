/*
 * Holds the game's shared state as static members that any script can reach without a reference.
 * Initialization assigns the fixed configuration. Per-run values are plain fields that reset on
 * each launch. Lifetime counters, settings and the score history are properties that read and
 * write PlayerPrefs directly, so they survive restarts. Prompts and toasts pass through mailbox
 * fields: a caller sets CurPrompt or CurToast, and MCPrompt or MCToast picks it up in its next
 * Update and sets it back to null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MA{

	public static CommonInitialize comInit;
	public static CommonSelfPromo comSelfPromo;

	//static variable
	public static string AppName;
	public static string OnlineInfoFile ;
	public static string UrlBrag ;
	public static string UrlBragIMG ;
	public static string UrlMoreGames ;
	public static string BundleID ;
	public static string UrlRateGoogle ;
	public static string UrlRateApple ;
	public static string UrlRateAmz ;

	public static bool SceneInitDone = false;
	public static int SceneInit;
	public static int ScenePlay;
	public static AdMobLocation AdLocation;
	public static bool SignalCreateAdBanner = false;
	public static bool SignalRequestAdInter = false;
	public static bool SignalDestroyAdBanner = false;
	public static bool SignalShowAdInter = false;
	public static int NewestGoogleVersion;
	public static int NewestAmzVersion;
	public static int NewestAppleVersion;
	public static bool IsOldVersion;

	public static string adIDAndroid ;
	public static string adIDiOS ;
	public static string adIDInterAndroid ;
	public static string adIDInteriOS ;

	public static bool NewHighScoreAnim;
	public static bool NewHighScoreMusic;
	public static uint Score;
	public static bool FirstRunSession;

	/// <summary>
	/// Until this runs, the configuration strings are null and the ints are zero. It reads
	/// SessionsPlayed from PlayerPrefs, so on a device that has already counted a session it does
	/// not set CanMusic or CanSound at all.
	/// </summary>
	public static void Initialization(){
		AppName = "Mommy Long Legs";
		OnlineInfoFile = "MommyLongLegs";
		UrlBrag = "http://games.studio.example/game.php?name=1MommyLongLegs";
		UrlBragIMG = "http://images.studio.example/brag.png";
		UrlMoreGames = "http://games.studio.example";
		BundleID = "com.examplestudio.MommyLongLegs";
		// Both rating links are built from BundleID, so BundleID has to be assigned before these
		// lines.
		UrlRateGoogle = "market://details?id="+BundleID;
		UrlRateApple = "itms-apps://itunes.apple.com/app/idYOUR_APPLE_APP_ID";
		UrlRateAmz = "amzn://apps/android?p="+BundleID;


		SceneInit = 0;
		ScenePlay = 1;
		AdLocation = AdMobLocation.TOP;
		NewestGoogleVersion = NewestAmzVersion = NewestAppleVersion = 0;

		FirstRunSession = true;
		State = GameState.Paused;

		// Music is off and sound on by default, written only at the first start ever (no session
		// counted yet).
		if(SessionsPlayed==0){
			CanMusic = false;
			PlayerPrefs.SetInt("music",0);
			CanSound = true;
			PlayerPrefs.SetInt("sound",1);
		}

		adIDAndroid = "YOUR_ADMOB_BANNER_ANDROID_ID";
		adIDiOS = "YOUR_ADMOB_BANNER_IOS_ID";
		adIDInterAndroid = "YOUR_ADMOB_INTERSTITIAL_ANDROID_ID";
		adIDInteriOS = "YOUR_ADMOB_INTERSTITIAL_IOS_ID";
	}

	/// <summary>
	/// Clears only the per-level values. The Abs totals and the score history in PlayerPrefs are
	/// untouched.
	/// </summary>
	public static void Reset(){
		NewHighScoreAnim = NewHighScoreMusic = false;
		Score = 0;
		StepsTakenLevel = 0;
		ObstaclesCrossedLevel = 0;
	}
	
	public static string BragDescription{
		get{
			return "Can you do better?";
		}
	}
	
	public static string BragCaption{
		get{
			return "Play "+AppName+" now! It's FREE!";
		}
	}

	/// <summary>
	/// ScoreHistory[0] is the best stored score, because ScoreHistoryInsert only prepends a larger
	/// value. The getter guarantees that this element exists.
	/// </summary>
	public static string BragName{
		get{
			return "Scored "+MT.ScoreToDisplayString((uint)ScoreHistory[0])+" in "+AppName+" !";
		}
	}

	public static string ChallengePickerTitle{
		get{
			return "Pick friends to challenge";
		}
	}
	
	public static string ChallengePickerMessage{
		get{
			return "Scored "+ScoreHistory[0]+" in "+AppName+" ! Can you beat it?";
		}
	}
	
	public static string LabelHighscoreList{
		get{
			return "  Device's Highscores:";
		}
	}

	public static string LabelHighscore{
		get{
			return "Highest Score:";
		}
	}

	public static string LabelGlobalRank(uint rank){
		return "  RANKED "+rank+" ON THE WORLD";
	}

	public static string LabelFBlogOut{
		get{
			return MT.LbFormat("sup,80","Logout ")+FBName;
		}
	}

	public static string LabelNickNamePrompt{
		get{
			return "Please enter Nick Name";
		}
	}

	public static string LabelVersionPrompt{
		get{
			return "New version of this app is available, please update for new features!";
		}
	}

	public static string LabelButtCancel{
		get{
			return "CANCEL";
		}
	}

	/// <summary>
	/// MCToast.DisplayToast looks for the words "new achievement" to switch to the achievement
	/// colour and icon, so rewording this text changes how those toasts look.
	/// </summary>
	public static string GotNewAchievementMessage{
		get{
			return "[sub]You got a new achievement:[/sub]\n";
		}
	}

	public static string[] LabelHowTo{
		get{
			string[] arr = new string[1];
			arr[0] = "Tap on screen to change leg, try to walk as far as possible.";

			return arr;
		}
	}

	public static void Debug(){
		NGUIDebug.Log(IsOldVersion , NewestAmzVersion , NewestAppleVersion , NewestGoogleVersion);
	}

	/// <summary>
	/// Setting CurPrompt makes MCPrompt.Update show it on the next frame, and Toast or ClearToast
	/// replace CurToast for MCToast.Update. Each consumer nulls its field, so only the last request
	/// set within one frame is shown.
	/// </summary>
	[System.NonSerialized]
	public static APrompt CurPrompt;
	[System.NonSerialized]
	public static AToast CurToast;

	public static string FBName{
		get{
			return PlayerPrefs.GetString("fbName");
		}set{
			PlayerPrefs.SetString("fbName",value);
		}
	}
	
	public static string FBID{
		get{
			return PlayerPrefs.GetString("fbID");
		}set{
			PlayerPrefs.SetString("fbID",value);
		}
	}

	/// <summary>
	/// These are plain fields: Initialization writes the "music" and "sound" keys but does not read
	/// them back into these fields.
	/// </summary>
	public static bool CanMusic;
	public static bool CanSound;

	/// <summary>
	/// Splits the stored string on "|" and skips empty or non-integer pieces. It always returns at
	/// least one element, and with nothing stored the result is [0]. Example: "120|80|" gives
	/// "120", "80" and an empty last piece, so the result is [120, 80].
	/// </summary>
	public static List<int> ScoreHistory{
		get{
			List<int> arr = new List<int>();
			string read = PlayerPrefs.GetString("scoreHistory");
			string[] readArr = read.Split("|"[0]);
			for(int i=0;i<readArr.Length;i++){
				int tempInt=0;
				if(MT.StringNotNull(readArr[i]) && int.TryParse(readArr[i],out tempInt))
					arr.Add(tempInt);
			}
			if(arr.Count==0)
				arr.Add(0);
			
			return arr;
		}
	}
	
	/// <summary>
	/// Stores the score only when it is strictly greater than the current head, then rewrites the
	/// whole list with a trailing "|", so the list stays descending with the best first. Example:
	/// history [120, 80] and score 150 write "150|120|80|", while 120 or 100 write nothing. With no
	/// history the [0] placeholder is written too, so a first score of 5 stores "5|0|".
	/// </summary>
	public static void ScoreHistoryInsert(uint score){
		List<int> arr = ScoreHistory;
		if(score>arr[0]){
			arr.Insert(0,(int)score);
			string write="";
			for(int i=0;i<arr.Count;i++)
				write+=arr[i]+"|";
			
			PlayerPrefs.SetString("scoreHistory",write);
		}
	}
	
	/// <summary>
	/// FirstRun
	/// </summary>
	public static bool FirstRunEver{
		// Returns false only once the stored SessionsPlayed or the in-memory LevelPlayed exceeds
		// 1. Values of 0 or 1 for both give true.
		get{
			if(SessionsPlayed>1 || LevelPlayed>1){
				return false;
			}
			return true;
		}
	}

	public static GameState State;

	/// <summary>
	/// Stored as 1 or 0. Any other stored value, or a missing key, reads as false.
	/// </summary>
	public static bool IOSisLive{
		get{
			if(PlayerPrefs.GetInt("IOSisLive")==1){
				return true;
			}
			return false;
		}set{
			if(value){
				PlayerPrefs.SetInt("IOSisLive",1);
			}else{
				PlayerPrefs.SetInt("IOSisLive",0);
			}
		}
	}

	public static int LevelPlayed;
	public static bool isOnIOS;
	public static string Today;
	public static string Lastday{
		get{
			return PlayerPrefs.GetString("Lastday");
		}set{
			PlayerPrefs.SetString("Lastday",value);
		}
	}

	public static int PlayDays{
		get{
			return PlayerPrefs.GetInt("PlayDays");
		}set{
			PlayerPrefs.SetInt("PlayDays",value);
		}
	}
	
	public static int SessionsPlayed{
		get{
			return PlayerPrefs.GetInt("SessionsPlayed");
		}set{
			PlayerPrefs.SetInt("SessionsPlayed",value);
		}
	}
	
	public static int LevelPlayedAbs{
		get{
			return PlayerPrefs.GetInt("LevelPlayedAbs");
		}set{
			PlayerPrefs.SetInt("LevelPlayedAbs",value);
		}
	}
	
	public static int StepsTakenAbs{
		get{
			return PlayerPrefs.GetInt("StepsTakenAbs");
		}set{
			PlayerPrefs.SetInt("StepsTakenAbs",value);
		}
	}
	public static int StepsTakenLevel;

	public static bool LastTimeHasBreakThrough;
	public static int TimesWalkedDistanceA;
	public static int TimesWalkedDistanceB;
	public static int TimesWalkedDistanceC;

	/// <summary>
	/// This key has no Abs suffix, unlike the other totals, so it must stay as written to keep
	/// existing saves readable.
	/// </summary>
	public static int ObstaclesCrossedAbs{
		get{
			return PlayerPrefs.GetInt("ObstaclesCrossed");
		}set{
			PlayerPrefs.SetInt("ObstaclesCrossed",value);
		}
	}
	public static int ObstaclesCrossedLevel;

	public static int TrippedTimesAbs{
		get{
			return PlayerPrefs.GetInt("TrippedTimesAbs");
		}set{
			PlayerPrefs.SetInt("TrippedTimesAbs",value);
		}
	}

	public static int FootBallScoredAbs{
		get{
			return PlayerPrefs.GetInt("FootBallScoredAbs");
		}set{
			PlayerPrefs.SetInt("FootBallScoredAbs",value);
		}
	}

	public static int HasProgressCount{
		get{
			return PlayerPrefs.GetInt("HasProgressCount");
		}set{
			PlayerPrefs.SetInt("HasProgressCount",value);
		}
	}

	public static int HasBreakThroughCount{
		get{
			return PlayerPrefs.GetInt("HasBreakThroughCount");
		}set{
			PlayerPrefs.SetInt("HasBreakThroughCount",value);
		}
	}

	public static int SweetTreatsAbs{
		get{
			return PlayerPrefs.GetInt("SweetTreatsAbs");
		}set{
			PlayerPrefs.SetInt("SweetTreatsAbs",value);
		}
	}

	public static List<AAchievementChecker> curAchievementChecker = new List<AAchievementChecker>();

	public static void Toast(ToastType gType,float gDuration,string gMessage){
		CurToast = new AToast(gType,gDuration,gMessage);
	}

	public static void CheckAchievement(int gKey,float gValue){
		curAchievementChecker.Add(new AAchievementChecker(gKey,gValue));
	}

	/// <summary>
	/// MCToast treats this as an Overide toast with empty text and zero duration. It drops its
	/// queue, shows the empty text, finds nothing left on the next check, and fades out.
	/// </summary>
	public static void ClearToast(){
		CurToast = new AToast(ToastType.Overide,0,string.Empty);
	}

	public static GameMode GameMode = GameMode.Adventure;
	public static int LevelAdResumeIn;
	public static int AdDisabledIn;
	public static bool canTurnOffAd{
		get{
			if(AdDisabledIn == 0){
				return false;
			}else{
				return true;
			}
		}set{

		}
	}

	public static float disLast{
		get{
			return PlayerPrefs.GetFloat("disLast");
		}set{
			PlayerPrefs.SetFloat("disLast",value);
		}
	}

	public static float disEarlier{
		get{
			return PlayerPrefs.GetFloat("disEarlier");
		}set{
			PlayerPrefs.SetFloat("disEarlier",value);
		}
	}

	public static float disHighest{
		get{
			return PlayerPrefs.GetFloat("disHighest");
		}set{
			// Writes only when the new value is larger than the stored one. Assigning a smaller
			// distance is ignored, so the key keeps the maximum.
			if(value > PlayerPrefs.GetFloat("disHighest")){
				PlayerPrefs.SetFloat("disHighest",value);
			}
		}
	}

	public static SelfPromoGame selfPromoGameA;
	public static SelfPromoGame selfPromoGameB;

}

public class SelfPromoGame{
	public string spName;
	public string spTagLine;
	public string spImg;
	public string spLink;
	public Texture2D spImgTex;
}
