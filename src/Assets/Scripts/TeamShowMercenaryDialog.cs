/*
 * Extends the attribute panel with a header of icon, type, power, name and level for the mercenary
 * comparison. ComparedShowController holds two such panels, one for the deployed mercenary and one
 * for the chosen mercenary, and shows or hides them as a pair.
 */
using UnityEngine;
using UnityEngine.UI;
//雇佣兵数据对比控制器
public class ComparedAttributeInfoShow : AttributeInfoShow
{
	//雇佣兵的头像
	public Image IconSprite;
	//雇佣兵显示的信息
	public GameObject ShowInfoActive;
	public Text Power;//战力值
	public Text Name;//名字
	public Text Level;//等级
	public Image TypeSprite;//类型

	/// <summary>
	/// Fills only the header. The attribute rows still come from the inherited GetShowAttributes.
	/// </summary>
	public void SetMoreThings(PlayerAttriBute MyAttrubutes)
	{
		IconSprite.sprite = MyAttrubutes.IconSprite;
		TypeSprite.sprite = MyAttrubutes.TypeSprite;
		Power.text = string.Format("战力    {0}",MyAttrubutes.Power);
		Name.text = MyAttrubutes.Name;
		Level.text = string.Format("LV{0}",MyAttrubutes.Level);
	}
}
//雇佣兵对比控制器-----------------------------------------
public class ComparedShowController : BasicPageControl {

	/// <summary>
	/// Assigned in Start. MercenaryCamp.ClickComparedButton goes through Instance, so it is null
	/// before that.
	/// </summary>
	private static ComparedShowController instance;
	//当前雇佣兵
	public ComparedAttributeInfoShow MyMercenary;//本身携带的雇佣兵
	public ComparedAttributeInfoShow ChoiceMercenary;//当前选择的雇佣兵
	public static ComparedShowController Instance
	{
		get{
			return instance;
		}
	}
	void Start () {
		instance = this;
	}
	public void SeeNowAttribute()
	{ }
	public void SeeMaxAttribute()
	{ }
	public void ClosePage()
	{
		SetPageDeactive();
	}
	public void ConfirmChoice()
	{
		SetPageDeactive();
	}
	public override void SetPageDeactive ()
	{
		// Hides both header blocks before the base class deactivates the page.
		MyMercenary.ShowInfoActive.SetActive(false);
		ChoiceMercenary.ShowInfoActive.SetActive(false);
		base.SetPageDeactive ();
	}
	public override void SetPageActive ()
	{
		// Collects the data first, so the page is filled before the base class shows it.
		GetAllThings();
		base.SetPageActive ();
	}
	public void GetAllThings()
	{}
}
