using System.Collections.Generic;
using UnityEngine;

//签到页面：累计签到奖励项的选中
public class SignInPageControl : BasicPageControl
{
    public List<GameObject> AccuItemSelect = new List<GameObject>();   //累计奖励项的选中框

    public void OnClick_AccuItem(int index)
    {
        for (int i = 0; i < AccuItemSelect.Count; i++)
        {
            AccuItemSelect[i].SetActive(i == index);
        }
    }
}
