/*
 * Defeat page: activating it only runs the base page setup, and both the return and try-again
 * buttons send the player back to the main UI.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Common;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio;

public class FightLoseControl : BasicPageControl
{
    public Text FightMode;  //消息弹出菜单，出现的字体样式
    public Text FightDifficul;  //消息弹出菜单，出现的字体样式

    private void InitDate()
    {

    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    //强化武器
    public void OnClick_UpWeapon()
    {
    }

    //强化衣服
    public void OnClick_UpArm()
    {
    }

    //返回到主菜单
    public void OnClick_ReturnToMainUI()
    {
        MainGameControl.Instance.ReturnToMainUI();
    }

    //再次挑战
    public void OnClick_TryAgain()
    {
        // This is the same call as OnClick_ReturnToMainUI, so it does not restart the fight.
        MainGameControl.Instance.ReturnToMainUI();
    }
}
