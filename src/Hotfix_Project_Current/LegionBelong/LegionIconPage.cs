/*
 * Icon picker for team badges. Selecting a toggle records the sprite name from its second child
 * and locks that toggle, and each toggle's first child acts as a highlight shown only on the
 * locked one. Confirming sends the recorded icon to the creation form, to HasLegionPage's header
 * and to this page's preview.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LegionIconPage : BasicPageControl
{
    public Image ChangeIcon;
    public List<GameObject> UICorpsHz;

    /// <summary>
    /// Stays null until a selection is made and keeps the last choice across openings.
    /// </summary>
    private string iconStr;

    /// <summary>
    /// Toggles that are on become non-interactable and the rest interactable; if several are on,
    /// the last one sets iconStr.
    /// </summary>
    public void OnClickSelectIcon()
    {
        for (int i = 0; i < UICorpsHz.Count; i++)
        {
            if (UICorpsHz[i].GetComponent<Toggle>().isOn)
            {
                iconStr = UICorpsHz[i].transform.GetChild(1).GetComponent<Image>().sprite.name;
                UICorpsHz[i].GetComponent<Toggle>().interactable = false;
            }
            else
            {
                UICorpsHz[i].GetComponent<Toggle>().interactable = true;
            }
        }
        RefashIconBG();
    }

    private void RefashIconBG()
    {
        for (int i = 0; i < UICorpsHz.Count; i++)
        {
            Toggle tmpTog = UICorpsHz[i].GetComponent<Toggle>();
            GameObject tmpbg = UICorpsHz[i].transform.GetChild(0).gameObject;
            if (tmpTog.interactable)
            {
                tmpbg.SetActive(false);
            }
            else
            {
                tmpbg.SetActive(true);
            }
        }
    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    public void OnClick_Dask()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }

    /// <summary>
    /// Reads both pages' static instances, so both must have run Awake first.
    /// </summary>
    public void OnClick_Yes()
    {
        if (iconStr != null)
        {
            LegionCreatePage.instance.legionIcon.sprite = UICommonUtils.LoadSprite(iconStr);
            LegionCreatePage.instance.Icon = iconStr;

            HasLegionPage.Instance.uiInfo.LegionIcon.sprite = UICommonUtils.LoadSprite(iconStr);
            ChangeIcon.sprite = UICommonUtils.LoadSprite(iconStr);
        }

        SetPageDeactive();
    }

}
