using UnityEngine;


public class InfoListController : MonoBehaviour {

    #region MonoBehaviour METHOD
    /// <summary>
    /// Empty component, and Start and Update do nothing.
    /// </summary>
    public InfoListController()
    {

    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    #endregion
    #region INVOKED METHOD

    #endregion

}
