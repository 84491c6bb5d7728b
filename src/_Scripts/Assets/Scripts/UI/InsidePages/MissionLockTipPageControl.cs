/*
 * Shows a chapter-lock tip whose title is built from theInfoThings.chapter after the base
 * activation; callers set chapter before activating.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;


public class MissionLockTipPageControl : BasicPageControl
{

    #region PUBLIC VARIABLE
    #endregion

    #region PRIVATE VARIABLE
    #endregion

    public UIinfoThings TheUIinfoThings;

    public infoThings theInfoThings = new infoThings();

    [System.Serializable]
    public class UIinfoThings
    {
        public Text Text_TitleName;
        public Text Text_NewDescrition;
    }

    public class infoThings
    {
        public int chapter;
    }


    #region MonoBehaviour METHOD
    #endregion

    #region PUBLIC METHOD

    public override void SetPageActive()
    {
        base.SetPageActive();
        this.InitDate();
    }

    #endregion

    #region PRIVATE METHOD

    public void InitDate()
    {
        // Formats the chapter number into the title, so chapter 3 gives "第 3 章"; a chapter never
        // set shows 0.
        TheUIinfoThings.Text_TitleName.text = string.Format("第 {0} 章", theInfoThings.chapter);
    }
    #endregion

    #region INVOKED METHOD
    #endregion

}
