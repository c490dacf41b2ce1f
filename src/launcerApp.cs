/*
 * A MonoBehaviour with a public constructor and an OpenApplication method.
 */
using UnityEngine;

public class launcerApp : MonoBehaviour {

	public launcerApp (){
		
	}

	public void OpenApplication (){


	}

}
