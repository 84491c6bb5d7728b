/*
 * Builds the cannon selection page. Activating the page rebuilds the list: it copies the cannon
 * data reference from MechaSystemManager the first time, destroys previously created item objects
 * and use markers, and creates one CannonItem per cannon through UICreateChildren. Each CannonItem
 * adds its use marker to isUseTempList during Init, so that list is reset before items are
 * created. AutoChangeCannon derives a cannon id from the cannon level and requests the change, and
 * Action refreshes the mecha page and this list when the skin-change event arrives.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Bll;

public class CannonChangePageControl : BasicPageControl 
{
	private static CannonChangePageControl instance;
	private UICreateChildren m_CreateChildren;
	/// <summary>
	/// Starts empty and is replaced by the manager's dictionary on the first build.
	/// </summary>
	private Dictionary<int, MechaCannonBaseDataModel> cannonList = new Dictionary<int, MechaCannonBaseDataModel>();
	public List<GameObject> cannonTempList;
	public List<GameObject> isUseTempList;

	public static CannonChangePageControl Instance
	{
		get
		{
			return instance;
		}
	}

	public void Awake()
	{
		instance = this;
		m_CreateChildren = GetComponent<UICreateChildren>();
	}

	// Use this for initialization
	void Start () 
	{
		
	}

	public override void SetPageActive()
	{
		InitCannonList();
		base.SetPageActive();
	}

	public void SetPageDeactive()
	{
		base.SetPageDeactive();
	}

	public void ButtonBack_OnClick()
	{
		SetPageDeactive();
	}

	public void Update () 
	{
		
	}

	public void InitCannonList()
	{
		// The reference is taken only while the dictionary is empty; once it is filled, later
		// changes come through the shared reference.
		if(cannonList!=null && cannonList.Count <= 0)
		{
			cannonList = MechaSystemManager.Instance.mechaCannonBaseDataDic;
		}
		// Count >= 0 holds for any list, so only the null test filters here.
		if(cannonTempList!=null && cannonTempList.Count >= 0)
		{
			for(int i = 0 ; i < cannonTempList.Count ; i++)
			{
				Destroy(cannonTempList[i]);
			}
		}
		cannonTempList = new List<GameObject>();
		// Use markers belong to the item objects destroyed above; the list is emptied so new items
		// can register theirs.
		if(isUseTempList!=null && isUseTempList.Count >= 0)
		{
			for(int i = 0 ; i < isUseTempList.Count ; i++)
			{
				Destroy(isUseTempList[i]);
			}
		}
		isUseTempList = new List<GameObject>();
		foreach(MechaCannonBaseDataModel item in cannonList.Values)
		{
			GameObject parent = m_CreateChildren.CreateOneItem();
			CannonItem itemData = parent.GetComponent<CannonItem>();
			itemData.Init(item);
			cannonTempList.Add(parent);
		}
	}

	public void AutoChangeCannon()
	{
		// Levels 1–11 give 0 and 12–22 give 1; for example, level 23 gives 22/11 = 2.
		int temp = (MechaSystemManager.Instance.PlayerMechaCannon.cannonLevel - 1) / 11;

		//大于最大开启的火炮
		if (temp > cannonList.Count) {
			temp = cannonList.Count;
		}

		ResultActionModel res = MechaSystemManager.Instance.RequestChangePlayerCannonId(temp);
		// The handler is registered after the request call.
		MechaSystemManager.Instance.RegisterHandler(MechaSystemManager.Instance.ChangeCannonSkin,Action);
	}

	public void Action(object o)
	{
		// The handler removes itself so it reacts to one change event.
		MechaSystemManager.Instance.UnregisterHandler(MechaSystemManager.Instance.ChangeCannonSkin,Action);
		MechaPageController.Instance.UpdataMechaPageData();
		Instance.InitCannonList();
	}
}
