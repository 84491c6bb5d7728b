/*
 * Settings page for the player's profile: its buttons open the title, head photo and head photo
 * rect tool pages through CommonToolPageManager, open the name page directly, or move to the
 * settings page.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;

public class PlayerMessageSettingPageControl : BasicPageControl
{
    public GameObject playerNamePage;
    
    
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    public void OnClick_CloseItself()
    {
        base.SetPageDeactive();
    }

    public void OnClick_PlayerNameButton()
    {
        // The name page is shown by activating its object directly, outside CommonToolPageManager.
        playerNamePage.gameObject.SetActive(true);
    }


    public void OnClick_PlayerTitleButton()
    {
        // Opens the page only when it is not already the current tool page, so repeated taps do
        // not reopen it.
        if (!CommonToolPageManager.Instance.IsCurrentPage("ChangePlayerTitlePage"))
        {
            CommonToolPageManager.Instance.OpenToolPageWithName("ChangePlayerTitlePage", true);
        }


    }

    public void OnClick_PlayerHeadPhotoButton()
    {
        if (!CommonToolPageManager.Instance.IsCurrentPage("ChangePlayerheadPhotoPage"))
        {
            CommonToolPageManager.Instance.OpenToolPageWithName("ChangePlayerheadPhotoPage", true);
        }

    }

    public void OnClick_PlayerHeadPhotoRectButton()
    {
        if (!CommonToolPageManager.Instance.IsCurrentPage("ChangePlayerHeadphotoRectPage"))
        {
            CommonToolPageManager.Instance.OpenToolPageWithName("ChangePlayerHeadphotoRectPage", true);
        }
    }

    public void OnClick_GoToPage_Setting()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("Setting_Page", false);  
        // Switches to Setting_Page through AllPageManager first and only then deactivates this
        // page.
        base.SetPageDeactive();
    }
}
