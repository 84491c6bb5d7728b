/*
 * Fills the mecha cannon page from the MechaPageModel held by MechaPageController and wires the
 * hold-to-explain handlers on the skill slots. UpdataCannonPage is the entry point and runs a
 * fixed sequence. It caches the model, writes stats, sliders and skill slots, then lets the
 * stage-up and max-level checks override buttons and experience display. After that it writes
 * upgrade costs and asks ShowModelController to show the cannon model. Start only registers the
 * slot press handlers. ShowTextTip is called separately to show an upgrade or stage-up result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

public class MechaCannonPageInfo : MonoBehaviour
{
	/// <summary>
	/// Cached page model that every display method reads; it stays null until InitMechaPageModel
	/// runs, so the other methods must not be called before it.
	/// </summary>
	private MechaPageModel mechaPageModel;

	[System.Serializable]
	public class CannonBase
	{
		public Text FirePower; //火力
		public Text DMG; //伤害
		public Text Reload; //装填
		public Text Area; //面积
		public Text FireRate; // 射速
	}

	[System.Serializable]
	public class CannonBall
	{
		public string Name; //名称
		public Image BGicon_1; //图标底
		public Image BGicon_2; //图标底
		public Text Lv;
		public Text Lvevl;
		public Text TextEffect; //效果文本
		public GameObject Text_Lock; //未解锁显示框
		public GameObject Image_Lock; //未解锁遮罩
		public GameObject ObjExplain;
		public Text cannonSkillName;  //已经解锁的技能名称
		public Text Text_Descoprtion; //解说文本
	}

	public CannonBase nowCannon; //炮弹当前属性
	public CannonBase nextCannon; //下一级属性
	/// <summary>
	/// Skill slots, matched by index to the model's skill level list; RegisterEvent wires only the
	/// first four.
	/// </summary>
	public List<CannonBall> cannonBall = new List<CannonBall>(); //炮弹属性
	public Text CannonName; //炮弹名字
	public Text CannonLevel; //炮弹等级
	public Slider Slider_StarRate; //星级
	public Slider Slider_Experience; //经验条
	public Text CannonEx; //经验值
	public Text CannonMaxEx; //最大经验值
	public Text ConsumeCoin; //消耗金币
	public Text MetalNum; //消耗金属碎片
	public GameObject Meterials; //升级材料
	public GameObject ButtonUpStage; //升阶按钮
	public GameObject ButtonOption; //升级按钮
	public GameObject MaxLevelObj; //火炮达到最大等级显示信息
	public GameObject ResultTipPos; //显示升级信息位置
	public GameObject ResultTipPrefab; //显示升级信息预设

	private GameObject tempCannon; //模型炮弹;
	private GameObject cannonObj;

	public void Start ()
	{
		RegisterEvent(); //注册长按炮弹技能事件
	}
    

    #region  初始化UI数据
    /// <summary>初始化机甲炮台数据</summary>

    private void InitMechaPageModel()
	{
		// Fetches the model only once, so later calls keep reading the same instance; the model's
		// fields are re-read on each refresh.
		if (this.mechaPageModel == null)
		{
			this.mechaPageModel = MechaPageController.Instance.MechaPageModel;
			
		}
	}

    /// <summary> 初始化UI数据</summary>

    void InitUi()
	{
		CannonName.text = mechaPageModel.CannonName; //炮弹名字
		CannonLevel.text = mechaPageModel.CannonStageLevel + "阶" + mechaPageModel.CannonStarLevel + "星"; //炮弹等级
		MechaPageController.Instance.UIMechaNameColor(mechaPageModel.CannonStageLevel, CannonName);
		MechaPageController.Instance.UIMechaNameColor(mechaPageModel.CannonStageLevel, CannonLevel);
		// Ten stars fill the star slider, matching the ten-star requirement enforced in
		// CheckOpenUpStage.
		Slider_StarRate.maxValue = 10; //星级最大值
		Slider_StarRate.value = mechaPageModel.CannonStarLevel; //星级
		Slider_Experience.maxValue = (float)mechaPageModel.CannonMaxEx; //经验值最大值
		Slider_Experience.value = (float)mechaPageModel.CannonEx; //经验值
		CannonMaxEx.text = Slider_Experience.maxValue.ToString(); //最大经验值文本
		CannonEx.text = Slider_Experience.value.ToString(); //经验值文本
		// MetalNum gets the same text as FirePower here; UpGradeOrUpLevelData runs afterwards and
		// replaces it when the cost list contains item 7.
		MetalNum.text = nowCannon.FirePower.text = "火力：" + mechaPageModel.CannonFriePower; //火力
		nowCannon.DMG.text = mechaPageModel.CannonATK.ToString("f0"); //火炮等级伤害
		nowCannon.Reload.text = mechaPageModel.CannonReload.ToString("f0"); //火炮装填时间
		nowCannon.Area.text = mechaPageModel.CannonArea.ToString("f2"); //范围伤害
		nowCannon.FireRate.text = mechaPageModel.CannonClip.ToString("f0"); //攻速

		nextCannon.DMG.text = "+" + mechaPageModel.NextCannonATK.ToString("f0"); //火炮等级伤害
		nextCannon.Reload.text = "+" + mechaPageModel.NextCannonReload.ToString("f0"); //火炮装填时间
		nextCannon.Area.text = "+" + mechaPageModel.NextCannonArea.ToString("f2"); //范围伤害
		nextCannon.FireRate.text = "+" + mechaPageModel.NextCannonClip.ToString("f0"); //攻速

		List<MechaSkillUpGradeModel> saveList = mechaPageModel.cannonSkillLevelList;

		// cannonBall must have at least as many entries as the skill list, or the index throws
		// ArgumentOutOfRangeException.
		for (int j = 0; j < saveList.Count; j++)
		{
			cannonBall[j].Lvevl.text = saveList[j].skillLevel.ToString();
			cannonBall[j].Lv.text = cannonBall[j].Lvevl.text;
		}

		List<double> IsLock = new List<double>();
		for (int i = 0; i < saveList.Count; i++)
		{
			IsLock.Add(saveList[i].skillTriggerChance);
		}
		// A skill counts as unlocked when its trigger chance is nonzero; the lock frame and mask
		// are hidden only on that branch.
		for (int i = 0; i < IsLock.Count; i++)
		{
			if (IsLock[i] != 0)
			{
				cannonBall[i].Text_Lock.SetActive(false);
				cannonBall[i].Image_Lock.SetActive(false);
				cannonBall[i].cannonSkillName.text = cannonBall[i].Name + " Lv." + cannonBall[i].Lv.text;
				cannonBall[i].cannonSkillName.color = Color.white;
			}
			else
			{
				cannonBall[i].cannonSkillName.color = Color.red;
				// The rich-text tag keeps the name white while the red label color applies to the
				// not-open suffix.
				cannonBall[i].cannonSkillName.text = "<color=#ffffff>" + cannonBall[i].Name + "</color>" + "(未开启)";
			}

			MechaPageController.Instance.UIConnonIconColor(saveList[i].skillLevel, cannonBall[i].BGicon_1);
			MechaPageController.Instance.UIConnonIconColor(saveList[i].skillLevel, cannonBall[i].BGicon_2);
		}

		for (int i = 0; i < saveList.Count; i++)
		{
			// The stored chance is divided by 100 before display; for example 2500 gives x = 25,
			// shown as "25%".
			double x = saveList[i].skillTriggerChance / 100d;
			double y = saveList[i].skillEffect;
			// The slot index alone picks the effect wording; slots past index 3 keep their
			// previous effect text, which is still copied into the description.
			switch (i)
			{
				case 0:
					cannonBall[i].TextEffect.text = string.Format("{0}%概率提升火炮的{1}%伤害", x, y);
					break;
				case 1:
					cannonBall[i].TextEffect.text = string.Format("{0}%概率降低{1}%移动速度", x, y);
					break;
				case 2:
					cannonBall[i].TextEffect.text = string.Format("{0}%概率降低{1}%攻速", x, y);
					break;
				case 3:
					cannonBall[i].TextEffect.text = string.Format("{0}%概率造成{1}秒眩晕", x, y);
					break;
			}
			cannonBall[i].Text_Descoprtion.text = cannonBall[i].TextEffect.text;
		}


	}
    #endregion

    /// <summary> 检查 并开启炮弹升阶按钮</summary>
    public void CheckOpenUpStage()
    {
		bool OpenUpStage = false; //炮弹升阶按钮关闭状态
        // Upgrade type 2 for the player's current cannon level marks the stage-up state; any other
        // type shows the normal upgrade button.
        if (MechaSystemManager.Instance.GetMechaCannonUpGradeModel(MechaSystemManager.Instance.PlayerMechaCannon.cannonLevel).upGradeType == 2)
		{
			OpenUpStage = true;
		}
		if (OpenUpStage)
		{
			ButtonUpStage.SetActive(true); //开启升阶按钮
			ButtonOption.SetActive(false);
			MaxLevelObj.SetActive(false);
			// Must run after InitUi, because these lines overwrite the star slider, experience
			// texts and experience slider set there.
			Slider_StarRate.value = 10;//一阶满十星才能升阶
			// The shown experience is the player's cannon experience plus the Exp of the level
			// record CannonLevel - 1, and the max is that same Exp. The slider is forced full at 1
			// of 1.
			CannonEx.text = (mechaPageModel.PlayerMechaCannon.cannonExp + MechaSystemManager.Instance.GetMechaCannonUpGradeModel(mechaPageModel.CannonLevel - 1).Exp).ToString();
			CannonMaxEx.text = MechaSystemManager.Instance.GetMechaCannonUpGradeModel(mechaPageModel.CannonLevel - 1).Exp.ToString();
			Slider_Experience.maxValue = 1;
			Slider_Experience.value = 1;
		}
		else
		{
			ButtonUpStage.SetActive(false);
			ButtonOption.SetActive(true);
			MaxLevelObj.SetActive(false);
		}

		// Runs after both branches, so reaching the configured max level hides both buttons
		// whatever the upgrade type. It also hides the next-level stat deltas.
		if (mechaPageModel.CannonLevel >= SystemConfigBll.Instance.MechaMaxCannonLevel)//超出最大值显示
        {
			ButtonUpStage.SetActive(false);
			ButtonOption.SetActive(false);
			MaxLevelObj.SetActive(true);

			nextCannon.DMG.gameObject.SetActive(false);
			nextCannon.Reload.gameObject.SetActive(false);
			nextCannon.Area.gameObject.SetActive(false);
			nextCannon.FireRate.gameObject.SetActive(false);
		}
	}
    /// <summary>更新火炮炮弹升级或升级数据</summary>
    public void UpGradeOrUpLevelData() 
    {
		ConsumeCoin.text = mechaPageModel.ConsumeCoin + "金币"; //升阶消耗金币

		CommonItemModel model1 = null; //炮铁碎片，铜碎片
		MechaMatBaseModel mechaMatModel = null;
		// Each cost item is looked up in MechaMatBll, but that result is used only for item 8,
		// where its ColorLevel is passed to the materials widget.
		for (int i = 0; i < mechaPageModel.CannonCostItemList.Count; i++)
		{
			model1 = mechaPageModel.CannonCostItemList[i];
			mechaMatModel = MechaMatBll.Instance.GetMechaMaterial(model1.ItemID);

			if (model1.ItemID == 8)
			{
				MechaUpGradeMeterials meterial1 = Meterials.GetComponent<MechaUpGradeMeterials>();
				meterial1.InitData(model1.ItemType, model1.ItemID, model1.ItemNumber, mechaMatModel.ColorLevel);
			}

			if (model1.ItemID == 7)
			{
				PlayerMechaMatModel MatModel = PlayerMechaMatBll.GetPlayerMechaMatById(model1.ItemID);
				// A missing player material record shows as "0" rather than throwing.
				if (MatModel == null)
				{
					MetalNum.text = "0";
				}
				else
				{
					MetalNum.text = MatModel.Number.ToString();
				}
			}

		}
	}

    /// <summary>初始化3D模型</summary>
    public void Init3DModel() //初始化3d模型
    {
		// The model comes from the equipped mecha; a cannonId of 3 builds the path
		// "Cannon/Cannon_3".
		PlayerMechaModel mechaModel = MechaSystemManager.Instance.GetPlayerMechaModel(MechaSystemManager.Instance.equipPlayerMechaID);
		string path = "Cannon/Cannon_" + mechaModel.cannonId;
		ShowModelController.Instance.Creat3DShowCannon(path);
	}

    #region 注册事件
    /// <summary>注册事件</summary>
    public void RegisterEvent()
    {
        // Each case assigns handlers with "=", so calling this again replaces them instead of
        // stacking them. ObjExplain's parent must carry a SignInGoodsEvent component, or the call
        // throws NullReferenceException.
        for (int i = 0; i < cannonBall.Count; i++)
        {
            switch (i)
            {
                case 0:
					// Pressing the slot shows its explanation panel and releasing hides it.
					cannonBall[0].ObjExplain.transform.parent.GetComponent<SignInGoodsEvent>().OnDown = (() =>
					{

						cannonBall[0].ObjExplain.SetActive(true); //打开物品介绍
					});
					cannonBall[0].ObjExplain.transform.parent.GetComponent<SignInGoodsEvent>().OnUp = (() =>
					{

						cannonBall[0].ObjExplain.SetActive(false);
					});
					break;
                case 1:
					cannonBall[1].ObjExplain.transform.parent.GetComponent<SignInGoodsEvent>().OnDown = (() =>
					{

						cannonBall[1].ObjExplain.SetActive(true);
					});
					cannonBall[1].ObjExplain.transform.parent.GetComponent<SignInGoodsEvent>().OnUp = (() =>
					{

						cannonBall[1].ObjExplain.SetActive(false);
					});
					break;
                case 2:
					cannonBall[2].ObjExplain.transform.parent.GetComponent<SignInGoodsEvent>().OnDown = (() =>
					{

						cannonBall[2].ObjExplain.SetActive(true);
					});
					cannonBall[2].ObjExplain.transform.parent.GetComponent<SignInGoodsEvent>().OnUp = (() =>
					{

						cannonBall[2].ObjExplain.SetActive(false);
					});
					break;

                case 3:
					cannonBall[3].ObjExplain.transform.parent.GetComponent<SignInGoodsEvent>().OnDown = (() =>
					{

						cannonBall[3].ObjExplain.SetActive(true);
					});
					cannonBall[3].ObjExplain.transform.parent.GetComponent<SignInGoodsEvent>().OnUp = (() =>
					{

						cannonBall[3].ObjExplain.SetActive(false);
					});
					break;
				default:
					break;
            }
        }
    }
    #endregion

    /// <summary>更新火炮UI界面</summary>
    public void UpdataCannonPage() //更新面板
    {
		// Order matters: the model must be cached before anything reads it, and CheckOpenUpStage
		// must follow InitUi so its overrides are not undone.
		InitMechaPageModel();
		InitUi();
		CheckOpenUpStage();
		UpGradeOrUpLevelData();
		Init3DModel();
    }

    /// <summary>显示火炮炮弹升级•升阶提示</summary>
    public void ShowTextTip(bool OneFoster, bool Upstage)  //显示火炮炮弹升级•升阶提示
    {
        // A stage-up result takes priority and shows a plain tip page; OneFoster is then ignored.
        if (Upstage)
        {
			CommonToolPageManager.Instance.Current_Tips = "火炮升阶成功";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
		}
        else
        {
			// Reads the totals MechaSystemManager holds at the time of the call and passes them
			// unchanged to the tip.
			int totalExp = MechaSystemManager.Instance.totalExp; //总经验
			int smallExp = MechaSystemManager.Instance.smallCrtCount;
			int levelExp = MechaSystemManager.Instance.levelCrtCount; //暴击一次倍数
			int bigExp = MechaSystemManager.Instance.bigCrtCount; //暴击两次倍数
			GameObject go = Instantiate(ResultTipPrefab) as GameObject;
			go.transform.SetParent(ResultTipPos.transform);
			// Resetting local position and scale after parenting places the tip at the anchor's
			// origin, whatever transform the prefab was saved with.
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			ExResultTipControl tipPage = go.GetComponent<ExResultTipControl>();
			tipPage.Init(OneFoster, totalExp, smallExp, levelExp, bigExp);
		}
	}
}
