/*
 * A container with no layout of its own.
 */
using UnityEngine;

public class MCWidget : MContainer {

	protected override void OnReArrange (){

	}
}
