/*
 * Renders one achievement row inside a rearranging container: OnReArrange reads progress and
 * completion from PlayerPrefs, formats the label as done or in progress and, in landscape, lays
 * the icon and label side by side. Completed rows show a button that shares the achievement on
 * Facebook.
 */
using Facebook;
using UnityEngine;

public class MCAchievementItem : MContainer {
	
	public float curValue = 0;
	public bool displayAsPercent = false;
	public bool iconPixelPerfect = false;
	public bool isDone = false;
	
	public GameObject buttBrag;
	
	public UISprite icon;

	/// <summary>
	/// Looks up the child on each access and returns null when it is absent.
	/// </summary>
	public UILabel label {
		get {
			if(transform.FindChild("Label") != null) {
				return transform.FindChild("Label").GetComponent<UILabel>();
			} else {
				return null;
			}
		}
	}
	
	public Collider collie {
		get {
			return gameObject.GetComponent<Collider>();
		}
	}
	public UISprite bg {
		get {
			if(transform.FindChild("bg") != null) {
				return transform.FindChild("bg").GetComponent<UISprite>();
			} else {
				return null;
			}
		}
	}
	
	public int aKey = 0;
	public string aName;
	public string aDescription;
	public float aGoalValue = 0;
	public bool ShowProgress = false;
	
	/// <summary>
	/// Rounded percentage of the goal: a curValue of 3 with a goal of 4 gives 75.
	/// </summary>
	public string aPercent {
		get {
			return Mathf.RoundToInt ((curValue / aGoalValue) * 100).ToString ();
		}
	}
	
	protected override void OnReArrange () {
		ReadAchievement();
		
		string curAchiProgress = string.Empty;
		
		// Spacific resize for achievement page
		if(icon == null && transform.FindChild("icon") != null) {
			icon = transform.FindChild("icon").GetComponent<UISprite>();
		}

		if(isDone) {
			buttBrag.SetActive(true);
			icon.alpha = 1;
			label.text = MT.LbFormat("b", aName) + MT.LbFormat("80,sup", "\n\n" + aDescription);
			MCButton comButtBrag = buttBrag.GetComponent<MCButton>();
			// The share button and its label take 30 percent of the row width.
			comButtBrag.wg.width = Mathf.RoundToInt(wg.width * 0.3f);
			comButtBrag.label.width = comButtBrag.wg.width;
		} else {
			buttBrag.SetActive(false);
			icon.alpha = 0.3f;
			// Progress text is appended only when ShowProgress is set, either as a percentage or
			// as value over goal.
			if(ShowProgress) {
				if(displayAsPercent) {
					curAchiProgress = "   (" + aPercent + "%)";
				} else {
					curAchiProgress = "   (" + curValue + "/" + aGoalValue + ")";
				}
			}
		
			label.text = MT.LbFormat("a7", aName + curAchiProgress + "\n\n" + MT.LbFormat("sup", aDescription));
		}
		
		
		// In landscape the icon gets a column of 20 percent of the width and is scaled to 80
		// percent of the smaller limit, the row height or that column. For a 500 by 80 row the
		// column is 100, which is wider than 80, so the icon is scaled to 64 high.
		if(!wgPortrait) {
			int basicWidth = Mathf.FloorToInt(wg.width * 0.2f);
			float scaleVal = 1;
			
			icon.MakePixelPerfect();
			
			if(basicWidth > wg.height) {
				scaleVal = (wg.height * 0.8f) / icon.height;
			} else {
				scaleVal = (basicWidth * 0.8f) / icon.width;
			}
			
			icon.width = Mathf.FloorToInt(icon.width * scaleVal);
			icon.height = Mathf.FloorToInt(icon.height * scaleVal);
				
			MT.VecPos2(icon.transform, (basicWidth * 0.5f), wg.height * -0.5f);
			
			// The label fills the rest: 0.98 times 500 minus 100 is 390, and the row height
			// becomes the label's height plus 46.
			label.width = Mathf.FloorToInt(wg.width * 0.98f - basicWidth);
			
			wg.height = label.height + 46;
			
			// The icon sits at half the column width, so doubling its x gives the column edge; the
			// label is centred after it, at 100 plus 195, or 295, in the example.
			MT.VecPos2(label.transform, Mathf.CeilToInt(icon.transform.localPosition.x * 2 + label.width * 0.5f), wg.height * -0.5f);
			
			if(iconPixelPerfect) icon.MakePixelPerfect();
		}
	}
	
	public void ReadAchievement() {
		// The achievement counts as done only when the stored flag is exactly 1; WriteAchievement
		// saves the value but never that flag.
		curValue = PlayerPrefs.GetFloat("Achevement" + aKey);
		isDone = (PlayerPrefs.GetFloat("AchevementDone" + aKey) == 1);
	}
	
	public void WriteAchievement() {
		PlayerPrefs.SetFloat("Achevement" + aKey, curValue);
	}
	
	public void BragOnFacebook() {
		if (!FB.IsLoggedIn) {
	        FB.Login ("email", ExecuteBragOnFacebook);
	    } else {
	        ExecuteBragOnFacebook (null);
	    }
	}
	
	void ExecuteBragOnFacebook (FBResult result) {
		FB.Feed (string.Empty, MA.UrlBrag , 
		         "I got the achievement " + aName + " in " + MA.AppName + " !", MA.BragCaption,
		         aDescription, MA.UrlBragIMG, 
		         string.Empty, string.Empty, string.Empty, string.Empty,
		         null,
		         BragCallback);
	}
	
	private void BragCallback(FBResult response) {
		Debug.Log (response.Text);
	}
}
