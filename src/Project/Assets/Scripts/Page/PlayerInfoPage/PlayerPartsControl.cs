/*
 * Builds one toggle per player part from a part-id dictionary and keeps them in sync: the first
 * UpdateData call creates items through the child UICreateChildren, and later calls only refresh
 * items already created. All toggles join the parent's ToggleGroup, and any value change records
 * the part id and opens the part upgrade page unless it is already current.
 */
using UnityEngine;
using MelvaLio.Model;
using System.Collections.Generic;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using System;

public class PlayerPartsControl : MonoBehaviour
{
	UICreateChildren uiCreateParts;
	Dictionary<int, PlayerPartItem> PlayerPartItemDic=new Dictionary<int, PlayerPartItem>();
	/// <summary>
	/// Cleared after the first CreateParts, so later UpdateData calls create nothing and skip ids
	/// not created then.
	/// </summary>
	bool createOnce=true;
	// Use this for initialization
	void Awake ()
	{
		uiCreateParts=transform.GetComponentInChildren<UICreateChildren>();
	}
	public void  CreateParts(Dictionary<int,int> partdic)
	{
		PlayerPartItemDic.Clear();
		foreach(KeyValuePair<int,int> kv in partdic)
		{		
			GameObject obj = uiCreateParts.CreateOneItem();
			PlayerPartItem item = obj.GetComponent<PlayerPartItem>();
			if (item != null)
			{
				item.UpdateData(kv.Key, kv.Value );
			}
			PlayerPartItemDic.Add(kv.Key,item);
			Toggle toggle=obj.GetComponent<Toggle>();		
			toggle.group=obj.transform.parent.GetComponent<ToggleGroup>();		
			toggle.onValueChanged.AddListener ((change) => OnValueChange_Parts(obj));
			
		}
		createOnce=false;

	}

	public void UpdateFocus(int focusid)
	{
		foreach(KeyValuePair<int,PlayerPartItem> kv in PlayerPartItemDic)
		{
			if(kv.Key==focusid)
			{
				kv.Value.GetComponent<Toggle> ().isOn=true;
			}else
			{
				kv.Value.GetComponent<Toggle> ().isOn=false;
			}
		
		}

	}
	public void UpdateData( Dictionary<int,int> partdic)
	{
		if(createOnce)
		{
			CreateParts(partdic);
			
		}
		foreach(KeyValuePair<int,int> kv in partdic)
		{	
			if(PlayerPartItemDic.ContainsKey(kv.Key))
			{
				PlayerPartItemDic[kv.Key].UpdateData(kv.Key,kv.Value);

			}
		}

	}
	public void OnValueChange_Parts(GameObject partobj)
	{
		// The object name must be "Part_" followed by an integer, e.g. Part_4 gives 4; any other
		// name makes int.Parse throw.
		int id=int.Parse(partobj.name.Replace("Part_",string.Empty));

		UICommonPageData.Instance.OnfocusPlayer_PartId=id;

		if (!CommonToolPageManager.Instance.IsCurrentPage ("PlayerPartUpgradePage")) {
			UICommonPageData.Instance.currentDefendPartType=UICommonPageData.DefendPartType.Player;
			CommonToolPageManager.Instance.OpenToolPageWithName ("PlayerPartUpgradePage", true);
		}
	}	
}
