/*
 * Keeps the shadow's position level with the target's x each frame.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	public Transform target;
	
	private void Update () {
		if(target) {
			MT.VecPosAbs(transform, 1, target.position.x);		
		}
	}
}
