/*
 * Lays out its active direct child containers from the top-left corner, in a row (Horizontal) or a
 * column (Vertical), with pad between cells and at the edges. It can stretch the cells to fill the
 * grid. Each pass re-collects and name-sorts the children, sizes and places them, schedules their
 * own re-arrange, and sends ResetPosition to the parent. The Both type neither moves nor resizes
 * cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class MCGrid : MContainer {
	public enum GridType{Horizontal,Vertical,Both};
	public GridType type;
	public Vector2 pad;
	public bool stretchH=true;
	public bool stretchV=true;

	private List<MContainer> cells = new List<MContainer>();

	protected override void OnReArrange (){
		cells.Clear();
		MContainer[] containers = transform.GetComponentsInChildren<MContainer>(false);
		// GetComponentsInChildren includes the grid itself, so a length of 1 means there are no
		// child containers.
		if(containers == null || containers.Length<=1){return;}

		for(int i=0;i<containers.Length;i++){
			if(containers[i].transform.parent == transform && !cells.Contains(containers[i])){cells.Add(containers[i]);}
		}
		cells.Sort(SortByName);

		float cellStretchX=1;
		float cellStretchY=1;

		// Each total starts at one pad and adds size plus pad per cell, so subtracting pad times
		// (count+1) leaves only the summed cell sizes. Example: grid 300 wide, pad 10, cells 100
		// and 50 give a stretch of 270/150 = 1.8, so widths 180 and 90 at x 10 and 200.
		float totalAllPadX=pad.x;
		float totalAllPadY=pad.y;
		
		if(stretchH && type == GridType.Horizontal){
			for(int i=0;i<cells.Count;i++){
				totalAllPadX+=cells[i].wg.width+pad.x;
			}
			// The cells' widths are stretched to the space left after padding on every side.
			cellStretchX = (wg.width - pad.x*(cells.Count+1))/(totalAllPadX - pad.x*(cells.Count+1));
		}else{
			cellStretchX = 1;
		}

		if(stretchV && type == GridType.Vertical){
			for(int i=0;i<cells.Count;i++){
				totalAllPadY+=cells[i].wg.height+pad.y;
			}
			cellStretchY = (wg.height - pad.y*(cells.Count+1))/(totalAllPadY - pad.y*(cells.Count+1));
		}else{
			cellStretchY = 1;
		}

		float BoundPosX = pad.x;
		float BoundPosY = pad.y * -1;

		if(type == GridType.Horizontal){
			for(int i=0;i<cells.Count;i++){
				cells[i].transform.localPosition = new Vector2(BoundPosX,BoundPosY);
				cells[i].wg.width=Mathf.FloorToInt(cells[i].wg.width*cellStretchX);
				if(stretchV)
					cells[i].wg.height=wg.height;
				BoundPosX+=cells[i].wg.width+pad.x;
			}
		}else if(type == GridType.Vertical){
			for(int i=0;i<cells.Count;i++){
				cells[i].transform.localPosition = new Vector2(BoundPosX,BoundPosY);
				cells[i].wg.height=Mathf.FloorToInt(cells[i].wg.height*cellStretchY);
				if(stretchH)
					cells[i].wg.width=wg.width;
				BoundPosY-=cells[i].wg.height+pad.y;
			}
		}

		for(int i=0;i<cells.Count;i++){
			cells[i].ReArrange();
		}

		transform.parent.SendMessage("ResetPosition",SendMessageOptions.DontRequireReceiver);
	}

	public static int SortByName(MContainer a,MContainer b){ 
		return string.Compare(a.gameObject.name,b.gameObject.name); 
	}
}
