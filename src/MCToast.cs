/*
 * Shows messages one at a time in a single label. Requests arrive through MA.CurToast and are
 * consumed in Update. While toasting, the label fades in, and once the current message's time is
 * up the next queued entry is shown. When no entry remains, the label fades out and is
 * deactivated. Shown entries are not removed; their text is replaced with "none".
 */
using UnityEngine;
using System.Collections.Generic;

public class AToast{
	public ToastType type;
	public float durration;
	public string message;
	public AToast(ToastType type,float durration,string message){
		this.type = type;
		this.durration = durration;
		this.message = message;
	}
}

public class MCToast : MonoBehaviour {

	public UIWidget wholeBG;
	private TweenPosition twPos;
	public UILabel labelToast;
	public UISprite bgToast;

	public bool isToasting;
	/// <summary>
	/// This deadline is in Time.realtimeSinceStartup, so message timing is not affected by
	/// Time.timeScale, for example while MCHowTo sets it to 0.
	/// </summary>
	private float next;

	public Color bgColor;
	public Color bgColorAchievement;
	public GameObject iconAchievement;

	private List<AToast> allToast = new List<AToast>();

	// Use this for initialization
	void Start () {
		labelToast.transform.localPosition = new Vector3(0,wholeBG.height*0.5f-16,0);
		labelToast.alpha = 0;
		twPos = labelToast.GetComponent<TweenPosition>();

		if(MA.IsOldVersion && MA.FirstRunSession){
			DisplayToast(ToastType.Overide,3,MA.LabelVersionPrompt);
		}else{
			labelToast.gameObject.SetActive(false);
		}
	}

	public void DisplayToast(ToastType type,float durration,string message){
		labelToast.gameObject.SetActive(true);
		labelToast.transform.localPosition = new Vector3(0,wholeBG.height*0.5f-16,0);
		if(message.Contains("lỗi") || message.Contains("Lỗi") || message.Contains("error") || message.Contains("Error")){
			bgToast.color = Color.red;
			iconAchievement.SetActive(false);
		}else if(message.Contains("new achievement")){
			bgToast.color = bgColorAchievement;
			iconAchievement.SetActive(true);
		}else{
			bgToast.color = bgColor;
			iconAchievement.SetActive(false);
		}
		if(!isToasting){
			labelToast.alpha = 0;
			labelToast.transform.localPosition = new Vector3(0,wholeBG.height*0.5f-16,0);
		}
		
		if(type == ToastType.Normal){
			allToast.Add(new AToast(type,durration,message));
		}else if(type == ToastType.KeepOn){
			// KeepOn gets an infinite duration, so the queue never moves past it until an Overide
			// or StopToast clears it.
			allToast.Add(new AToast(type,Mathf.Infinity,message));
		}else if(type == ToastType.Overide){
			labelToast.alpha = 0.2f;
			allToast.Clear();
			next = 0;
			allToast.Add(new AToast(type,durration,message));
		}
		
		isToasting = true;
	}

	public void StopToast(){
		allToast.Clear();
		isToasting = false;
	}

	// Update is called once per frame
	void Update () {
		if(MA.CurToast != null){
			// A message containing [clear] stops the queue instead of being shown.
			if(MA.CurToast.message.Contains("[clear]")){
				if(isToasting){
					StopToast();
				}
				MA.CurToast = null;
			}else{
				DisplayToast(MA.CurToast.type,MA.CurToast.durration,MA.CurToast.message);
				MA.CurToast = null;
			}
		}else if(isToasting){
			if(labelToast.alpha<1)
				labelToast.alpha+=Time.deltaTime*2.5f;
			else
				labelToast.alpha=1;

			// Example: with A (2 s) then B (3 s) queued, A is shown with next 2 s ahead, then B
			// with next 3 s ahead. On the following check no entry is left, so toasting ends.
			if(Time.realtimeSinceStartup>next){
				bool end=true;
				for(int i=0;i<allToast.Count;i++){
					if(allToast[i].message != "none"){
						labelToast.text = allToast[i].message;
						allToast[i].message = "none";
						next = Time.realtimeSinceStartup+allToast[i].durration;
						twPos.from.y=twPos.to.y=wholeBG.height*0.5f-16;
						twPos.ResetToBeginning();
						twPos.PlayForward();
						end=false;
						break;
					}
				}
				if(end){
					allToast.Clear();
					isToasting = false;
				}
			}
		}else{
			if(labelToast.alpha>0)
				labelToast.alpha-=Time.deltaTime*4f;
			else{
				labelToast.gameObject.SetActive(false);
			}
		}
	}
}
