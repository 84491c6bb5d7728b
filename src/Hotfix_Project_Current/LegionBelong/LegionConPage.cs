/*
 * Reusable confirmation dialog for the team screens. ShowLegionConfig stores the message, the type
 * and an optional confirm callback, lays out the buttons and content, then activates the page.
 * Passing a callback gives a two-button layout whose right button runs it; without one, a single
 * centre button only closes the dialog. Every button also closes LegionOtherPage.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class LegionConPage : BasicPageControl
{
    /// <summary>
    /// Confirm callback, run only by the right button.
    /// </summary>
    public delegate void OnClickYesBack();

    public GameObject ContentText;
    public GameObject ContentPro;
    public GameObject ManageDuty;
    public GameObject Button_L;
    public GameObject Button_C;
    public GameObject Button_R;

    OnClickYesBack onClickYesBack;
    string m_Content;
    LegionData.ComType m_Type;
    public void ShowLegionConfig(string content, LegionData.ComType ButtonCount, OnClickYesBack b = null)
    {
        m_Content = content;
        m_Type = ButtonCount;
        onClickYesBack = b;
        IntiData();
        SetPageActive();
    }
    
    /// <summary>
    /// The button layout depends only on whether a callback was given, and the ComType picks which
    /// content block is shown. A type outside the three cases leaves the content blocks as they
    /// were.
    /// </summary>
    private void IntiData()
    {
        if (onClickYesBack != null)
        {
            Button_C.SetActive(false);
            Button_L.SetActive(true);
            Button_R.SetActive(true);
        }
        else
        {
            Button_C.SetActive(true);
            Button_L.SetActive(false);
            Button_R.SetActive(false);
        }

        switch (m_Type)
        {
            case LegionData.ComType.COMMON:
                ShowCommonPanel();
                break;
            case LegionData.ComType.WORSHIP:
                ShowWorShipPanel();
                break;
            case LegionData.ComType.MANAGE:
                ShowManagePanel();
                break;
        }
    }


    private void ShowManagePanel()
    {
        ContentPro.SetActive(false);
        ContentText.SetActive(false);
        ManageDuty.SetActive(true);
        ManageDuty.GetComponent<Text>().text = m_Content;
    }

    /// <summary>
    /// The worship layout shows ContentPro and never writes m_Content anywhere.
    /// </summary>
    private void ShowWorShipPanel()
    {
        ContentPro.SetActive(true);
        ContentText.SetActive(false);
        ManageDuty.SetActive(false);
    }

    private void ShowCommonPanel()
    {
        ContentPro.SetActive(false);
        ContentText.SetActive(true);
        ManageDuty.SetActive(false);
        ContentText.GetComponent<Text>().text = m_Content;
    }


    public void OnClick_Desk_Button()
    {
        SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }

    public void OnClick_Button_L()
    {
        SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }

    public void OnClick_Button_C()
    {
        SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }

    /// <summary>
    /// Runs the callback before closing, so it executes while this dialog is still active.
    /// </summary>
    public void OnClick_Button_R()
    {
        if (onClickYesBack != null)
        {
            onClickYesBack();
        }
        SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }

}
