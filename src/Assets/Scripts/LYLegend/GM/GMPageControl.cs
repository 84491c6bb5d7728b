/*
 * Fills the page's Text with customer-service lines from CustomerServerBll, one per line, and only
 * then activates the base page. InitData registers a callback before reading the list. If the list
 * is already there, it unregisters and renders at once; otherwise the callback renders when the
 * data arrive and report success.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
//GM页面，
public class GMPageControl : BasicPageControl {

	public const string CustomerServiceInfo = "CustomerServiceInfo";

	public GameObject Content;
	public List<string> serverInfolist;

	public override void SetPageActive()
	{
		InitData();
	}

	public void InitData()
	{
		CustomerServerBll.Instance.RegisterHandler(CustomerServiceInfo,Action_UpdataData);
		 serverInfolist = CustomerServerBll.Instance.GetInfoList();
		if(serverInfolist!=null)
		{
			CustomerServerBll.Instance.UnregisterHandler(CustomerServiceInfo,Action_UpdataData);
			string tempstr = string.Empty;
			for(int i=0;i<serverInfolist.Count;i++)
			{
				tempstr += serverInfolist[i] + "\n";
			}
			Content.GetComponent<Text>().text = tempstr;
			base.SetPageActive();
		}

	}

	private void Action_UpdataData(object result)
	{
		CustomerServerBll.Instance.UnregisterHandler(CustomerServiceInfo,Action_UpdataData);
		// The callback payload must be a boxed bool; a failed result or a null list skips
		// rendering and base activation.
		bool Successed = (bool)result;
		serverInfolist = CustomerServerBll.Instance.GetInfoList();
		if(!Successed || serverInfolist == null)
			return;
		string tempstr = string.Empty;
		for(int i=0;i<serverInfolist.Count;i++)
		{
			tempstr += serverInfolist[i] + "\n";
		}
		Content.GetComponent<Text>().text = tempstr;
		base.SetPageActive();
	}


}
