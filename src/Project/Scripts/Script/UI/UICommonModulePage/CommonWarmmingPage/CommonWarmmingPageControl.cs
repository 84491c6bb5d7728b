/*
 * Confirmation dialog page whose text and buttons are set either by the manager or by events from
 * UICommonPageData. OnLoad subscribes both InitWarmmingPage overloads to those events and caches
 * the one-button and two-button panels. When the manager opens the page, SetPageActive shows the
 * one-button panel with CommonToolPageManager's Current_Tips. When an event fires, the chosen
 * panel is wired with the caller's callbacks and shown. Every button ends in OnClick_CloseItself,
 * which clears the current page name and closes the page through the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using System.Collections.Generic;
using System.Linq;

#region  提示 "确定"  "取消"界面方案，CommonWarmmingPage

/// <summary>
/// 公共界面，传入参数，通过callback执行。Tips提示信息可自定义
/// </summary>
public class CommonWarmmingPageControl : BasicPageControl
{
    public Text Text_PageTips;

    private GameObject OneButtonPanel;
    private GameObject DoubleButtonPanel;

    private Button Btn_Sure;
    private Button Btn_Cancel;

    private void Awake()
    {
        
    }

    /// <summary>
    /// The manager calls this right after instantiation; Start calls it again only while Loaded is
    /// false. Each call adds the handlers with +=.
    /// </summary>
    public override void OnLoad()
    {
        UICommonPageData.CommonWarmmingAction += InitWarmmingPage;
        UICommonPageData.CommonWarmmingActionList += InitWarmmingPage;

        OneButtonPanel = PageObj.transform.Find("Option/OneButtonPanel").gameObject;
        DoubleButtonPanel = PageObj.transform.Find("Option/DoubleButtonPanel").gameObject;

        base.OnLoad();
    }

    void Start()
    {
        if (!Loaded)
        {
            OnLoad();
        }
    }

    public override void SetPageActive()
    {
        // InitData runs first so the panels and text are reset before the page becomes visible.
        InitData();
        base.SetPageActive();
    }

    /// <summary>
    /// Hides the page directly and then lets the manager close it by name, which also restores the
    /// task bar particles and raises the close event.
    /// </summary>
    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;

        base.SetPageDeactive();

        CommonToolPageManager.Instance.CloseCurrentPage("CommonWarmmingPage");
    }

    private void InitData()
    {
        if (OneButtonPanel)
            OneButtonPanel.SetActive(true);
        if (DoubleButtonPanel)
            DoubleButtonPanel.SetActive(false);

        string tempTips =  CommonToolPageManager.Instance.Current_Tips;
       
        if (Text_PageTips)
            Text_PageTips.text = tempTips;
    }


    /// <summary>
    /// Uses the two-button panel but wires only Sure; Btn_Sure is fetched again when it is unset or
    /// still points at the one-button panel's button from the dictionary overload.
    /// </summary>
    public void InitWarmmingPage(callback SureEvent, string Tip)
    {
        if (!Btn_Sure || Btn_Sure.transform.parent != DoubleButtonPanel.transform)
        {
            Btn_Sure = DoubleButtonPanel.transform.FindChild("Button_Sure").GetComponent<Button>();
        }

        if (OneButtonPanel)
            OneButtonPanel.SetActive(false);
        if (DoubleButtonPanel)
        {
            Btn_Sure.onClick.RemoveAllListeners();
            DoubleButtonPanel.SetActive(true);
            Btn_Sure.onClick.AddListener(delegate()
            {
                // The caller's callback runs before the dialog closes.
                SureEvent();
                OnClick_CloseItself();
            });
        }
        if (Text_PageTips)
            Text_PageTips.text = Tip;
        // Calls the base method rather than the override, so InitData does not overwrite the tip
        // and panels just set.
        base.SetPageActive();
    }

    /// <summary>
    /// With one entry, the one-button panel shows the key as the label and runs its value.
    /// Otherwise the first entry goes to Cancel and the last to Sure, in the dictionary's
    /// enumeration order, and any middle entries are ignored. Example: {"No": a, "Buy": b} labels
    /// Cancel "No" to run a, and Sure "Buy" to run b.
    /// </summary>
    public void InitWarmmingPage(Dictionary<string, callback> DCallback, string Tip)
    {
        if (DCallback.Count==1)                         //单按钮显示
        {
            KeyValuePair<string, callback> callbackContent = DCallback.First();
            if (OneButtonPanel)
            {
                OneButtonPanel.SetActive(true);
                Btn_Sure = OneButtonPanel.transform.FindChild("Button_Sure").GetComponent<Button>();
                Btn_Sure.transform.Find("Text").GetComponent<Text>().text = callbackContent.Key;
                Btn_Sure.onClick.RemoveAllListeners();
                Btn_Sure.onClick.AddListener(delegate()
                {
                    callbackContent.Value();
                    OnClick_CloseItself();
                });
            }

            if (DoubleButtonPanel)
                DoubleButtonPanel.SetActive(false);
        }
        else
        {                                               //双按钮
            KeyValuePair<string, callback> callbackContent = DCallback.First();
            KeyValuePair<string, callback> callbackContent2 = DCallback.Last();

            if (OneButtonPanel)
                OneButtonPanel.SetActive(false);
            if (DoubleButtonPanel)
            {
                Btn_Sure = DoubleButtonPanel.transform.FindChild("Button_Sure").GetComponent<Button>();
                Btn_Cancel = DoubleButtonPanel.transform.FindChild("Button_Cancel").GetComponent<Button>();
                Btn_Sure.transform.Find("Text").GetComponent<Text>().text = callbackContent2.Key;
                Btn_Cancel.transform.Find("Text").GetComponent<Text>().text = callbackContent.Key;
                Btn_Sure.onClick.RemoveAllListeners();
                Btn_Cancel.onClick.RemoveAllListeners();
                DoubleButtonPanel.SetActive(true);
                Btn_Sure.onClick.AddListener(delegate()
                {
                    // Sure closes the dialog first; if IsLockShop returns true, its message is
                    // shown in SimpleErrorTipsPage and the callback is skipped.
                    OnClick_CloseItself();

                    string tips = string.Empty;
                    if (SystemControl.Instance.IsLockShop(ref tips))
                    {
                        CommonToolPageManager.Instance.Current_Tips = tips;
                        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
                    }
                    else
                    {
                        callbackContent2.Value();
                    }
                });
                Btn_Cancel.onClick.AddListener(delegate()
                {
                    callbackContent.Value();
                    OnClick_CloseItself();
                });
            }
        }
        if (Text_PageTips)
            Text_PageTips.text = Tip;
        base.SetPageActive();
    }
}
#endregion
