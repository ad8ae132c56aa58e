/*
 * Shows a two-game promotion panel: Start hides it and registers this instance in MA.comSelfPromo,
 * ShowSelfPromo freezes time and fills each slot whose data is present, and HideSelfPromo or
 * either link button closes it and restores time.
 */
using UnityEngine;

public class CommonSelfPromo : MonoBehaviour {
	
	public UILabel lbA;
	public UILabel lbB;
	public UITexture texA;
	public UITexture texB;
	public Texture2D defaultTexture;
	public UITweener twUiGr;
	
	public bool testSelfPromo = false;
	
	void Start () {
		twUiGr.gameObject.SetActive(false);

		MA.comSelfPromo = this;
	}
	
	public void ShowSelfPromo () {
		
		Time.timeScale = 0;
		
		if(MA.selfPromoGameA != null)  {
			
			lbA.text = "[b]" + MA.selfPromoGameA.spName + "[/b]" + "\n" + "[sub]" + MA.selfPromoGameA.spTagLine ;
			
			// Falls back to defaultTexture when the promo image has not been set.
			if(MA.selfPromoGameA.spImgTex != null) {
				texA.mainTexture = MA.selfPromoGameA.spImgTex;
			} else {
				texA.mainTexture = defaultTexture;
			}
			
		}
		
		if(MA.selfPromoGameB != null) {
			
			lbB.text = "[b]" + MA.selfPromoGameB.spName + "[/b]" + "\n" + "[sub]" + MA.selfPromoGameB.spTagLine ;
			
			if(MA.selfPromoGameB.spImgTex != null) {
				texB.mainTexture = MA.selfPromoGameB.spImgTex;
			} else {
				texB.mainTexture = defaultTexture;
			}
		}
		
		twUiGr.gameObject.SetActive(true);
		// Reset first so that the tween replays from the start on every show.
		twUiGr.ResetToBeginning();
		twUiGr.PlayForward();
	}
	
	public void HideSelfPromo () {
		twUiGr.gameObject.SetActive(false);
			
		Time.timeScale = 1;
	}
	
	public void OpenURLA () {
		HideSelfPromo ();
		Application.OpenURL (MA.selfPromoGameA.spLink);
	}
	
	public void OpenURLB () {
		HideSelfPromo ();
		Application.OpenURL (MA.selfPromoGameB.spLink);
	}
	
	void Update () {
		// Editor-only test keys: G sets LevelPlayedAbs to 5 and requests an interstitial, and S
		// sets LevelPlayed one past NextPossibleAdInterLevel and SessionsPlayed to 1 before
		// showing one.
		if(testSelfPromo) {
			if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				if(Input.GetKeyUp(KeyCode.G)) {
					MA.LevelPlayedAbs = 5;
					MA.comInit.comAds.RequestAdInterstital();
				}
				
				if(Input.GetKeyUp(KeyCode.S)) {
					MA.LevelPlayed = MA.comInit.comAds.NextPossibleAdInterLevel + 1;
					MA.SessionsPlayed = 1;
					MA.comInit.comAds.ShowAdInterstital();
				}
			}
		}
	}
}
