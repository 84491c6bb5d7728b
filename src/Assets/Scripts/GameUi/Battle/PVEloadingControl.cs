/*
 * Sets up the PVE loading page each time it is shown. It picks background sprites from the current
 * level's chapter, or a fixed set in CaiTing mode, and falls back to chapter 1 when none loads. It
 * then sets a battle tip and starts the right-hand background animation.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using UnityEngine.UI;
using MelvaLio;

public class PVEloadingControl : BasicPageControl
{
	public UIGameLoading uiGameLoading;


	public override void SetPageActive()
	{
		base.SetPageActive();
		InitData();
		InitEffect();
	}
	
	#region 数据
	
	private void InitData()
	{
		
		PVELevelBasicData myLevel = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVELevelData;
		string chapterStr = myLevel.Chapter.ToString();

		// Chapter 3, for example, gives Sprite/BackGround/3/LoadingPVE3.
		string spriteResPath="Sprite/BackGround/"+chapterStr+"/LoadingPVE"+chapterStr;
		if (MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode==GameMode.CaiTing)
		{
			//专属彩蛋
			spriteResPath = "Sprite/BackGround/CT/LoadingPVECT";
		}


		GameObject bgObj = Resources.Load<GameObject>(spriteResPath);
		Sprite bgSprite = bgObj != null ? bgObj.GetComponent<SpriteRenderer>().sprite : null;
		// The first path loads a GameObject prefab and takes its SpriteRenderer's sprite, while
		// this fallback loads a Sprite directly.
		if(bgSprite == null)
		{
			spriteResPath = "Sprite/BackGround/1/LoadingPVE1";
			bgSprite = Resources.Load<Sprite>(spriteResPath);
		}
		uiGameLoading.LoadingBG.sprite = bgSprite;

		// The right-hand sprite is built from whichever path was used, with _R appended.
		uiGameLoading.LoadingBGR.sprite = Resources.Load<GameObject>(spriteResPath + "_R").GetComponent<SpriteRenderer>().sprite;
		uiGameLoading.Text_WaitToGame.text = Singleton<SimpleDataConfigBll>.Instance.GetBattleTips();
	}

	private void InitEffect()
	{
		// The animation plays only when LoadingBGR is assigned and carries a UICommonAnimation.
		if (uiGameLoading.LoadingBGR)
		{
			UICommonAnimation ca = uiGameLoading.LoadingBGR.GetComponent<UICommonAnimation>();
			if (ca == null)
				return;
			ca.PlayForward();
		}
	}

	[System.Serializable]
	public class UIGameLoading
	{
		public Text Text_LoadingRate;
		public Slider Slider_LoadingRate;
		public Text Text_WaitToGame;
		public Image LoadingBG;
		public Image LoadingBGR;
	}
	#endregion
}
