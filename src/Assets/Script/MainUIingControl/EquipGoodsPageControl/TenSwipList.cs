using UnityEngine;
using System.Collections.Generic;


public class TenSwipList : MonoBehaviour {

    /// <summary>
    /// Holds result entries only. No logic here.
    /// </summary>
    public List<ResultInfo> TenSwip = new List<ResultInfo>();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
