/*
 * Shows one leaderboard row from a score record, and loads the owner's profile picture when the
 * record has an ID.
 */
using UnityEngine;
using System.Collections;
using Record = ITGS.Gaming.Scores.Record;


public class CommonScoreItem : MonoBehaviour {
	
	public bool isFB = false;
	
	public UILabel lbScore;
	public UILabel lbName;
	public UITexture img;
	public bool imgLoaded = false;
	
	public Record dbRef;
	
	public void UpdateDisplay() {
		lbScore.text = MT.ScoreToDisplayString(dbRef.Score);
		lbName.text = "    " + dbRef.Nickname;
		
		// Coroutines only start on active objects, so inactive rows wait for OnEnable to try
		// again.
		if(!imgLoaded && img && !string.IsNullOrEmpty (dbRef.ID.Value) && gameObject.activeInHierarchy) {
			StartCoroutine(UserImage());
		}
			
	}
	
	IEnumerator UserImage() {
		// Requests a 64 by 64 profile picture from the Facebook Graph API for the record's ID.
		var www = new WWW ("https://graph.facebook.com/" + dbRef.ID.Value + "/picture?width=64&height=64");
		
		var picture = new Texture2D (64, 64, TextureFormat.ETC_RGB4, false);
		
		yield return www;
		// On failure imgLoaded stays false, so the next enable retries; on success UpdateDisplay
		// refreshes the row without starting another load.
		if (www.error == null) {
			www.LoadImageIntoTexture(picture);
			img.mainTexture = picture;
			img.MakePixelPerfect();
			imgLoaded = true;
		}
		
		if(imgLoaded) UpdateDisplay();
	}
	
	void OnEnable() {
		if(!imgLoaded && img && !string.IsNullOrEmpty (dbRef.ID.Value) && gameObject.activeInHierarchy) {
			StartCoroutine(UserImage());
		}
	}
}
