/*
 * Controls the mecha star-up page as a scene singleton and chains three server steps. The button
 * requests a star upgrade for the equipped mecha, its reply handler requests a switch to the
 * page's new mecha id, and that reply's handler updates the page, refreshes mecha data and the
 * main view, and shows the success panel. Each handler unregisters itself when it runs, so it
 * fires once per request.
 */
using MelvaLio;
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

/// <summary>
///unit up star  mecha  star  cotroller 
/// </summary>
public class MechaUpStarPageController : BasicPageControl {

    private static MechaUpStarPageController instance;
	
    private  MechaUpStarPageInfo page;

    /// <summary>
    /// Null until Awake has run on the page object.
    /// </summary>
    public static MechaUpStarPageController Instance
    {
        get { return MechaUpStarPageController.instance; }
    }
	
    public override void SetPageActive()
	{
        // Turns the up-star particle off before the page shows.
        MechaPageController.Instance.ParticleControl(page.ParticleUpStar,false);
        base.SetPageActive();
	}

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }
    public void UpdataMechaUpStarPage ()
	{
        page.UpdataUpStarPage ();
    }
    public void MechaCamera()
    {
        page.MechaCamera();
    }
    void Awake() {
        instance = this;
        page = gameObject.GetComponent<MechaUpStarPageInfo>();
    }
    /// <summary>
    /// up mecha sart button click  event
    /// </summary>
    public  void UpStar_ButtonOnClick()
    {
        ResultActionModel ret = Singleton<MechaSystemManager>.Instance.RequestPlayerMechaStarUpGrade(MechaPageModel.Instance.equipPlayerMechaID);
        // Stops when the request fails at once; the reply handler is registered only for a request
        // that started.
        if (!ret.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = ret.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        MechaPageController.Instance.ParticleControl(page.ParticleUpStar, false);
        // Unregistering before registering keeps a single handler even after repeated clicks.
        Singleton<MechaSystemManager>.Instance.UnregisterHandler(Singleton<MechaSystemManager>.Instance.MechaStarUpGrade, ActionMehcaUpStar);
        Singleton<MechaSystemManager>.Instance.RegisterHandler(Singleton<MechaSystemManager>.Instance.MechaStarUpGrade, ActionMehcaUpStar);
    }
	/// <summary>
    /// mecha up star action 
	/// </summary>
	/// <param name="obj">Object.</param>
    public void ActionMehcaUpStar(object obj)
    {
        ResultActionModel model = obj as ResultActionModel;
        Singleton<MechaSystemManager>.Instance.UnregisterHandler(Singleton<MechaSystemManager>.Instance.MechaStarUpGrade, ActionMehcaUpStar);
        // A null reply, or one that is not a ResultActionModel, counts as success and still goes
        // on to the mecha change.
        if (model != null && !model.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = model.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        //这里要做切换机甲
        ResultActionModel changemodel = Singleton<MechaSystemManager>.Instance.RequestChangePlayerMecha(page.NewMechaId);
        // Same unregister-then-register pairing, this time for the change reply.
        Singleton<MechaSystemManager>.Instance.UnregisterHandler(Singleton<MechaSystemManager>.Instance.ChangeEquipMecha, ActionChangeMechaModel);
        Singleton<MechaSystemManager>.Instance.RegisterHandler(Singleton<MechaSystemManager>.Instance.ChangeEquipMecha, ActionChangeMechaModel);

    }
	/// <summary>
    /// change eqip mecha .
	/// </summary>
	/// <param name="o">object.</param>
    public void ActionChangeMechaModel(object o)
    {
        Singleton<MechaSystemManager>.Instance.UnregisterHandler(Singleton<MechaSystemManager>.Instance.ChangeEquipMecha, ActionChangeMechaModel);
        // Runs for any change reply, since this handler does not inspect o.
        page.UpStarAction();
        MechaPageController.Instance.UpdataMechaPageData();
        MechaPageController.Instance.UpdataMechaMain ();
        MechaAdvanceSuccessControl.Instance.SetActiveMechaAdvanceSuccess (MechaAdvanceSuccessType.Mecha);
    }
}
