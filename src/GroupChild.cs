/*
 * Forwards a click on a child to its GroupParent. It plays the button sound and looks up the
 * parent on the direct parent object when none is assigned. It then moves focus to Index before
 * running the optional OnClick callback, so the callback already sees the new focus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GroupChild : MonoBehaviour,IPointerClickHandler
{
	public GroupParent groupParent;
	public GameObject Graphics;
	public List<GameObject> GraphicsList;

	public Action OnClick;
	public int Index;
	void Start ()
	{
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
		if (!groupParent) {
			groupParent = gameObject.transform.parent.GetComponent<GroupParent> ();
		}
		groupParent.ChangeFocus (Index);
		if (OnClick != null) {
			OnClick ();
		}
	}
}
