/*
 * Drives the mecha unit training page: the component stores itself as the static instance in Awake
 * and forwards refreshes to the MechaUnitPageInfo on the same object. Training sends a single
 * upgrade request and refreshes at once when the result succeeds. Quick training asks for 50 and
 * waits for the manager's MechaUnitUpGrade event before refreshing. Either request shows the error
 * tips page when the immediate result fails.
 */
using MelvaLio.Base.Utils;

public class MechaUnitPageController : BasicPageControl
{
    /// <summary>
    /// Null until Awake runs on the page object.
    /// </summary>
    private static MechaUnitPageController instance;
    private MechaUnitPageInfo page;

    public static MechaUnitPageController Instance
    {
        get
        {
            return instance;
        }
    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    /// <summary>
    /// 更新页面数据
    /// </summary>
    public void UpdataMechaUnitPage()
    {
        page.UpdataUnitPage();
    }

    private void Awake()
    {
        instance = this;
        page = this.gameObject.GetComponent<MechaUnitPageInfo>();
    }

    /// <summary>
    /// 训练按钮
    /// </summary>

    public void ButtonTrainOnClick()
    {
        MelvaLio.Model.ResultActionModel result = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.RequestPlayerMechaUnitUpGrade(Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.equipPlayerMechaID, 1);
        if (result.IsSuccess)
        {
            page.UpdataLaoHuJi();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    /// <summary>
    /// 快捷训练点击按钮
    /// </summary>

    public void ButtonEasyOnClick()
    {
        // The second argument is the number of training attempts, 50 here against 1 for the normal
        // button.
        MelvaLio.Model.ResultActionModel result = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.RequestPlayerMechaUnitUpGrade(Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.equipPlayerMechaID, 50);
        if (result.IsSuccess)
        {
            OneKeyPeiYang();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    private void OneKeyPeiYang()
    {
        // The handler is removed before it is added, so repeated quick-train clicks leave one
        // subscription instead of several.
        Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.UnregisterHandler(Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.MechaUnitUpGrade, ActionOneKeyPeiYang);
        Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.RegisterHandler(Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.MechaUnitUpGrade, ActionOneKeyPeiYang);
    }

    private void ActionOneKeyPeiYang(object obj)
    {
        // The handler removes itself first, so it handles only one upgrade event per request.
        Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.UnregisterHandler(Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.MechaUnitUpGrade, ActionOneKeyPeiYang);
        MelvaLio.Model.ResultActionModel result = obj as MelvaLio.Model.ResultActionModel;
        // A failed event result returns without refreshing and without showing a tip.
        if (!result.IsSuccess)
        {
            return;
        }
        page.UpdataYiJianPeiYang();
    }
}
