/*
 * Page whose only working handler opens a fixed web page via Application.OpenURL.
 */
using UnityEngine;

public class AboutPageControl : BasicPageControl 
{


	public void Awake () {
	}

	// Use this for initialization
	public void Init () {

	}

	public void OnClick_Button_Address(){

		Application.OpenURL ("http://10.0.0.7:81/zentao/bug-browse.html");

	}
}
