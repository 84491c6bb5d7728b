/*
 * Shows one rank page per tab; the page list and the toggle list are matched by index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

//改变排行控制
public class ChangeRankControl : MonoBehaviour
{
	//排行榜界面
	public List<GameObject> RankPageList;
	//标签
	public List<Toggle> ToggleList;

	//改变界面调用
	public void ChangeRankPage(int ModelType)
	{
		if (RankPageList.Count < 3)
			return;
		for (int i = 0; i < RankPageList.Count; i++)
		{
			RankPageList[i].SetActive(false);
		}
		// ModelType is 1-based, so tab 2 shows RankPageList[1]; lists with fewer than three pages
		// are ignored.
		RankPageList[ModelType - 1].SetActive(true);
	}
	//初始化界面
	public void InitShow()
	{
		for (int i = 0; i < ToggleList.Count; i++)
		{
			if (ToggleList[i].isOn)
				RankPageList[i].SetActive(true);
			else
				RankPageList[i].SetActive(false);
		}
	}
}
