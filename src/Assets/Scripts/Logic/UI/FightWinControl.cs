using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Common;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio;

public class FightWinControl : BasicPageControl
{
    public Text ScoreText;  //得分
    public Text SoftMoneyText;  //软妹币
    public Text FightMode;  //消息弹出菜单，出现的字体样式
    public Text FightDifficul;  //消息弹出菜单，出现的字体样式

    private void InitDate()
    {

    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    //点击打开最高分界面
    public void OnClick_OpenHighScore()
    {
    }

    //返回到主菜单
    public void OnClick_Return()
    {
        MainGameControl.Instance.ReturnToMainUI();
    }

    //再次挑战
    public void OnClick_PlayAgain()
    {
        MainGameControl.Instance.ReturnToMainUI();
    }
}
