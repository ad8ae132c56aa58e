/*
 * Puts a distance above 0.1 on the label and hands it to MT.VecPosAbs; any other distance hides
 * the mark.
 */
using UnityEngine;

public class DistanceMark : MonoBehaviour {
	
	public TextMesh label;
	
	public void DisplayMark (float distance) {
		if(distance > 0.1f) {
			label.text = distance.ToString();
			MT.VecPosAbs(transform, 1, distance);
		} else {
			gameObject.SetActive(false);
		}
	}
}
