/*
 * Base for layout components: ReArrange only schedules work, and Update runs OnReArrange a few
 * frames later.
 */
using UnityEngine;

public abstract class MContainer : MonoBehaviour {
	public bool rootRearrange;

	public UIWidget wg{
		get{
			return gameObject.GetComponent<UIWidget>();
		}
	}

	public bool wgPortrait{
		get{
			if(wg.width > wg.height){
				return false;
			}else{
				return true;
			}
		}
	}

	private int delay=2;

	void OnEnable(){
		if(rootRearrange)
			ReArrange();
	}

	public void ReArrange(){
		delay = 4;
	}

	public void ReArrangeRootOnly(){
		if(rootRearrange)
			delay = 4;
	}

	protected abstract void OnReArrange();

	/// <summary>
	/// delay drops by one each frame and OnReArrange runs when it reaches 0, on the fourth Update
	/// after ReArrange. Calls in between restart the count, so they produce one pass.
	/// </summary>
	void Update(){
		if(delay > -1){
			delay -= 1;
			if(delay == 0){
				OnReArrange();
			}else{
				return;
			}
		}
	}
}
