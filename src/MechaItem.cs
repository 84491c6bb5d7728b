/*
 * Drives one entry in the mecha selection list. Init copies display data from a MechaBaseDataModel
 * and decides in-use and locked state from the equipped player mecha and its star level. It then
 * registers the in-use marker with MechaChangePageControl, and InitUi applies everything to the
 * UI. Clicking an entry that is not in use requests a switch, hides every marker except its own at
 * once, and waits for the ChangeEquipMecha event, whose handler refreshes the mecha page and
 * rebuilds the whole list.
 */
using UnityEngine.UI;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

public class MechaItem : MonoBehaviour
{

	public Image ImageMecha;
	public Text TextMechaName;

	public Image ImageSkill;
	public Text TextSkillName;
	public Text TextSkillDescription;
	public GameObject ImageUse;
	public GameObject Lock;
	public Text TextLock;

	/// <summary>机甲编号</summary>
    private int mechaID;

	/// <summary>机甲图标</summary>
	private string mechaIcon;
	/// <summary>机甲名称</summary>
	private string mechaName;
	/// <summary>机甲3D模型</summary>
	private string mecha3DModel;

	/// <summary>机甲被动技能名称</summary>
	private string mechaSkillName;
	/// <summary>机甲被动技能描述</summary>
	private string mechaSkillDescription;
	/// <summary>机甲被动技能图标</summary>
	private string mechaSkillIcon;

	/// <summary>机甲是否正在使用</summary>
	private bool isUsed;
	/// <summary>是否锁定</summary>
	private bool isLock;

	/// <summary>显示机甲资源文件名</summary>
	private string pathName = "Mecha_2";

	void Start()
	{

	}

	void Update()
	{

	}

    /// <summary>初始化机甲UI</summary>
	public void Init(MechaBaseDataModel model)
	{

		PlayerMechaModel mechaModel = MechaSystemManager.Instance.GetPlayerMechaModel(MechaSystemManager.Instance.equipPlayerMechaID);
		// If the equipped mecha or its star data is missing, Init stops here. The item's UI is
		// left as created, and its marker is not added to isUseTempList.
		if (mechaModel == null)
		{
			return;
		}


		MechaStarEffectModel starModel = MechaSystemManager.Instance.GetMechaStarEffectModel(mechaModel.mechaStarLv);
		if (starModel == null)
		{
			return;
		}

        mechaID = model.mechaId;
        mechaIcon = "Mecha" + model.mechaId;
        mechaName = model.mechaName;
        isUsed = (mechaID == mechaModel.mechaId);

		// Locking depends on the equipped mecha's star level: with unLockMechaId 3, mecha 4 is
		// locked and mechas 1 to 3 are not.
		if (starModel.unLockMechaId < mechaID)
		{
			isLock = true;
		}
		else {
			isLock = false;
		}

		MechaSkillBaseDataModel skillModel = MechaSystemManager.Instance.GetMechaSkillBaseData(model.mechaId); //放到这里有性能优化问题，这个数据可以在登录的时候就获取到持有一份

		mechaSkillName = skillModel.skillName;
		mechaSkillDescription = skillModel.skillDescription;
		mechaSkillIcon = skillModel.skillIcon;
		pathName = "Mecha_" + model.mechaId ;

		// Registering the marker lets ChangeOtherMechaState on any item hide it.
		MechaChangePageControl.Instance.isUseTempList.Add(this.ImageUse);
		SetTextLock(mechaID);
		InitUi();
	}

	/// <summary>初始化UI元素</summary>
    public void InitUi()
    {
        ImageMecha.sprite = UICommonUtils.LoadSprite(mechaIcon);
        TextMechaName.text = mechaName;

        ImageSkill.sprite = UICommonUtils.LoadSprite(mechaSkillIcon);
        TextSkillName.text = mechaSkillName;
        TextSkillDescription.text = mechaSkillDescription;

        if (isUsed)
        {
            ImageUse.SetActive(true);
        }
        else
        {
            ImageUse.SetActive(false);
        }

        if (isLock)
        {
            Lock.SetActive(true);
        }
        else
        {
            Lock.SetActive(false);
        }
    }

    /// <summary>显示机甲解锁的星级文本内容</summary>
	public void SetTextLock(int index)
	{
		// Ids 1 to 7 map to the matching star-count text, and any other id leaves TextLock
		// unchanged. The text follows the mecha id, not unLockMechaId.
		switch (index)
		{
			case 1:
				TextLock.text = "一星解锁";
				break;
			case 2:
				TextLock.text = "二星解锁";
				break;
			case 3:
				TextLock.text = "三星解锁";
				break;
			case 4:
				TextLock.text = "四星解锁";
				break;
			case 5:
				TextLock.text = "五星解锁";
				break;
			case 6:
				TextLock.text = "六星解锁";
				break;
			case 7:
				TextLock.text = "七星解锁";
				break;
		}
	}


	/// <summary>点击机甲按钮事件</summary>
	public void OnButtonMechaItemClick()
	{
		// The entry already in use only shows a tip. Current_Tips is set before the tips page
		// opens so that the page can show it.
		if (isUsed)
		{
			CommonToolPageManager.Instance.Current_Tips = "已经使用该机甲";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
		}
		else
		{
            ResultActionModel retModel = MechaSystemManager.Instance.RequestChangePlayerMecha(mechaID);
            if (retModel.IsSuccess == false)
            {
                CommonToolPageManager.Instance.Current_Tips = retModel.ErrorMsg;
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            }
            else
            {
                // The handler is registered only after a successful request, and Action removes it
                // on its first call.
                MechaSystemManager.Instance.RegisterHandler(MechaSystemManager.Instance.ChangeEquipMecha, Action);
			    // The markers are updated right away instead of waiting for the event.
			    ChangeOtherMechaState();
            }

        }
	}

    /// <summary>监听事件后的处理</summary>
	public void Action(object o)
    {
        MechaSystemManager.Instance.UnregisterHandler(MechaSystemManager.Instance.ChangeEquipMecha, Action);

        MechaPageController.Instance.UpdataMechaPageData();
        // Rebuilding destroys every cloned item, this one included, and creates new items that
        // reflect the newly equipped mecha.
        MechaChangePageControl.Instance.InitMechaList();
    }

    /// <summary>改变其他机甲gameObject的显示状态</summary>
    public void ChangeOtherMechaState()
	{
		for (int i = 0; i < MechaChangePageControl.Instance.isUseTempList .Count ; i++)
		{
			MechaChangePageControl.Instance.isUseTempList[i].SetActive(false);
		}

		ImageUse.SetActive(true);
	}

}
