/*
 * Every frame, turns the toggle on exactly when a freshly created SetLang_text's langIntSet equals
 * langSet.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckToggle : MonoBehaviour {

	public Toggle toggleSet;
	public int langSet;
	private SetLang_text setlangInt = new SetLang_text ();

	void Update(){
		if (setlangInt.langIntSet == langSet) {
			toggleSet.isOn = true;
		} else {
			toggleSet.isOn = false;
		}
	}
}
