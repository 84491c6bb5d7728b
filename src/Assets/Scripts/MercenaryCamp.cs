/*
 * Backs the page for swapping the deployed mercenary. MercenaryImages entries write the picked
 * mercenary into TheChoice and then call SetShowCompared, which redraws the current-versus-chosen
 * name and power. The compare button opens ComparedShowController, and the return button hands
 * control back to the team page.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
//雇佣兵阵营更换
public class MercenaryCamp : BasicPageControl{
	/// <summary>
	/// Assigned in Start, so Instance is null until this component's Start has run.
	/// </summary>
	private static MercenaryCamp instance;
	public GameObject ChoiceActive;//选择的时候的显示界面
	public GameObject ShowParts;//当前雇佣兵信息
	//当前雇佣兵的列表
	public GridLayoutGroup ListOfGrip;
	public Text TheMercenaryName;//当前雇佣兵的名字
	public Text TheMercenaryPower;//当前雇佣兵的战力
	public Text TheChoiceName;//选择的雇佣兵的名字
	public Text TheChoicePower;//选择的雇佣兵战力
	public List<GameObject> MercenaryOfNowType = new List<GameObject>();

	public BasiInfoImages TheMercenary = new BasiInfoImages();//当前选择的雇佣兵的信息
	public BasiInfoImages TheChoice = new BasiInfoImages();//选择的雇佣兵的信息

	//图片值的设置
	public static MercenaryCamp Instance
	{
		get{
			return instance;
		}
	}
	void Start () {
		//设置静态实例
		instance = this;
		// Seeds the deployed mercenary with a fixed name and a power of 6212, which
		// SetShowCompared then shows.
		TheMercenary.name = "红桃K";
		TheMercenary.power = 6212;
	}
	public void ClickReturn()
	{
		PageObj.SetActive(false);
		TeamConntroller.Instance.PageObj.SetActive(true);
	}
	//设置基础显示-----------------------------------
	public void SetAllPageImage()
	{}
	//设置对比的值
	public void SetShowCompared()
	{
		TheMercenaryName.text = string.Format("已上阵      {0}",TheMercenary.name);
		TheMercenaryPower.text = string.Format("战力      {0}",TheMercenary.power.ToString());

		// A power of 0 is read as "nothing chosen". The fresh BasiInfoImages that MercenaryImages
		// assigns on deselect has power 0, so the label falls back to the unselected text while
		// the power shows 0.
		if(TheChoice.power == 0)
		{TheChoice.name = "未选择";}
		TheChoiceName.text = string.Format("当前选择      {0}",TheChoice.name);
		TheChoicePower.text = string.Format("战力        <color=red>{0}</color>",TheChoice.power.ToString());
	}
	//点击对比的按钮的响应
	public void ClickComparedButton()
	{
		ComparedShowController.Instance.SetPageActive();
	}
	//点击确认更换的按钮的响应
	public void ClickConfirmChangeButton()
	{}
	///雇佣兵队列的更新/////////
	public void FreshMercenayList()
	{
		if(MercenaryOfNowType.Count>0)
		{
			for (int i = 0; i < MercenaryOfNowType.Count; i++) 
			{
				// Destroys each tracked entry; Unity finishes the destroy at the end of the frame.
				// The list is then cleared, so it never keeps references to destroyed objects.
				Destroy(MercenaryOfNowType[i]);
			}
			MercenaryOfNowType.Clear();
		}
	}
	public void ClickTypeOfSOldierButton(GameObject ClickButton)
	{
		// The button's GameObject name must be a plain integer such as "2". Any other name makes
		// int.Parse throw a FormatException.
		int ButtonType = int.Parse(ClickButton.name);
		if(ButtonType==0)
		{

		}
		if(ButtonType==1)
		{

		}
		if(ButtonType==2)
		{
		
		}
		if(ButtonType==3)
		{
	
		}
		if(ButtonType==4)
		{

		}
	}
}
