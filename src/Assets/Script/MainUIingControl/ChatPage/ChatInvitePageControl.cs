using UnityEngine;

public class ChatInvitePageControl : BasicPageControl {
    


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Only defers to the base page activation.
    /// </summary>
    public override void SetPageActive()
    {
        base.SetPageActive();
    }
}
