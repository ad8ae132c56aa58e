/*
 * Runs the pause menu and its score tabs: ShowMenu freezes time and plays the menu tween forward,
 * HideMenu plays it back, and DoneTweenMenu finishes either direction depending on
 * tweenMenuForOpen. The global and Facebook tabs load lazily: a Show call clears old rows and sets
 * comState, then LateUpdate counts down a frame delay, fetches up to 50 records, spawns one
 * CommonScoreItem per record and marks the tab loaded. The Facebook path chains login, a name
 * request and a friends request before it enters FBGet. PostScore records the current score and
 * submits it either under a typed nickname or under the Facebook ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ITGS.Gaming;
using Record = ITGS.Gaming.Scores.Record;
using RecordID = ITGS.Gaming.Scores.RecordID;
using RecordIDTypes = ITGS.Gaming.Scores.RecordIDTypes;
using OrderTypes = ITGS.Gaming.Scores.OrderTypes;
using SubmitResult = ITGS.Gaming.Scores.SubmitResult;
using UnityEngine;

public class CommonMenus : MonoBehaviour {
	/// <summary>
	/// Selects what LateUpdate does each frame; both fetch states return to Idle once their rows
	/// are built.
	/// </summary>
	public enum CommonState {
		Idle = 0,
		GlobalGet,
		FBGet
	}

	public CommonMusic comMusic;
	public CommonOperator comOp;

	/// <summary>
	/// Set after a tab's rows are built so that reopening the tab only rearranges it; RefreshData
	/// and PostScore clear them to force a new fetch.
	/// </summary>
	public bool loadedGlobal = false;
	public bool loadedFB = false;

	public List<CommonScoreItem> allGblEntity = new List<CommonScoreItem>();
	public List<CommonScoreItem> allFBEntity = new List<CommonScoreItem>();
		
	public CommonState comState;
	/// <summary>
	/// Number of LateUpdate calls to skip before fetching; ShowTabGlobal overwrites it with 8 and
	/// FBcbkFriends with 4 before each fetch.
	/// </summary>
	private int framesDelayGlobal = 2;
	private int framesDelayFB = 2;

	public CommonOperator op;
	public GameObject uiGrMenu;
	public GameObject buttHideMenu;
	public UIToggle generalToggle;
	/// <summary>
	/// Start shows these only when MA.IOSisLive is set or the game is not on iOS.
	/// </summary>
	public GameObject[] iosLiveDependends;
	public GameObject buttDisableAds;


	public UITweener twMenu;
	/// <summary>
	/// Tells DoneTweenMenu whether the tween that just finished was opening or closing the menu.
	/// </summary>
	private bool tweenMenuForOpen = false;

	public CommonLevelOver	comLevelOver;
	public GameObject uiGrToast;
	
	public UIPanel panelMenus;
	public GameObject[] otherTabs;
	public GameObject generalTab;

	public UILabel lbHighScore;
	public UILabel lbHighScoreList;
	
	public GameObject gblPrefab;
	public GameObject gblParent;
	public UILabel lbGblRank;

	public GameObject fbPrefab;
	public GameObject fbParent;
	public GameObject[] objsFB;
	public GameObject[] objNonFB;
	public UILabel lbFBNameA;
	public UILabel lbFBNameB;
	/// <summary>
	/// Facebook IDs of the player's friends plus the player, filled by FBcbkFriends and passed to
	/// the FBGet request.
	/// </summary>
	private List<RecordID> fbDataList = new List<RecordID>() { };
	
	public UIInput inputName;
	
	/// <summary>
	/// Starting with the menu closing hides it from the first frame and also applies the stored
	/// music and sound settings.
	/// </summary>
	void Start () {
		HideMenu();
		
		bool canShowToggles = MA.IOSisLive || !MA.isOnIOS;
		
		for (int i = 0; i < iosLiveDependends.Length; i++) {
			iosLiveDependends[i].SetActive(canShowToggles);
		}
	}
	
	public void ShowMenu() {
		// Time stays frozen until the closing branch of DoneTweenMenu sets it back to 1.
		Time.timeScale = 0;
		
		
		
		buttDisableAds.SetActive(MA.canTurnOffAd);
		
		uiGrMenu.SetActive(true);
		EventDelegate.Add(twMenu.onFinished, DoneTweenMenu);
		tweenMenuForOpen = true;
		twMenu.Play(true);
		
		// A level-over state is left as it is; only an active game is marked paused, so closing
		// the menu resumes only that case.
		if(MA.State == GameState.LevelOver) {
			
		} else if(MA.State == GameState.Playing) {
			MA.State = GameState.Paused;
		}
	}
	
	void DoneTweenMenu () {
		
		
		// The opening branch clears competing overlays, pauses music, requests an ad banner and
		// resets the menu to the general tab.
		if(tweenMenuForOpen) {
			
			// Force hide level over screen;
			if(comLevelOver.uiGrGameOver.activeInHierarchy) {
				comLevelOver.HideGameOverUI ();
			}
			
			// Force hide any toast
			uiGrToast.SetActive(false);
			
			//Rearrange menu UI just to be sure
			uiGrMenu.BroadcastMessage("ReArrangeRootOnly");
			
			comMusic.Pause();
			
			MA.SignalCreateAdBanner = true;
			
			panelMenus.alpha = 1;
			
			comOp.gamePlay.GameModeObjDisabling();
			
			// Show first tab
			generalToggle.value = true;
			for (int i = 0; i < otherTabs.Length; i++) {
				otherTabs[i].SetActive(false);
			}
			generalTab.SetActive(true);
			
		} else {
			// The closing branch resumes a paused game, restores time and music, and asks for the
			// banner to be destroyed only while playing.
			if(MA.State == GameState.Paused) {
				MA.State = GameState.Playing;
			}
			
			uiGrMenu.SetActive(false);
			
			Time.timeScale = 1;
			
			comMusic.UnPause();
			
			if(comOp.comInit && MA.State == GameState.Playing) MA.SignalDestroyAdBanner = true;
		}
	}
	
	public void HideMenu() {
		// Reading the settings here makes changes made in the menu take effect as it closes.
		ApplySettings();
		EventDelegate.Add(twMenu.onFinished, DoneTweenMenu);
		tweenMenuForOpen = false;
		twMenu.Play(false);
	}
	
	public void ApplySettings() {
		// Missing keys read as 0, so music and sound stay off until a 1 is stored.
		MA.CanMusic = (PlayerPrefs.GetInt("music") == 1);
		MA.CanSound = (PlayerPrefs.GetInt("sound") == 1);
	}
	
	public void ShowTabDevice() {
		// Lists every non-zero history entry under the heading; index 0 is read as the best score,
		// both here and in PostScore.
		lbHighScoreList.text = MA.LabelHighscoreList + "\n";
		
		int[] history = new int[MA.ScoreHistory.Count];
		MA.ScoreHistory.CopyTo(history);
		
		for (int i = 0; i < history.Length; i++) {
			if(history[i] != 0) {
				lbHighScoreList.text += "    " + MT.ScoreToDisplayString((uint)history[i]) + "\n";
			}
		}
		
		lbHighScore.text = "[sup]" + MA.LabelHighscore + "[/sup]\n" + MT.ScoreToDisplayString((uint)history[0]);
		
		// UI rearrange quick fix
		uiGrMenu.BroadcastMessage("ReArrangeRootOnly");
	}
	
	public void ShowTabGlobal() {
		
		CheckFBUI();
		
		// When not loaded, old rows are destroyed, the template is shown and LateUpdate fetches
		// after 8 frames; when loaded, the template is just hidden and the list rearranged.
		if(!loadedGlobal) {
			// Clean up
			foreach (CommonScoreItem comScore in allGblEntity) {
				Destroy(comScore.gameObject);
			}
			allGblEntity.Clear();
			
			// Populate
			gblPrefab.SetActive(true);
			gblParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
			framesDelayGlobal = 8;
			comState = CommonState.GlobalGet;
		} else {
			gblPrefab.SetActive(false);
			gblParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	public void ShowTabFB() {
		
		CheckFBUI();
		
		if(!loadedFB) {
			// Clean up
			foreach (CommonScoreItem comScore in allFBEntity) {
				Destroy(comScore.gameObject);
			}
			allFBEntity.Clear();
			
			// When not logged in, no fetch starts, and CheckFBUI has already shown the
			// non-Facebook objects instead.
			if(FB.IsLoggedIn) {
				fbPrefab.SetActive(true);
				FBLogin ();
			}
			fbParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
		} else {
			fbPrefab.SetActive(false);
			fbParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void LateUpdate() {
		switch (comState) {
			case CommonState.Idle:
				return;
			case CommonState.GlobalGet:
				if(framesDelayGlobal > 0) {
					framesDelayGlobal--;
					return;
				}
				
				// Up to 50 records of the local ID type, highest first.
				Record[] globalList = Scores.RequestByType (RecordIDTypes.Local, 50, OrderTypes.Highest);

				foreach (Record record in globalList) {
					CommonScoreItem comScore = NGUITools.AddChild(gblParent, gblPrefab).GetComponent<CommonScoreItem>();
					comScore.gameObject.SetActive(true);
					allGblEntity.Add (comScore);
					comScore.dbRef = record;
					comScore.UpdateDisplay();
					// Row names are zz plus Rank + 6, padded to two digits, so they compare in
					// rank order as text below 100: rank 3 gives zz09 and rank 4 gives zz10.
					string listName= ((record.Rank + 6) < 10)? "zz0" : "zz";
					comScore.gameObject.name = listName + (record.Rank + 6);
			   }
				
				// The label shows where the current run's score would place among the highest
				// scores.
				lbGblRank.text = MA.LabelGlobalRank(Scores.RequestRank(MA.Score, OrderTypes.Highest));
				
				// UI Thingies
				gblPrefab.SetActive(false);
				gblParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
				
				loadedGlobal = true;
				
				comState = CommonState.Idle;
				break;
			case CommonState.FBGet:
				
				if(framesDelayFB > 0) {
					framesDelayFB--;
					return;
				}
				
				// Builds rows the same way as the global case, but only for the IDs gathered in
				// fbDataList.
				Record[] fbList = Scores.RequestByID (fbDataList.ToArray (), 50U, OrderTypes.Highest);

				foreach (Record record in fbList) {
					CommonScoreItem comScore = NGUITools.AddChild(fbParent, fbPrefab).GetComponent<CommonScoreItem>();
					comScore.gameObject.SetActive(true);
					allFBEntity.Add (comScore);
					comScore.dbRef = record;
					comScore.UpdateDisplay();
					
					string listName= ((record.Rank + 6) < 10)? "zz0" : "zz";
					comScore.gameObject.name = listName + (record.Rank + 6);
				}
				
				// UI Thingies
				fbPrefab.SetActive(false);
				fbParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
				
				loadedFB = true;
				
				comState = CommonState.Idle;
				break;
			default:
				break;
			}
	}
	
	public void RefreshData() {
		// Both flags are cleared, but only tabs currently in the hierarchy reload now; any other
		// tab reloads when it is next shown.
		loadedGlobal = loadedFB = false;
		if(gblParent.activeInHierarchy) ShowTabGlobal();
		if(fbParent.activeInHierarchy) ShowTabFB();
	}

	
	/// <summary>
	/// objsFB and objNonFB are always set to opposite states, then any visible list is rearranged
	/// to the new layout.
	/// </summary>
	public void CheckFBUI() {
		if (FB.IsLoggedIn) {
			foreach (GameObject go in objsFB) {
				go.SetActive (true);
			}
			foreach (GameObject go in objNonFB) {
				go.SetActive (false);
			}
		} else {
			foreach (GameObject go in objsFB) {
				go.SetActive (false);
			}
			foreach (GameObject go in objNonFB) {
				go.SetActive (true);
			}
		}
		
		if(fbParent.activeInHierarchy) fbParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
		if(gblParent.activeInHierarchy) gblParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Either way the chain continues in FBcbkLogin, which gets null when a session already exists.
	/// </summary>
	public void FBLogin() {
		if (!FB.IsLoggedIn) {
			FB.Login ("user_friends", FBcbkLogin);
		} else {
			FBcbkLogin (null);
		}
	}
	
	void FBcbkLogin(FBResult result) {
		if (!FB.IsLoggedIn) {
			
		} else if (FB.IsLoggedIn) {
			
			// Fetches the player's name and ID; the rest of the chain runs in FBcbkName.
			FB.API ("me?fields=name", Facebook.HttpMethod.GET, FBcbkName);
			
		}
	}

	void FBcbkName(FBResult result) {
		if (result.Error != null) {
			return;
		}
		
		IDictionary dict = Facebook.MiniJSON.Json.Deserialize (result.Text) as IDictionary;
		
		// Stores the name and ID, posts the score under them, then requests the friends list to
		// build the Facebook tab.
		MA.FBName = dict ["name"].ToString ();
		MA.FBID = dict ["id"].ToString ();
		
		lbFBNameA.text = lbFBNameB.text = MA.LabelFBlogOut ;
		
		if (FB.IsLoggedIn) {
			PostScore ();
			CheckFBUI ();
			FB.API ("/me/friends?fields=id,name", Facebook.HttpMethod.GET, FBcbkFriends);
		}
		
	}
	
	void FBcbkFriends(FBResult result) {
		if (result.Error != null) {
			return;
		}
		print (result.Text);		
		var dict = Facebook.MiniJSON.Json.Deserialize (result.Text) as Dictionary<string, object>;

		fbDataList.Clear ();
		// The player's own ID is appended so their score appears among their friends; the FB fetch
		// then starts after 4 frames.
		fbDataList = new List<RecordID> (RecordID.FromFacebookData (dict ["data"]));

		fbDataList.Add (new RecordID (MA.FBID, RecordIDTypes.Facebook));

		framesDelayFB = 4;
		comState = CommonState.FBGet;
	}
	
	public void FBlogOut() {
		// Clearing both values sends the next PostScore down the anonymous branch unless a session
		// is still logged in.
		MA.FBName = string.Empty;
		MA.FBID = string.Empty;
		FB.Logout();
		foreach (CommonScoreItem comScore in allFBEntity) {
			Destroy(comScore.gameObject);
		}
		allFBEntity.Clear();
		CheckFBUI();
	}
	
	public void BragOnFacebook() {
		if (!FB.IsLoggedIn) {
			FB.Login ("email", ExecuteBragOnFacebook);
		} else {
			ExecuteBragOnFacebook (null);
		}
	}

	void ExecuteBragOnFacebook (FBResult result) {
		
		string highScore = string.Empty;
		
		// The description is passed only when a best score above zero exists; otherwise it stays
		// empty.
		if(MA.ScoreHistory[0] > 0) highScore = MA.BragDescription ;
		FB.Feed (string.Empty, MA.UrlBrag , MA.BragName, MA.BragCaption,
		         highScore, MA.UrlBragIMG, 
		         string.Empty, string.Empty, string.Empty, string.Empty,
		         null,
		         BragCallback);
	}
	
	private void BragCallback(FBResult response) {
		print (response.Text);
		
		// Any response text without "cancelled" counts as a share and reports 1 toward achievement
		// key 8.
		if(!response.Text.Contains("cancelled")) {
			MA.CheckAchievement(8, 1);
		}
	}
	
	
	public void ChallengeFriends() {
		if (!FB.IsLoggedIn) {
			FB.Login ("email", ExecuteChallengeFriends);
		} else {
			ExecuteChallengeFriends (null);
		}
	}
	
	void ExecuteChallengeFriends (FBResult result) {
		string title = MA.ChallengePickerTitle;
		string message = MA.ChallengePickerMessage;
		string data = "{}";
		string toIDs = string.Empty; // default all
		int? maxRecipients = 10;
		
		// An empty toIDs gives a null recipient list, which leaves the choice to the request
		// dialog, with at most 10 recipients.
		string[] to = toIDs == string.Empty ? null : toIDs.Split(',');
		
		FB.AppRequest (
			message,
			null,
			null,
			to,
			maxRecipients,
			data,
			title,
			ChallengeCallback
			);
	}
	
	private void ChallengeCallback(FBResult response) {
		print (response.Text);
		
		if(!response.Text.Contains("cancelled")) {
			MA.CheckAchievement(9, 1);
		}
	}
	
	public void PostScore() {
		
		// A run that beats the stored best is inserted into history first, so the submit below
		// sends the new best.
		if(MA.Score > MA.ScoreHistory[0]) {
			MA.NewHighScoreAnim = true;
			MA.ScoreHistoryInsert(MA.Score);
		}
		
		SubmitResult[] myResult = new SubmitResult[1];
		
		// The anonymous submit runs only when there is no Facebook session, name or ID; any one of
		// these sends the score under the Facebook ID.
		if(!FB.IsLoggedIn && string.IsNullOrEmpty (MA.FBName ) && string.IsNullOrEmpty (MA.FBID ) ) {
			// basic / anon
			if(!string.IsNullOrEmpty(inputName.value) && inputName.value != "NICK NAME") {
				myResult[0] = Scores.Submit(inputName.value, (uint)MA.ScoreHistory[0]);
				// My name was valid, update
				if(myResult[0].Successed) {
					gblParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
					fbParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
				}
			} else {
				MA.CurToast = new AToast(ToastType.Overide, 2, MA.LabelNickNamePrompt);
				
				inputName.isSelected = true;
			}
		} else {
			
			RecordID[] idFb = new RecordID[1];
			idFb[0].Type = RecordIDTypes.Facebook;
			idFb[0].Value = MA.FBID ;
			// FB user, submit their score
			myResult = Scores.Submit(MA.FBName , (uint)MA.ScoreHistory[0], idFb);
			if(myResult[0].Successed) {
				gblParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
				fbParent.SendMessage("ReArrange", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// A visible global tab is reloaded so that the submitted score shows.
		if(gblParent.activeInHierarchy) {
			loadedGlobal = false;
			ShowTabGlobal();
		}
	}
}
