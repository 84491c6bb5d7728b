/*
 * Fills in the detail page for the selected team member. SetAllInfo reads TeamConntroller.IsPlayer
 * to pick the player or mercenary layout for the basic-info and attribute panels. The isUprgrade
 * flag routes ClickBasiButton to either the upgrade panel or the basic panel. UpgradeQuality
 * switches into upgrade mode, and SetAllInfo switches back out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
//穿戴装备的控制中心
public class PlayerInfoController:BasicPageControl{
	/// <summary>
	/// Assigned in Start, so Instance is null before that.
	/// </summary>
	private static PlayerInfoController instance;

	public BasiInfoShow BasiInfoPart;//基础信息界面
	public AttributeInfoShow DetailAttributePart;//详情信息界面
	public UpGradeInfoShow UpgradeShowPart;//升级信息界面

	public Text TheName;//当前选择的界面的名字（趋势之星 和 暗月 的字眼）

	//底部按钮信息
	public GameObject MercenaryPart;//雇佣兵界面
	public GameObject AmyAmentPart;//装备按钮
	public GameObject UpgradeBottomPart;//升级按钮

	/// <summary>
	/// Set by UpgradeQuality and cleared by SetAllInfo. ClickBasiButton reads it to decide which
	/// panel to show or hide.
	/// </summary>
	public bool isUprgrade = false;

	//玩家的基本属性
	public PlayerAttriBute PlayerAttribute = new PlayerAttriBute();
	//玩家的详情
	public BasiInfoImages BasiInfoImages = new BasiInfoImages();

	//装备的列表
	public List<ArmamentShowImages> AmyAmentList = new List<ArmamentShowImages>(); 

	public static PlayerInfoController Instance
	{
		get{
			return instance;
		}
	}
	void Start () {
		//设置静态实例
		instance = this;
	}
	//填充基础信息
	public void SetAllInfo()
	{
		isUprgrade = false;
		UpgradeBottomPart.SetActive(false);//升级按钮默认关闭
		AmyAmentPart.SetActive(true);//装备按钮默认开启
		// IsPlayer is set by the TeamerShowImages click handlers. False selects the mercenary
		// layout, and the flag is passed on as the isPlayer argument of both panels.
		if(!TeamConntroller.Instance.IsPlayer)
		{
			MercenaryPart.SetActive(true);//雇佣兵按钮
			BasiInfoPart.SetImages(BasiInfoImages,false);//雇佣兵信息
			DetailAttributePart.GetShowAttributes(PlayerAttribute,false);//详情信息
		}
		else
		{
			MercenaryPart.SetActive(false);//雇佣兵按钮
			BasiInfoPart.SetImages(BasiInfoImages,true);//基础信息
			DetailAttributePart.GetShowAttributes(PlayerAttribute,true);//详情信息
		}
	}
	//从战队返回
	public void ReturnToTeam()
	{
		PageObj.SetActive(false);
		TeamConntroller.Instance.PageObj.SetActive(true);
	}
	//退出按钮
	public void GetOutButton()
	{

	}
	//穿戴完毕按钮
	public void SpaceButton()
	{

	}
	//---------界面按钮-------
	public void ClickBasiButton(bool CanIOpen)
	{
		if(isUprgrade)
		{
			// In upgrade mode the toggle drives the upgrade panel, so the basic panel that
			// UpgradeQuality hid stays hidden.
			UpgradeShowPart.PageObj.SetActive(CanIOpen);
		}
		else
		{
			BasiInfoPart.PageObj.SetActive(CanIOpen);
		}
	}
	//点击升级按钮
	public void UpgradeQuality()
	{
		isUprgrade = true;
		UpgradeShowPart.PageObj.SetActive(true);
		BasiInfoPart.PageObj.SetActive(false);
		DetailAttributePart.PageObj.SetActive(false);
		UpgradeBottomPart.SetActive(true);
		AmyAmentPart.SetActive(false);

		// Hands over the same BasiInfoImages object that SetAllInfo used for the basic panel.
		UpgradeShowPart.SetImageValue(BasiInfoImages);
	}
}
