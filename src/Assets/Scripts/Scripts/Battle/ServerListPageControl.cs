/*
 * Drives a server-selection page with two views: a paged server list split into groups of 14, and
 * a list of servers the player already has data on. SetPageActive builds the group buttons, a
 * fixed pool of 14 server items and the player-server items once, then on every call refreshes the
 * current-server header and switches to the player-server view. A group click refills the same
 * pooled items with another slice of DataControlCenter's server list. An item click sets the
 * current server on DataControlCenter and tells the InitPageControl on the "Init_Control" object
 * to reload. Items carry their identity in their GameObject names, which the click handlers parse
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class ServerListPageControl : BasicPageControl
{
	/// <summary>
	/// Group size; the methods below use the literal 14 for the same value, so both must change
	/// together.
	/// </summary>
	private const int GROUP_MAX_NUMBER = 14;

	private bool IsPlayerListShow;

	private int CurrentGroupNumber;

	private int MaxGroupNumber;

	/// <summary>
	/// Number of servers in the last group, from 1 to 14; it is set to 14 when the count divides
	/// evenly, so the last group is treated as full.
	/// </summary>
	private int MinItemNumber;

	private List<ServerListModel> strServerList = new List<ServerListModel>();

	private List<PlayerAllServerInfoModel> strServerPlayerList = new List<PlayerAllServerInfoModel>();

	/// <summary>
	/// Pool of 14 server item objects, created once and reused for every group; InitServerListItem
	/// rewrites their content on each group change.
	/// </summary>
	private List<GameObject> serverItemInGroupList = new List<GameObject>();

	private bool InitServerItemOnce = true;

	/// <summary>
	/// Default name color read from a pool item, used to undo the grey given to maintenance servers
	/// when an item is reused.
	/// </summary>
	private Color serverItemNameColor = Color.white;

	public UICreateChildren CreateServerGroup;

	public UICreateChildren CreateServerItem;

	public UICreateChildren CreateServerPlayer;

	private bool InitDataOnce = true;

	public UIServerListPageControl uiServerListPageControl;

	public GameObject SmallPage_ServerListObj;

	public GameObject SmallPage_ServerPlayerListObj;

	/// <summary>
	/// Tab label currently shown in white by Effect_ChangeFocus; it stays null until the first
	/// focus change.
	/// </summary>
	private Text LastFocusUI;

	[Serializable]
	public class UIServerListPageControl
	{
		public Text Text_CurrentServerName;

		public Text Text_CurrentServerStatus;

		public Image Image_CurrentServerStatus;

		public Text Text_ServerItemTitleName;

		public Text Text_UIServerPlayer;
	}

	public override void SetPageActive()
	{
		// The first activation builds all list UI, and later activations only refresh the header
		// and the view. On the first call InitServerListItem runs twice: once inside
		// InitAreaListData and again below for group 0.
		if (InitDataOnce)
		{
			InitAreaListData();
			InitServerPlayerListData();
			InitServerPlayerListItems();
			IsPlayerListShow = false;
			InitDataOnce = false;
			InitServerListItem(0);
		}
		InitCurrentServer();
		OnClick_ChangeToServerPlayerList();
		// Re-enables the server list object that the toggle above may have just hidden.
		if ((bool)SmallPage_ServerListObj)
		{
			SmallPage_ServerListObj.SetActive(true);
		}
		base.SetPageActive();
	}

	public void OnClick_CloseItSelf()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
		AllPageManager.Instance.ChangePageWhitReturnButton();
	}

	private void InitAreaListData()
	{
		strServerList.Clear();
		// Points at DataControlCenter's own list rather than a copy, so the Clear above only
		// empties the list held before.
		strServerList = MonoSingleton<DataControlCenter>.Instance.ServerList.ServerList;
		InitServerListGroup();
		InitServerListItem(CurrentGroupNumber);
	}

	private void InitServerListGroup()
	{
		// Example: 30 servers gives 30/14 = 2 and 30%14 = 2, so 3 groups with 2 items in the last.
		// 28 servers gives 2 groups with MinItemNumber set to 14. An empty list yields no groups.
		MaxGroupNumber = strServerList.Count / 14;
		MinItemNumber = strServerList.Count % 14;
		if (MinItemNumber != 0)
		{
			MaxGroupNumber++;
		}
		else
		{
			MinItemNumber = 14;
		}
		for (int groupIndex = 0; groupIndex < MaxGroupNumber; groupIndex++)
		{
			GameObject tempgroup = CreateServerGroup.CreateOneItem();
			tempgroup.GetComponent<GroupChild>().groupParent = CreateServerGroup.Parent_List.GetComponent<GroupParent>();
			tempgroup.GetComponent<GroupChild>().Index = groupIndex;
			// The click handler parses the index back out of this name, so the prefix here and in
			// OnClick_ChangeGroupFocus must match.
			tempgroup.name = "ServerGroup_" + groupIndex;
			int firstNumber = groupIndex * 14 + 1;
			int lastNumber = groupIndex * 14 + 14;
			if (groupIndex == MaxGroupNumber - 1)
			{
				lastNumber = firstNumber + MinItemNumber - 1;
			}
			Button button = tempgroup.GetComponent<Button>();
			// Captures tempgroup, which is declared inside the loop, so each listener gets its own
			// group object.
			button.onClick.AddListener(delegate
			{
				OnClick_ChangeGroupFocus(tempgroup);
			});
		}
		CreateServerGroup.UpdateParentGrid();
	}

	private void InitServerListItem(int groupnumber)
	{
		// Items are created only on the first call; later calls only rewrite them.
		if (InitServerItemOnce)
		{
			serverItemInGroupList.Clear();
			for (int i = 0; i < 14; i++)
			{
				GameObject tempserveritem = CreateServerItem.CreateOneItem();
				tempserveritem.name = "ServerItem_" + i;
				tempserveritem.transform.FindChild("Image_Server_Item_HighLight").gameObject.SetActive(false);
				serverItemNameColor = tempserveritem.transform.FindChild("Text_Server_Item_Name").GetComponent<Text>().color;
				Button button = tempserveritem.GetComponent<Button>();
				// Each listener captures its own pooled item, whose displayed name is what
				// OnClick_ChangeCurrentServer selects by.
				button.onClick.AddListener(delegate
				{
					OnClick_ChangeCurrentServer(tempserveritem);
				});
				serverItemInGroupList.Add(tempserveritem);
			}
			InitServerItemOnce = false;
		}
		if ((bool)uiServerListPageControl.Text_ServerItemTitleName)
		{
			// The title shows the group's 1-based range. Example: group 2 of 30 servers gives 29
			// and 29+2-1 = 30, shown as 029-030.
			int firstNumber = groupnumber * 14 + 1;
			int lastNumber = groupnumber * 14 + 14;
			if (groupnumber == MaxGroupNumber - 1)
			{
				lastNumber = firstNumber + MinItemNumber - 1;
			}
			uiServerListPageControl.Text_ServerItemTitleName.text = $"{firstNumber.ToString().PadLeft(3, '0')}-{lastNumber.ToString().PadLeft(3, '0')}";
		}
		for (int itemIndex = 0; itemIndex < serverItemInGroupList.Count; itemIndex++)
		{
			int serverIndex = groupnumber * 14 + itemIndex;
			// Slots past the end of the list, or with a null entry, keep their previous content;
			// for the last group the extra slots are hidden further down.
			if (serverIndex >= strServerList.Count || strServerList[serverIndex] == null)
			{
				continue;
			}
			ServerListModel server = strServerList[serverIndex];
			serverItemInGroupList[itemIndex].transform.FindChild("Text_Server_Item_Name").GetComponent<Text>().text = server.ServerName;
			Text serverstatus = serverItemInGroupList[itemIndex].transform.FindChild("Text_Server_Item_Status").GetComponent<Text>();
			Image status_image = serverItemInGroupList[itemIndex].transform.FindChild("Image_Server_Item_Status").GetComponent<Image>();
			// The status sprite name is built from the enum's integer value.
			string picname = $"Icon_ServerStatus{(int)server.Status}";
			status_image.sprite = UICommonUtils.LoadSprite(picname);
			// A status outside these four leaves the previous label text in place.
			switch (server.Status)
			{
			case ServerStatusEnum.NewServer:
				serverstatus.text = $"<color=#62ff4e>{"流畅".ToString()}</color>";
				break;
			case ServerStatusEnum.Stoppage:
				serverstatus.text = $"<color=#ff2e2e>{"拥挤".ToString()}</color>";
				break;
			case ServerStatusEnum.Fiery:
				serverstatus.text = $"<color=#fff82e>{"火爆".ToString()}</color>";
				break;
			case ServerStatusEnum.Maintain:
				serverstatus.text = $"<color=#bcbcbc>{"维护".ToString()}</color>";
				break;
			}
			// Because items are reused, both branches reset the button and the name color, so a
			// maintenance look does not carry over to another server.
			if (server.Status == ServerStatusEnum.Maintain)
			{
				if ((bool)serverItemInGroupList[itemIndex].transform.GetComponent<Button>())
				{
					serverItemInGroupList[itemIndex].transform.GetComponent<Button>().enabled = false;
				}
				if ((bool)serverItemInGroupList[itemIndex].transform.FindChild("Text_Server_Item_Name"))
				{
					serverItemInGroupList[itemIndex].transform.FindChild("Text_Server_Item_Name").GetComponent<Text>().color = new Color(0.5f, 0.5f, 0.5f);
				}
			}
			else
			{
				if ((bool)serverItemInGroupList[itemIndex].transform.GetComponent<Button>())
				{
					serverItemInGroupList[itemIndex].transform.GetComponent<Button>().enabled = true;
				}
				serverItemInGroupList[itemIndex].transform.FindChild("Text_Server_Item_Name").GetComponent<Text>().color = serverItemNameColor;
			}
		}
		// The last group shows only its first MinItemNumber items and sizes the grid to that
		// count; every other group shows all 14.
		if (groupnumber == MaxGroupNumber - 1)
		{
			for (int i = 0; i < serverItemInGroupList.Count; i++)
			{
				if (i < MinItemNumber)
				{
					serverItemInGroupList[i].SetActive(true);
				}
				else
				{
					serverItemInGroupList[i].SetActive(false);
				}
			}
			CreateServerItem.UpdateParentGrid(MinItemNumber);
			return;
		}
		for (int j = 0; j < serverItemInGroupList.Count; j++)
		{
			serverItemInGroupList[j].SetActive(true);
		}
		CreateServerItem.UpdateParentGrid(14);
	}

	private void InitServerPlayerListData()
	{
		strServerPlayerList.Clear();
		// This is the same shared reference, so the sort below reorders DataControlCenter's list
		// in place.
		strServerPlayerList = MonoSingleton<DataControlCenter>.Instance.GetPlayerDataCenter.PlayerAllServerInfo;
		strServerPlayerList.Sort(CompareID);
	}

	private int CompareID(PlayerAllServerInfoModel a, PlayerAllServerInfoModel b)
	{
		// Orders entries by ascending ServerId.
		return (a.ServerId >= b.ServerId) ? 1 : (-1);
	}

	private void InitServerPlayerListItems()
	{
		// With no data, the player-server view stays empty.
		if (strServerPlayerList == null || strServerPlayerList.Count == 0)
		{
			return;
		}
		for (int i = 0; i < strServerPlayerList.Count; i++)
		{
			GameObject tempserveritem = CreateServerPlayer.CreateOneItem();
			int tmp_serverid = strServerPlayerList[i].ServerId;
			// Named by server id so that OnClick_ChangeCurrentServerByPlayer can parse it back.
			tempserveritem.name = tmp_serverid.ToString();
			ServerListModel temp = MonoSingleton<DataControlCenter>.Instance.ServerList.getServerById(tmp_serverid);
			Text serverName = tempserveritem.transform.FindChild("Text_Player_ServerName").GetComponent<Text>();
			// If the id is not in the server list, the name and icon keep their prefab defaults.
			if (serverName != null && temp != null)
			{
				serverName.text = temp.ServerName;
			}
			Image server_status = tempserveritem.transform.FindChild("Image_Player_ServerStatus").GetComponent<Image>();
			if (server_status != null && temp != null)
			{
				string picname = $"Icon_ServerStatus{(int)temp.Status}";
				server_status.sprite = UICommonUtils.LoadSprite(picname);
			}
			Button onlyBtn = tempserveritem.GetComponent<Button>();
			if (onlyBtn != null)
			{
				onlyBtn.onClick.AddListener(delegate
				{
					OnClick_ChangeCurrentServerByPlayer(tempserveritem);
				});
			}
		}
		CreateServerPlayer.UpdateParentGrid(strServerPlayerList.Count);
	}

	public void InitCurrentServer()
	{
		ServerListModel currentserver = MonoSingleton<DataControlCenter>.Instance.ServerList.CurrentServer;
		// The clickable header object is the parent of the status image, so
		// Image_CurrentServerStatus must be assigned even though later code tests it for null.
		GameObject tempserveritem = uiServerListPageControl.Image_CurrentServerStatus.transform.parent.gameObject;
		// With no current server, the header is blanked and the icon hidden.
		if (currentserver == null)
		{
			if ((bool)uiServerListPageControl.Text_CurrentServerName)
			{
				uiServerListPageControl.Text_CurrentServerName.text = string.Empty;
			}
			if ((bool)uiServerListPageControl.Text_CurrentServerStatus)
			{
				uiServerListPageControl.Text_CurrentServerStatus.text = string.Empty;
			}
			if ((bool)uiServerListPageControl.Image_CurrentServerStatus)
			{
				uiServerListPageControl.Image_CurrentServerStatus.enabled = false;
			}
			return;
		}
		// Reselects the same server by id on DataControlCenter.
		MonoSingleton<DataControlCenter>.Instance.ServerList.SetCurrentServer(currentserver.ServerId);
		if ((bool)uiServerListPageControl.Text_CurrentServerName)
		{
			uiServerListPageControl.Text_CurrentServerName.text = currentserver.ServerName;
		}
		UpdateServerStatus(uiServerListPageControl.Text_CurrentServerStatus, uiServerListPageControl.Image_CurrentServerStatus, currentserver.Status);
		// A maintenance server greys the name and disables the header button, returning before any
		// click handler is rebound.
		if (currentserver.Status == ServerStatusEnum.Maintain)
		{
			uiServerListPageControl.Text_CurrentServerName.color = new Color(0.5f, 0.5f, 0.5f);
			tempserveritem.GetComponent<Button>().enabled = false;
			return;
		}
		// Named by id for OnClick_ChangeCurrentServerByPlayer; old listeners are removed first so
		// that repeated activations do not stack handlers.
		tempserveritem.name = currentserver.ServerId.ToString();
		Button button = tempserveritem.GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(delegate
		{
			OnClick_ChangeCurrentServerByPlayer(tempserveritem);
		});
	}

	private void UpdateServerStatus(Text thistext, Image thisimage, ServerStatusEnum type)
	{
		// The (bool) tests use Unity's object truth check, which is false for unassigned or
		// destroyed components.
		if ((bool)thistext)
		{
			switch (type)
			{
			case ServerStatusEnum.Stoppage:
				thistext.text = "<color=#ff2e2e>拥挤</color>";
				break;
			case ServerStatusEnum.Fiery:
				thistext.text = "<color=#fff82e>火爆</color>";
				break;
			case ServerStatusEnum.NewServer:
				thistext.text = "<color=#62ff4e>流畅</color>";
				break;
			case ServerStatusEnum.Maintain:
				thistext.text = "<color=#bcbcbc>维护</color>";
				break;
			}
		}
		string picname = "Icon_ServerStatus" + (int)type;
		if ((bool)thisimage)
		{
			thisimage.sprite = UICommonUtils.LoadSprite(picname);
		}
	}

	public void OnClick_ChangeGroupFocus(GameObject groupitem)
	{
		// The group index comes from the ServerGroup_N name set in InitServerListGroup; a name in
		// any other form makes int.Parse throw.
		int groupnumber = int.Parse(groupitem.name.Replace("ServerGroup_", string.Empty));
		InitServerListItem(groupnumber);
		// Leaving the player view re-shows the server list object and clears the flag; the player
		// list object is left as it is.
		if (IsPlayerListShow)
		{
			if ((bool)SmallPage_ServerListObj)
			{
				SmallPage_ServerListObj.SetActive(true);
			}
			IsPlayerListShow = false;
		}
	}

	public void OnClick_ChangeCurrentServer(GameObject serveritem)
	{
		// Selection goes by the text shown on the item, not by index or id.
		string servername = serveritem.transform.FindChild("Text_Server_Item_Name").GetComponent<Text>().text;
		for (int i = 0; i < serverItemInGroupList.Count; i++)
		{
			// Clears the highlight on every pooled item, then marks the clicked one.
			serverItemInGroupList[i].transform.FindChild("Image_Server_Item_HighLight").gameObject.SetActive(false);
		}
		serveritem.transform.FindChild("Image_Server_Item_HighLight").gameObject.SetActive(true);
		MonoSingleton<DataControlCenter>.Instance.ServerList.SetCurrentServer(servername);
		// Requires an object named Init_Control with an InitPageControl in the scene.
		GameObject.Find("Init_Control").GetComponent<InitPageControl>().InitDefaultListData();
	}

	public void OnClick_ChangeCurrentServerByPlayer(GameObject serveritem)
	{
		// The item name holds the server id, set by InitServerPlayerListItems or
		// InitCurrentServer.
		int serverID = int.Parse(serveritem.name);
		MonoSingleton<DataControlCenter>.Instance.ServerList.SetCurrentServer(serverID);
		// Closes this page, reloads the init page data, then completes the selection there.
		AllPageManager.Instance.ChangePageWhitReturnButton();
		GameObject.Find("Init_Control").GetComponent<InitPageControl>().InitDefaultListData();
		GameObject.Find("Init_Control").GetComponent<InitPageControl>().OnClick_SelectServerOver();
	}

	public void OnClick_ChangeToServerPlayerList()
	{
		// Acts only when the server list view is active, so repeated calls leave the state
		// unchanged.
		if (!IsPlayerListShow)
		{
			Effect_ChangeFocus(uiServerListPageControl.Text_UIServerPlayer);
			if ((bool)SmallPage_ServerListObj)
			{
				SmallPage_ServerListObj.SetActive(false);
			}
			if ((bool)SmallPage_ServerPlayerListObj)
			{
				SmallPage_ServerPlayerListObj.SetActive(true);
			}
			IsPlayerListShow = true;
		}
	}

	private void Effect_ChangeFocus(Text label)
	{
		if (LastFocusUI != null)
		{
			// The previous tab label goes back to the unfocused tint; a null label keeps the old
			// focus label.
			LastFocusUI.color = new Color(0.97f, 0.78f, 0.45f);
		}
		if ((bool)label)
		{
			LastFocusUI = label;
			LastFocusUI.color = Color.white;
		}
	}
}
