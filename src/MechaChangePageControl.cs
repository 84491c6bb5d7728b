/*
 * Builds the mecha selection list. Start and SetPageActive both call InitMechaList, which destroys
 * the cloned items and in-use markers from the previous build, then clones one item for each entry
 * of the manager's mecha base data dictionary and hands that item its model. Each MechaItem uses
 * the static Instance, set in Awake, to register its in-use marker and to trigger a rebuild after
 * a switch.
 */
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

public class MechaChangePageControl : BasicPageControl
{

	private static MechaChangePageControl instance;
	public static MechaChangePageControl Instance { get { return instance; } }

    /// <summary>机甲克隆工具</summary>
    private UICreateChildren m_CreateChildren;

    /// <summary>机甲基础数据字典</summary>
    private Dictionary<int, MechaBaseDataModel> mechaList;

    /// <summary>克隆出来的机甲list</summary>
    public List<GameObject> mechaTempList;

    /// <summary>显示已经正在使用的机甲list</summary>
    public List<GameObject> isUseTempList;

	public void Awake()
	{
		instance = this;
		m_CreateChildren = GetComponent<UICreateChildren>();
	}

	void Start()
	{
		mechaList = MechaSystemManager.Instance.mechaBaseDataDic;
		InitMechaList();
	}

	/// <summary>
	/// 激活
	/// </summary>
	public override void SetPageActive()
	{
		InitMechaList();
		base.SetPageActive();
	}

	/// <summary>
	/// 关闭
	/// </summary>
	public void SetPageDeactive()
	{
		base.SetPageDeactive();
		// Closing this page also hides the MechaOtherPageControl page.
		MechaOtherPageControl.Instance.SetPageDeactive();
	}

	#region Button事件
	/// <summary>
	/// 返回按钮
	/// </summary>
	public void ButtonBack_OnClick()
    {
        SetPageDeactive();
    }

	#endregion

	/// <summary>
	/// 初始化列表数据
	/// </summary>
	public void InitMechaList()
	{
		// The dictionary is read from the manager again when it is unset or empty, so a call made
		// before Start still has data to build from.
		if (mechaList == null || mechaList.Count <= 0)
		{
			mechaList = MechaSystemManager.Instance.mechaBaseDataDic;
		}

		if (mechaTempList != null && mechaTempList.Count >= 0)
		{
			for (int i = 0; i < mechaTempList.Count; i++)
			{
				Destroy(mechaTempList[i]);
			}
		}
		mechaTempList = new List<GameObject>();

		if (isUseTempList != null && isUseTempList.Count >= 0)
		{
			for (int i = 0; i < isUseTempList.Count; i++)
			{
				Destroy(isUseTempList[i]);
			}
		}
		// Both lists are replaced before any item is created, because MechaItem.Init appends its
		// ImageUse to this instance's isUseTempList.
		isUseTempList = new List<GameObject>();

		foreach (MechaBaseDataModel model in mechaList.Values)
		{
			GameObject go = m_CreateChildren.CreateOneItem();
			MechaItem mechaItem = go.GetComponent<MechaItem>();
			mechaItem.Init(model);
			mechaTempList.Add(go);
		}

	}
}
