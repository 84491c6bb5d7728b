using UnityEngine;
using MelvaLio.Model;

//AI控制的方法
public class AIFunction_Message : MonoBehaviour {

   

	/// <summary>
	/// Both callbacks are empty, so this component does nothing per frame.
	/// </summary>
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }
}
