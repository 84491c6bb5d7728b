using UnityEngine;

public class ChangePlayerTitleControl : BasicPageControl {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}


    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    public void OnClick_CloseItself()
    {
        // Closes through the manager, then clears the current name.
        CommonToolPageManager.Instance.CloseCurrentPage("ChangePlayerTitlePage");
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }
}
