using UnityEngine;

public class ChangePlayerHeadphotoControl : BasicPageControl
{

  

    // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    void Update()
    {
    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    /// <summary>
    /// Deactivates without clearing CurrentPageName.
    /// </summary>
    public void OnClick_CloseItself()
    {
        base.SetPageDeactive();

    }
}
