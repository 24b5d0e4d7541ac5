/*
 * A ButtonBar whose static tip methods and input handlers all have empty bodies, so calling them
 * changes nothing.
 */
using UnityEngine;

public class NewTipButton : ButtonBar {
	private void Start () {
	}

	public static void NewTip(int tip) {
	}

	private void OnMouseDown () {
	}
	
	public static void ShowTipsNow(System.Collections.Generic.List<int> list) {
	}
	
	public static void Clear() {
	}

	public override void ButtonDown (string buttonName,GameObject go) {
	}
}
