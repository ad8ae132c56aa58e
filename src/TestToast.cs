/*
 * A coroutine Start assigns four toasts to MA.CurToast on a fixed timeline, so each later one
 * arrives while earlier ones may still be timed.
 */
using UnityEngine;
using System.Collections;

public class TestToast : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start ()
	{
		// Assignments come at 2, 6, 7 and 12 seconds after start. The 10-second toast is followed
		// only 1 second later by the KeepOn toast, which is given 0 seconds.
		yield return new WaitForSeconds(2f);
		MA.CurToast = new AToast(ToastType.Normal,2f,"Normal 2 sec _ 111111111111111111111111111111111111111\n11111111111111111111111111111111111111111111111111111111");
		yield return new WaitForSeconds(4f);
		MA.CurToast = new AToast(ToastType.Normal,10f,"Normal 10 sec _  22222222222222222\n22222222\n2222222222222222222222222222");
		yield return new WaitForSeconds(1f);
		MA.CurToast = new AToast(ToastType.KeepOn,0f,"KeepOn 4444\n4444444444444444444\n444444444444");
		yield return new WaitForSeconds(5f);
		MA.CurToast = new AToast(ToastType.Overide,2f,"Overide 2 sec _  333333333333333333333333333333333333333333333333333333333333333333");
	}
}
