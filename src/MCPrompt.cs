/*
 * Shows a modal message with a row of generated buttons. A request arrives as an APrompt in
 * MA.CurPrompt, which Update passes to ShowPrompt and then clears. ShowPrompt destroys the
 * previous buttons, clones buttPrefab under buttParent for each choice, wires each onClick, and
 * plays the open tween. The Cancel and OK buttons call HidePrompt, and its tween finish
 * deactivates the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class APrompt{
	public PromptStyle style;
	public string message;
	public string detail;
	public string[] titles;
	public MonoBehaviour[] targets;
	public string[] methods;
	public APrompt(PromptStyle style,string message,string detail,string[] titles,MonoBehaviour[] targets,string[] methods){
		this.style=style;
		this.message = message;
		this.detail = detail;
		this.titles = titles;
		this.targets = targets;
		this.methods = methods;
	}
	/// <summary>
	/// Leaves titles, targets and methods null, which suits only OkAndClose, since CancelAndMethods
	/// indexes all three.
	/// </summary>
	public APrompt(string message,string detail){
		this.style=PromptStyle.OkAndClose;
		this.message = message;
		this.detail = detail;
	}
}

public class MCPrompt : MonoBehaviour {

	public GameObject uiGr;

	public GameObject buttParent;
	public GameObject buttPrefab;

	public MCGrid rootGrid;
	public UILabel lbMessage;
	public UITweener tw;
	private bool tweenForOpen;
	private List<MCButton> allButts = new List<MCButton>();

	// Use this for initialization
	void Start () {
		rootGrid.ReArrange();
		HidePrompt();
	}

	public void ShowPrompt(PromptStyle gStyle,string gMessage,string gDetail,string[] gTitles,MonoBehaviour[] gTargets,string[] gMethods){
		if(MT.StringNotNull(gDetail)){
			gDetail = MT.LbFormat("sub,80",gDetail);
		}
		lbMessage.text = gMessage+"\n"+gDetail;
		for(int i=0;i<allButts.Count;i++){
			Destroy(allButts[i].gameObject);
		}
		allButts.Clear();

		if(gStyle == PromptStyle.CancelAndMethods){
			// Starting at -1 puts the Cancel button first and names the buttons 0 butt, 1 butt and
			// so on, which MCGrid's name sort keeps in order. gTargets and gMethods need at least
			// as many entries as gTitles, because each click calls gMethods[i] by name on
			// gTargets[i].
			for(int i=-1;i<gTitles.Length;i++){
				MCButton butt = NGUITools.AddChild(buttParent,buttPrefab).GetComponent<MCButton>();
				butt.gameObject.name = (i+1).ToString()+" butt";
				butt.gameObject.SetActive(true);
				allButts.Add(butt);
				if(i == -1){
					butt.label.text = MA.LabelButtCancel;
					butt.uiButton.onClick.Add(new EventDelegate(this,"HidePrompt"));
				}else{
					if(i == gTitles.Length-1){
						butt.bg.gameObject.SetActive(false);
					}
					butt.label.text = gTitles[i];
					butt.uiButton.onClick.Add(new EventDelegate(gTargets[i],gMethods[i]));
				}
			}
		}else if(gStyle == PromptStyle.OkAndClose){
			MCButton butt = NGUITools.AddChild(buttParent,buttPrefab).GetComponent<MCButton>();
			butt.gameObject.SetActive(true);
			allButts.Add(butt);
			butt.label.text = "OK";
			butt.uiButton.onClick.Add(new EventDelegate(this,"HidePrompt"));
		}
		// The prefab itself stays inactive; each clone is activated explicitly above.
		buttPrefab.SetActive(false);
		uiGr.SetActive(true);
		rootGrid.ReArrange();
		EventDelegate.Add(tw.onFinished, DoneTween, false);
		tweenForOpen = true;
		tw.Play(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(MA.CurPrompt != null){
			ShowPrompt(MA.CurPrompt.style,MA.CurPrompt.message,MA.CurPrompt.detail,MA.CurPrompt.titles,MA.CurPrompt.targets,MA.CurPrompt.methods);
			MA.CurPrompt = null;
		}
	}

	private void DoneTween(){
		if(tweenForOpen)
			rootGrid.ReArrange();
		else{
			uiGr.SetActive(false);
		}
	}

	public void HidePrompt(){
		EventDelegate.Add(tw.onFinished, DoneTween, false);
		tweenForOpen = false;
		tw.Play(false);
	}
}
