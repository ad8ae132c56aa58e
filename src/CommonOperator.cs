/*
 * Drives a level's life cycle: Start initializes gameplay and the play counters, Score updates the
 * running total and its label, LevelOver records the score and schedules the game-over screen, and
 * the restart methods reset state before loading a scene. It also opens store and promotion links
 * and turns ads off for a number of levels.
 */
using UnityEngine;

public class CommonOperator : MonoBehaviour {
	public CommonLevelOver comLevelOver;
	public CommonMenus comGui;
	public MCHowTo howTo;
	public GamePlay gamePlay;
	public UILabel	lbCurScore;
	
	public bool editorLoadInitScene = false;
	public bool playerPrefsDeleteAll = false;
	
	/// <summary>
	/// Looks up the tagged object on every read; assigned values are ignored.
	/// </summary>
	public CommonInitialize comInit {
		get {
			return GameObject.FindGameObjectWithTag("CommonInit").GetComponent<CommonInitialize>();
		}
		set {
		}
	}
	
	void OnApplicationQuit() {
		if(playerPrefsDeleteAll) {
			PlayerPrefs.DeleteAll();
		}
	}
	
	void Start () {
		if(editorLoadInitScene) {
			// Only in the editor does this redirect to the init scene, and only when that scene
			// has not run yet.
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
				if(!MA.SceneInitDone) Application.LoadLevel(MA.SceneInit);
			}
		}
		
		gamePlay.PlayInit();
		
		MA.LevelPlayed++;
		if(MA.FirstRunSession)
			MA.SessionsPlayed++;
		
		if(MA.FirstRunEver) howTo.ShowHowTo();
	}
	
	public void Score(uint gScore) {
		MA.Score = MA.Score + gScore;
		
		if(MA.Score < 0) {
			lbCurScore.color = Color.red;
		} else {
			lbCurScore.color = Color.white;
		}
		
		lbCurScore.text = MT.ScoreToDisplayString (MA.Score);
	}
	
	public void LevelOver() {
		
		if(MA.Score > MA.ScoreHistory[0]) MA.NewHighScoreAnim = true;
		MA.ScoreHistoryInsert(MA.Score);
		
		// Invoke waits 2 seconds of scaled time; the check keeps repeated calls from queuing a
		// second display.
		if(!comLevelOver.IsInvoking("ShowGameOverUI"))
		comLevelOver.Invoke("ShowGameOverUI", 2);
	}
	
	public void RestartLevel() {
		// Undoes the freeze set by the menu before the scene reloads.
		Time.timeScale = 1;
		
		gamePlay.ReStart();
		MA.State = GameState.Playing;
		
		MA.FirstRunSession = false;
		MA.Reset();
		Application.LoadLevel(1);
	}
	
	public void RestartGame() {
		gamePlay.ReStart();
		
		MA.FirstRunSession = false;
		MA.Reset();
		Application.LoadLevel(MA.SceneInit);
	}
	
	public void GameOverContinue() {
		
		MA.FirstRunSession = false;
		MA.Reset();
		print (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> do GameOver Continue stuffs");
	}
	
	public void MoreGames() {
		Application.OpenURL(MA.UrlMoreGames);
	}
	
	public void RateApp() {
		if(comInit.storeType == StoreType.GPlay) {
			Application.OpenURL(MA.UrlRateGoogle);
		} else if(comInit.storeType == StoreType.AMZ) {
			Application.OpenURL(MA.UrlRateAmz);
		} else if(comInit.storeType == StoreType.IOS) {
			Application.OpenURL(MA.UrlRateApple);
		}
	}
	
	public void DisableAd() {
		// Ads resume a set number of levels later: with LevelPlayedAbs at 12 and AdDisabledIn at
		// 5, the resume level is 17.
		MA.LevelAdResumeIn = MA.LevelPlayedAbs + MA.AdDisabledIn;
		AdMob.destroyBanner();
		MA.CurPrompt = new APrompt("Ads have been disabled for a while :)", "We know it's annoying, please understand that we need to make a living");
	}
}
