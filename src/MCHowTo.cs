/*
 * Shows a help panel that pauses the game with Time.timeScale 0 and pages through MA.LabelHowTo.
 * The closing tween's finish hides the panel and sets timeScale back to 1, and tweenForOpen tells
 * DoneTween which way the tween ran.
 */
using UnityEngine;

public class MCHowTo : MonoBehaviour {

	public GameObject uiGr;
	public MCGrid rootGrid;
	public UILabel lbMessage;
	public UITweener tw;
	private bool tweenForOpen;

	public int howToIndex;

	// Use this for initialization
	void Start () {
		rootGrid.ReArrange();
		HideHowTo();
	}

	public void ShowHowTo(){
		Time.timeScale = 0;
		// Starting at -1 makes the first NextHowTo show entry 0.
		howToIndex = -1;
		NextHowTo();
		uiGr.SetActive(true);
		rootGrid.ReArrange();
		EventDelegate.Add(tw.onFinished, DoneTween, false);
		tweenForOpen = true;
		tw.Play(true);
	}

	private void DoneTween(){
		if(tweenForOpen)
			rootGrid.ReArrange();
		else{
			uiGr.SetActive(false);
			Time.timeScale = 1;
		}
	}

	public void HideHowTo(){
		EventDelegate.Add(tw.onFinished, DoneTween, false);
		tweenForOpen = false;
		tw.Play(false);
	}

	public void NextHowTo(){
		if(howToIndex<MA.LabelHowTo.Length-1){
			howToIndex+=1;
			lbMessage.text = MA.LabelHowTo[howToIndex];
			rootGrid.ReArrange();
		}else{
			HideHowTo();
		}
	}
}
