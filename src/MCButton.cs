/*
 * Sizes and places a button's icon and label inside the button's own widget, and keeps the Toggle
 * and Radio visuals matched to the UIToggle value. OnReArrange runs from MContainer's deferred
 * Update. It fills missing references from children named icon, mark and togIcon, and picks one of
 * three layouts depending on which of icon and label exist. For Toggle and Radio buttons it also
 * hooks the toggle's change event and applies the current value at once. The label and bg
 * properties look up their child by name on every access.
 */
using UnityEngine;

public class MCButton : MContainer {

	public enum ButtType{Click,Toggle,Radio};
	public bool iconPixelPerfect;
	public ButtType type;
	public UISprite icon;
	public UISprite mark;
	public UISprite iconTogg;
	public UIToggle toggle;
	public Color colContentOn;
	public Color colContentOff;

	public string nameToggIconOn;
	public string nameToggIconOff;

	public UIButton uiButton{
		get{
			return gameObject.GetComponent<UIButton>();
		}
	}

	/// <summary>
	/// Returns null when there is no child named Label, and OnReArrange uses that to choose a
	/// layout.
	/// </summary>
	public UILabel label{
		get{
			if(transform.FindChild("Label") != null){
				return transform.FindChild("Label").GetComponent<UILabel>();
			}else{
				return null;
			}
		}
	}

	public Collider collie{
		get{
			return gameObject.GetComponent<Collider>();
		}
	}

	public UISprite bg{
		get{
			if(transform.FindChild("bg") != null){
				return transform.FindChild("bg").GetComponent<UISprite>();
			}else{
				return null;
			}
		}
	}

	protected override void OnReArrange (){
		if(icon == null && transform.FindChild("icon") != null){
			icon =  transform.FindChild("icon").GetComponent<UISprite>();
		}
		if(icon != null && label == null){
			ReArrangeOnlyIcon();
		}else if(icon == null && label != null){
			ReArrangeOnlyLabel();
		}else if(icon != null && label != null){
			ReArrangeLabelAndIcon();
		}

		if(type == ButtType.Radio || type == ButtType.Toggle){
			if(mark == null && transform.FindChild("mark") != null){
				mark = transform.FindChild("mark").GetComponent<UISprite>();
			}
			// The change handler is added only on the pass that first finds the UIToggle, so
			// repeated re-arranges do not add it again. A toggle already assigned in the Inspector
			// is not hooked here.
			if(toggle == null && gameObject.GetComponent<UIToggle>() != null){
				toggle = gameObject.GetComponent<UIToggle>();
				EventDelegate.Add(toggle.onChange,OnToggleChange);
			}
			if(iconTogg == null && transform.FindChild("togIcon") != null){
				iconTogg = transform.FindChild("togIcon").GetComponent<UISprite>();
			}
			OnToggleChange();
		}
	}

	/// <summary>
	/// Scales the icon, keeping its aspect, so that its width (portrait widget) or its height
	/// (landscape widget) is 60% of the widget's, then centres it. Example: a 100x200 widget and a
	/// 50x40 icon give a stretch of 2 and an icon of 60x48.
	/// </summary>
	private void ReArrangeOnlyIcon(){
		float iconStretch = 1;
		if(wgPortrait){
			iconStretch = (float)wg.width/icon.width;
		}else{
			iconStretch = (float)wg.height/icon.height;
		}
		icon.width = Mathf.FloorToInt(icon.width*iconStretch*0.6f);
		icon.height = Mathf.FloorToInt(icon.height*iconStretch*0.6f);
		MT.VecPos2(icon.transform,wg.width*0.5f,wg.height*-0.5f);
		if(iconPixelPerfect)
			icon.MakePixelPerfect();
	}

	private void ReArrangeOnlyLabel(){
		label.width = Mathf.CeilToInt(wg.width*0.9f);
		label.height = Mathf.CeilToInt(wg.height*0.8f);
		MT.VecPos2(label.transform,wg.width*0.5f,wg.height*-0.5f);
	}

	/// <summary>
	/// Only landscape widgets are laid out; portrait ones are left unchanged. The icon gets the
	/// left 30% slot, scaled from its pixel-perfect size: to 80% of the widget height when the slot
	/// is wider than the widget is tall, otherwise to 80% of the slot width. Example: a 300x60
	/// widget gives a 90-wide slot with the icon centred at x 45, and a 150-wide label centred at x
	/// 165.
	/// </summary>
	private void ReArrangeLabelAndIcon(){
		if(!wgPortrait){
			int iconWidth = Mathf.FloorToInt(wg.width*0.3f);
			float stretchIcon = 1;
			icon.MakePixelPerfect();
			if(iconWidth > wg.height){
				stretchIcon = wg.height*0.8f/icon.height;
			}else{
				stretchIcon = iconWidth*0.8f/icon.width;
			}
			icon.width = Mathf.FloorToInt(icon.width*stretchIcon);
			icon.height = Mathf.FloorToInt(icon.height*stretchIcon);

			MT.VecPos2(icon.transform,iconWidth*0.5f,wg.height*-0.5f);

			label.width = Mathf.FloorToInt(wg.width*0.8f-iconWidth);
			label.height = Mathf.FloorToInt(wg.height*0.8f);
			MT.VecPos2(label.transform,Mathf.CeilToInt(icon.transform.localPosition.x*2+label.width*0.5f),wg.height*-0.5f);

			if(iconPixelPerfect)
				icon.MakePixelPerfect();
		}
	}

	public void GrayOut(bool doGrayOut){
		collie.enabled = !doGrayOut;
		if(doGrayOut){
			wg.alpha = 0.3f;
		}else{
			wg.alpha = 1;
		}
	}

	private void OnToggleChange(){
		if(type == ButtType.Radio){
			if(toggle.value){
				if(icon != null){
					icon.color = colContentOn;
				}
				if(label != null){
					label.color = colContentOn;
				}
				mark.gameObject.SetActive(true);
			}else{
				if(icon != null){
					icon.color = colContentOff;
				}
				if(label != null){
					label.color = colContentOff;
				}
				mark.gameObject.SetActive(false);
			}
		}else if(type == ButtType.Toggle){
			if(toggle.value){
				if(iconTogg != null){
					iconTogg.spriteName = nameToggIconOn;
				}
			}else{
				if(iconTogg != null){
					iconTogg.spriteName = nameToggIconOff;
				}
			}
		}
	}
}
