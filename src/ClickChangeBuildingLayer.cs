/*
 * Shows exactly one building, with its ui entry hidden, while every other building is hidden and
 * its ui entry shown; Start selects index 0.
 */
using UnityEngine;

public class ClickChangeBuildingLayer : MonoBehaviour {
	public GameObject[] buildings;
	public GameObject[] ui;

	void Start ()
	{
		SetLayer (0);
	}

	/// <summary>
	/// ui is indexed by the same loop, so it needs at least as many entries as buildings.
	/// </summary>
	public void SetLayer(int index){
		for (int x = 0; x < buildings.Length; x++) {
			if (x == index) {
				buildings [x].SetActive (true);
				ui [x].SetActive (false);
			} else {
				buildings [x].SetActive (false);
				ui[x].SetActive (true);
			}
		}
	}
}
