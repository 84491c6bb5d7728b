// The UI fields every shop good's prefab sets.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable lets Unity store these fields on the owning component from the prefab; ShowGood and
/// the count limit check each field they use before using it.
/// </summary>
[Serializable]
public class uiShopGoodBasicItem
{
    public Text Text_Name;
    public Text Text_Description;
    public Image Image_Icon;
    public Text Text_BuyType;
    public Text Text_UsedTimer;
    public Image Image_MoneyTyp;
    public Text Text_Price;
    public Text Text_Discount;
    public GameObject Obj_CountLimit;
    public Text Text_ByTimerRate;
    public GameObject Obj_TimerLimit;
    public Text Text_FreshRemainDay;
}
