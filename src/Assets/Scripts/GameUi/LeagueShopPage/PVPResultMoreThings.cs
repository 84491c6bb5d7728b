/*
 * Fills the PVP result detail panel when it is shown. It reads the player's grade and military
 * rank, looks up each one's name and maxScore in PvpDataBll, and writes the texts and slider
 * fills. The gained scores and bonuses come from PvpResultInfo on the parent PVPResultPageControl,
 * which Start finds. Each UI reference is checked before use, so widgets that are not assigned are
 * skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio;
using MelvaLio.Bll;
using MelvaLio.Model;

public class PVPResultMoreThings : BasicPageControl
{

	#region 成员

	/// <summary>
	/// Start sets this. If no parent has the component, every field for gained scores and bonuses
	/// keeps its old text.
	/// </summary>
	private PVPResultPageControl PVPResultControl;

	public UIPVPMoreThings uiPVPMoreThings;
	#endregion
	#region UI事件

	[System.Serializable]
	public class UIPVPMoreThings
	{
		public Text Grade;
		public Text GradeNowAndAll;
		public Text AddGrade;
		public Text GradeName;
		public Text MilitaryRank;
		public Text MilitaryRankNowAndAll;
		public Text AddMilitary;
		public Text VPIOExp;
		public Text GradeExp;
		public Text KillExp;
		public Text ContinuKillExp;
		
		public Slider GradeSlider;
		public Slider MilitarySlider;
	}
	#endregion

	 void Start ()
	{
		PVPResultControl = GetComponentInParent<PVPResultPageControl>();
	}	

	public override void SetPageActive()
	{
		base.SetPageActive();
		UpdateData();
		InitData();
	}
	
	#region 数据
	
	private void InitData()
	{
	}
	
	public void Onclick_ClosePage()
	{
		SetPageDeactive();
	}
	
	public  void UpdateData()
	{
		PlayerGameDataInfoModel pgdim = PlayerGameDataInfoBll.GetPlayerInfo();
		
		// Grade data is looked up by the player's Grade id. Its name fills both Grade and
		// GradeName.
		Parameters Gradedata = Singleton<PvpDataBll>.Instance.GetGradeData(pgdim.Grade);
		if(uiPVPMoreThings.Grade)
		{
			uiPVPMoreThings.Grade.text =Gradedata.GetUtfString("name");
		}
		
		if(uiPVPMoreThings.GradeNowAndAll)
		{
			uiPVPMoreThings.GradeNowAndAll.text = pgdim.GradeScore.ToString()+"/"+Gradedata.GetInt("maxScore");
		}
		
		if(uiPVPMoreThings.GradeName)
		{
			uiPVPMoreThings.GradeName.text = Gradedata.GetUtfString("name");
		}
		
		if(uiPVPMoreThings.GradeSlider)
		{
			// Both values are cast to float so the ratio can be a fraction: 30 of 120 gives 0.25.
			uiPVPMoreThings.GradeSlider.value =(float)pgdim.GradeScore/(float)Gradedata.GetInt("maxScore");
		}
		
		Parameters np = Singleton<PvpDataBll>.Instance.GetRankData(pgdim.MilitaryRank);
		
		if(uiPVPMoreThings.MilitaryRank)
		{
			uiPVPMoreThings.MilitaryRank.text =np.GetUtfString("name");
		}
		
		if(uiPVPMoreThings.MilitaryRankNowAndAll)
		{
			uiPVPMoreThings.MilitaryRankNowAndAll.text = pgdim.MilitaryRankScore.ToString()+"/"+np.GetInt("maxScore");
		}
		
		if(uiPVPMoreThings.MilitarySlider)
		{
			// The same ratio as the grade slider, using the rank's maxScore.
			uiPVPMoreThings.MilitarySlider.value =(float)pgdim.MilitaryRankScore/(float)np.GetInt("maxScore");
		}
		
		//增加军衔等级
		if(uiPVPMoreThings.AddMilitary && PVPResultControl !=null)
		{
			uiPVPMoreThings.AddMilitary.text = PVPResultControl.PvpResultInfo.GetInt("rankScore").ToString();
		}
		
		//增加段位等级
		if(uiPVPMoreThings.AddGrade && PVPResultControl!=null)
		{
			uiPVPMoreThings.AddGrade.text = PVPResultControl.PvpResultInfo.GetInt("gradeScore").ToString();
		}
		
		
		if(uiPVPMoreThings.VPIOExp && PVPResultControl!=null)
		{
			// Additions are floats shown with a percent sign and are not scaled, so 5 shows as 5%.
			uiPVPMoreThings.VPIOExp.text =  PVPResultControl.PvpResultInfo.GetFloat("vipAddition").ToString()+"%";
		}
		
		if(uiPVPMoreThings.GradeExp && PVPResultControl!=null)
		{
			uiPVPMoreThings.GradeExp.text = PVPResultControl.PvpResultInfo.GetFloat("rankAddition").ToString()+"%";
		}
		
		if(uiPVPMoreThings.KillExp && PVPResultControl!=null)
		{
			uiPVPMoreThings.KillExp.text = PVPResultControl.PvpResultInfo.GetInt("killScore").ToString();
		}
		
		if(uiPVPMoreThings.ContinuKillExp && PVPResultControl!=null)
		{
			uiPVPMoreThings.ContinuKillExp.text  = PVPResultControl.PvpResultInfo.GetInt("comboKillScore").ToString();
		}
	}
	#endregion
}
