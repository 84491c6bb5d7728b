/*
 * Turns a list of toggles into tabs: each toggle shows its own sub-page object and hides the rest.
 * Toggle events, SetFocusToggle and OnClick_SetToggleActive all end in InitFocusToggle, which sets
 * every entry's IsOn, toggle state and page visibility from one index. Listeners are attached in
 * Awake, so entries added to the list later get none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//标签页：每个Toggle对应一个子页面，选中哪个显示哪个
public class UITogglePage : MonoBehaviour
{
    [System.Serializable]
    public class TogglePage
    {
        public Toggle TogglePageButton;
        public GameObject TogglePageObj;
        public bool IsOn;
    }
    public List<TogglePage> TogglePageList = new List<TogglePage>();

    void Awake()
    {
        foreach (TogglePage page in TogglePageList)
        {
            // The toggle's object is copied into a local so that each listener keeps its own
            // entry's object.
            GameObject toggleObj = page.TogglePageButton.gameObject;
            page.TogglePageButton.onValueChanged.AddListener((bool isOn) =>
            {
                // Only the toggle being turned on acts; the one being turned off is ignored.
                if (isOn)
                {
                    OnValueChanged_TogglePage(toggleObj);
                }
            });
        }
    }

    //初始聚焦：只显示第index个子页面
    public void InitFocusToggle(int index)
    {
        for (int i = 0; i < TogglePageList.Count; i++)
        {
            TogglePageList[i].IsOn = i == index;
            TogglePageList[i].TogglePageButton.isOn = i == index;
            TogglePageList[i].TogglePageObj.SetActive(i == index);
        }
    }

    //聚焦第index个Toggle
    public void SetFocusToggle(int index)
    {
        // The index must be in range. The direct call below also covers a toggle that was already
        // on, whose listener does not fire when it is set to the same value.
        TogglePageList[index].TogglePageButton.isOn = true;
        OnValueChanged_TogglePage(TogglePageList[index].TogglePageButton.gameObject);
    }

    public void OnClick_SetToggleActive(int index)
    {
        InitFocusToggle(index);
    }

    //Toggle选中时显示对应子页面
    public void OnValueChanged_TogglePage(GameObject toggleObj)
    {
        for (int i = 0; i < TogglePageList.Count; i++)
        {
            // Matches by the toggle's GameObject, so an object not in the list changes nothing.
            if (TogglePageList[i].TogglePageButton.gameObject == toggleObj)
            {
                InitFocusToggle(i);
                return;
            }
        }
    }
}
