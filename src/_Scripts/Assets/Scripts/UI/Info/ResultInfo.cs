/*
 * Extends UICreateChildren with result-panel references: money, experience and SwipOut-number
 * texts plus a nested WinGift container.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Model;



using UnityEngine.UI;
using MelvaLio.Model.MF;
public class ResultInfo : UICreateChildren
{
    /// <summary>
    /// 结算面板部分
    /// </summary>
    public Text Text_MoneyValue;
    public Text Text_ExpValue;
    public Text Text_SwipOutNumber;
    public UICreateChildren WinGift;

    #region INVOKED METHOD

    #endregion

}
