/*
 * Cycles the material color of several objects through a list of colors, one step per mouse click
 * on this object's collider. Each ObjChangeColor entry names an object and which of its renderer's
 * materials to recolor.
 */
using UnityEngine;

[System.Serializable]
public class ObjChangeColor
{
	public GameObject obj;
	public int materialIndex;
}

public class ClickChangeColor : MonoBehaviour {
	public Color[] colors;

	public ObjChangeColor[] objChange;

	private int index = 0;

	void Start ()
	{
		foreach (ObjChangeColor t in objChange) {
			t.obj.GetComponent<MeshRenderer> ().materials [t.materialIndex].color = colors [index];
		}
	}

	private void OnMouseDown ()
	{
		// Wraps around the list: with three colors, clicks move index 1, 2, 0, 1.
		index = index + 1; 
		if (index == colors.Length) {
			index = 0;
		}

		foreach (ObjChangeColor t in objChange) {
			t.obj.GetComponent<MeshRenderer> ().materials [t.materialIndex].color = colors [index];
		}
	}
}
