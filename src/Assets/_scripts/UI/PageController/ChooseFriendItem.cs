/*
 * Names the row Friend_<id> and resets its scale and local position, hiding FriendItem's
 * same-named InitData, which does the same steps.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

//好友列表中好友栏目的控制
public class ChooseFriendItem : FriendItem
{

    public  void InitData(int friendid)
	{
		RectTransform rectTransform = transform.GetComponent<RectTransform>();

		rectTransform.name=string.Format("Friend_{0}",friendid);

				rectTransform.localScale=Vector3.one;
				rectTransform.localPosition=Vector3.zero;



	}
}
