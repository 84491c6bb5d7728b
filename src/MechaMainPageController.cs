/*
 * Controls the mecha main page. Awake stores the singleton and the MechaMainPageInfo on the same
 * GameObject, which supplies the particle systems and the refresh routine. Upgrade sends a
 * level-up request and, if it is accepted, listens for the MechaLevelUpGrade event to play the
 * level-up particles and refresh data. The unit, cannon and star buttons play a click sound, store
 * the button's index as MechaPageController's page index, then switch pages. The switch button
 * rebuilds the mecha selection list and opens the MechaOtherPage tool page.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using UnityEngine;

public class MechaMainPageController : BasicPageControl
{

    private static MechaMainPageController instance;
    public static MechaMainPageController Instance { get { return instance; } }

    MechaMainPageInfo page;

    public override void SetPageActive()
    {
        // Showing the page stops the level-up particles first. page is set in Awake, so Awake must
        // have run before this call.
        MechaPageController.Instance.ParticleControl(page.ParticleUpLv, false);
        base.SetPageActive();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    /// <summary>
    /// The refresh is delegated to the MechaMainPageInfo component found in Awake.
    /// </summary>
    public void UpdataMechaMainPage()
    {
        page.UpdataMechaMainPage();
    }

    /// <summary>开启闲置特效</summary>
    public void OpenIdelEffect()
    {
        MechaPageController.Instance.ParticleControl(page.ParticleIdel, true);
    }

    /// <summary>关闭闲置特效</summary>
    public void CloseIdelEffect()
    {
        MechaPageController.Instance.ParticleControl(page.ParticleIdel, false);
    }

    private void Awake()
    {
        instance = this;
        page = this.gameObject.GetComponent<MechaMainPageInfo>();
    }

    #region Button事件

    /// <summary>升级按钮</summary>
    public void MechaUpGrade_ButtonOnClick()
    {
        // A rejected request shows its error message and returns before any particle or handler
        // change.
        ResultActionModel retModel = MechaSystemManager.Instance.RequestPlayerMechaLevelUpGrade(MechaPageModel.Instance.equipPlayerMechaID);
        if (retModel.IsSuccess == false)
        {
            CommonToolPageManager.Instance.Current_Tips = retModel.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        //同时暂停预制内粒子时间轴
        MechaPageController.Instance.ParticleControl(page.ParticleUpLv, false);
        // The handler is registered only after the request was accepted.
        MechaSystemManager.Instance.RegisterHandler(MechaSystemManager.Instance.MechaLevelUpGrade, ActionMehcaUpGrade);
        Debug.Log("机甲升级");
    }

    /// <summary>监听机甲升级回调数据</summary>
    public void ActionMehcaUpGrade(object obj)
    {

        ResultActionModel retModel = obj as ResultActionModel;
        // Only a successful event unregisters the handler. A failed one shows its message, and the
        // handler stays registered.
        if (retModel != null && retModel.IsSuccess)
        {
            MechaSystemManager.Instance.UnregisterHandler(MechaSystemManager.Instance.MechaLevelUpGrade, ActionMehcaUpGrade);
            MechaPageController.Instance.ParticleControl(page.ParticleUpLv, true);
            MechaPageController.Instance.UpdataMechaPageData();

        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = retModel.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }

    }

    /// <summary>机甲配件Button事件</summary>
    public void MechaUnit_ButtonOnClik(int index)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");   
        // The button's int is cast to MechaPageIndex and stored before the page change.
        MechaPageController.Instance.mechaPageIndex = (MechaPageController.MechaPageIndex)index;
        //显示机甲配件

        AllPageManager.Instance.ChangePageWithButtonClick("MechaUnit_Page", false);
    }

    /// <summary>机甲炮台Button事件</summary>
    public void MechaCannon_ButtonOnClick(int index)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");   
        MechaPageController.Instance.mechaPageIndex = (MechaPageController.MechaPageIndex)index;
        AllPageManager.Instance.ChangePageWithButtonClick("MechaCannon_Page", false);
    }

    /// <summary>机甲升星Button事件</summary>
    public void MechaUpStar_ButtonOnClick(int index)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");  
        MechaPageController.Instance.mechaPageIndex = (MechaPageController.MechaPageIndex)index;
        AllPageManager.Instance.ChangePageWithButtonClick("MechaUpStar_Page", false);

    }

    /// <summary>机甲切换Button事件</summary>
    public void MechaChange_ButtonOnClicj()
    {
        // The selection list is rebuilt through its singleton, so MechaChangePageControl must
        // already have passed Awake.
        MechaChangePageControl.Instance.InitMechaList();
        // MechaOtherTypeID is reset to 0 before the tool page opens.
        UICommonPageData.Instance.MechaOtherTypeID = 0;
        CommonToolPageManager.Instance.OpenToolPageWithName("MechaOtherPage", true);
    }
    #endregion


}
