/*
 * Shows the help canvas and plays its SlideOff state; CloseHelp hides the canvas again.
 */
using UnityEngine;

public class help : MonoBehaviour {
	public Animator anim;
	public GameObject helpcanvas;

	public void helpShow (){
		
		helpcanvas.SetActive (true);
		anim.Play ("SlideOff");
	}

	public void CloseHelp (){
		helpcanvas.SetActive (false);
	}
}
