/*
 * Rank page wrapper: activation first syncs the tab pages to their toggles, one button opens the
 * explain page, and closing clears the manager's current page name, then closes the page.
 */
using UnityEngine;

using MelvaLio.Bll;
using MelvaLio.Model;

public class AllRankPageControl : BasicPageControl
{
	//标签控制器
	public ChangeRankControl changeRankControl;

	//设置活跃状态
	public override void SetPageActive()
	{
		changeRankControl.InitShow();
		base.SetPageActive();
	}
	//打开排行榜的说明界面
	public void OpenExplain()
	{
		CommonToolPageManager.Instance.OpenToolPageWithName("RankExplainPage", true);
	}
	//关闭按钮调用
	public void OnClick_CloseButton()
	{
		CommonToolPageManager.Instance.CurrentPageName = string.Empty;
		base.SetPageDeactive();
		CommonToolPageManager.Instance.CloseCurrentPage("AllRankPage");
	}
}
