// One good a shop treasure box gave: shown from its random-material model, revealed in turn.
using MelvaLio.Model;
using UnityEngine;

public class ShopGoodTreasureItem : ShopGoodBasicItem
{
    public LuckDrawRandomMatModel TreasureBoxMat;

    public GameObject Obj_Show;

    public void InitData(LuckDrawRandomMatModel boxMat)
    {
        TreasureBoxMat = boxMat;
        base.InitData();
        if (uiShopGoodBasicItem.Text_ByTimerRate)
        {
            uiShopGoodBasicItem.Text_ByTimerRate.text = boxMat.MaterialNum.ToString();
        }
        if (Obj_Show)
        {
            Obj_Show.SetActive(false);
        }
    }

    public void BeginShow(int index)
    {
        if (Obj_Show)
        {
            Obj_Show.SetActive(true);
        }
    }
}
