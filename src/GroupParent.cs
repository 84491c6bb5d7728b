/*
 * Keeps one child of a group highlighted: a GroupChild's Graphics and GraphicsList objects are
 * active only while its Index equals Focus. The list is filled from the hierarchy in Awake or
 * through AddGroupChild. ChangeFocus, the InitData overloads and OnEnable switch the highlight,
 * and some of them also set Toggle components to match. ChangeFocus reads the list by position, so
 * it relies on each child's list position matching its Index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GroupParent : MonoBehaviour
{
	List<GroupChild> childList=new List<GroupChild>();

	private int lastClick;

	public int Focus;
	public bool ResetFocus;
	public UITogglePage UIToggle;
	void Awake()
	{
		InitData();
	}

	public void AddGroupChild(int index,GroupChild Child)
	{
		// An index past the end appends; otherwise the child is inserted and later children shift.
		// For example, with two children, index 2 appends and index 0 becomes the new first.
		if (index+1 > childList.Count) {
			childList.Add (Child);
		} else {
			childList.Insert (index,Child);
		}
		if (Focus == index) {
			if (Child.Graphics != null) {
				Child.Graphics.SetActive(true);
			}
			for (int i = 0; i < Child.GraphicsList.Count; i++) {
				Child.GraphicsList [i].SetActive (true);
			}
		} else {
			if (Child.Graphics != null) {
				Child.Graphics.SetActive(false);
			}
			for (int i = 0; i < Child.GraphicsList.Count; i++) {
				Child.GraphicsList [i].SetActive (false);
			}
		}
	}

	public void InitData()
	{
		childList.Clear ();
		// Children come in hierarchy order, and this call leaves out inactive children.
		GroupChild[] temp=GetComponentsInChildren<GroupChild> ();
		for (int i = 0; i < temp.Length; i++) {
			childList.Add (temp[i]);
			if (Focus == temp [i].Index) {
				if (temp [i].Graphics) {
					temp[i].Graphics.SetActive (true);
				}
				for (int j = 0; j < temp [i].GraphicsList.Count; j++) {
					temp [i].GraphicsList [j].SetActive (true);
				}
			} else {
				if (temp [i].Graphics) {
					temp [i].Graphics.SetActive (false);
				}
				for (int j = 0; j < temp [i].GraphicsList.Count; j++) {
					temp [i].GraphicsList [j].SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Unlike the parameterless overload, this one walks the existing list and also sets each
	/// child's Toggle so only the focused one is on. InitDataSpecial does the same without touching
	/// toggles.
	/// </summary>
	public void InitData(int weaponType)
	{
		Focus = weaponType;
		foreach (GroupChild item in childList) {
			if (Focus == item.Index) {
				item.Graphics.SetActive (true);
				for (int i = 0; i < item.GraphicsList.Count; i++) {
					item.GraphicsList [i].SetActive (true);
				}
				item.gameObject.GetComponent<Toggle> ().isOn = true;
			} else {
				item.Graphics.SetActive (false);
				for (int i = 0; i < item.GraphicsList.Count; i++) {
					item.GraphicsList [i].SetActive (false);
				}
				item.gameObject.GetComponent<Toggle>().isOn = false;
			}

		}
	}
	public void InitDataSpecial(int weaponType)
	{
		Focus = weaponType;
		foreach (GroupChild item in childList) {
			if (Focus == item.Index) {
				item.Graphics.SetActive (true);
				for (int i = 0; i < item.GraphicsList.Count; i++) {
					item.GraphicsList [i].SetActive (true);
				}

			} else {
				item.Graphics.SetActive (false);
				for (int i = 0; i < item.GraphicsList.Count; i++) {
					item.GraphicsList [i].SetActive (false);
				}
			}

		}
	}
	public void ChangeFocus(int Focus)
	{
		// Focus changes are ignored while the equip mode is Merecenary and weapon storage is
		// chosen.
		if (UICommonPageData.Instance != null) {
			if (UICommonPageData.Instance.Current_EquipMode == UICommonPageData.EquipMode.Merecenary
				&& UICommonPageData.Instance.OnfocusStorageChoose_Type == UICommonPageData.StorageChooseType.Weapon) {
				return;
			}
		}
		if (this.Focus == Focus) {
			return;
		}
		lastClick=this.Focus;
		this.Focus=Focus;

		// A click can arrive before Awake has filled the list, so the list is filled here on
		// demand.
		if (childList.Count == 0) {
			InitData();
		}
		if (childList.Count == 0) {
			return;
		}

		if (childList[lastClick].Graphics != null) {
			childList[lastClick].Graphics.SetActive(false);
		}
		if (childList[Focus].Graphics != null) {
			childList[Focus].Graphics.SetActive(true);
		}
		for (int i = 0; i < childList[lastClick].GraphicsList.Count; i++) {
			childList [lastClick].GraphicsList [i].SetActive (false);
		}
		for (int i = 0; i < childList[Focus].GraphicsList.Count; i++) {
			childList [Focus].GraphicsList [i].SetActive (true);
		}
	}

	Toggle[] toggleList;
	void OnEnable()
	{
		if (ResetFocus) {
			ChangeFocus (0);
			if (UIToggle) {
				UIToggle.InitFocusToggle (0);
			} else {
				toggleList = transform.GetComponentsInChildren<Toggle> ();
				// Walks backwards so that every other toggle is switched off before the first one
				// is switched on.
				for (int i = toggleList.Length -1; i >= 0; i--) {
					if (i == 0) {
						toggleList [0].isOn = true;
					} else {
						toggleList [i].isOn = false;
					}
				}
			}
		}
	}

	public void OpenToggleItem(int p)
	{
		ChangeFocus (p);
		toggleList = transform.GetComponentsInChildren<Toggle> ();
		// Works like the reset in OnEnable, but for index p; if p is not below the toggle count,
		// all toggles end up off.
		for (int i = toggleList.Length -1; i >= 0; i--) {
			if (i == p) {
				toggleList [p].isOn = true;
			} else {
				toggleList [i].isOn = false;
			}
		}
	}

}
