/*
 * Fills the player profile panel. UpdataData is not called on activation here;
 * PlayerMessageControl.Init calls it. It reads the player info model once and guards the fields
 * that depend on it with m != null. Progress, rank and power come from the PVE and PVC managers,
 * PvpDataBll and PlayerGameDataInfoBll. The button handlers open tool pages or switch to other
 * pages by name.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Game.PVE;
using MelvaLio.Game.PVC;

using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class MessagePageControl : BasicPageControl
{
    /// <summary>
    /// 个人信息界面UI
    /// </summary>
    [System.Serializable]
    public class UIMessage
    {
        public Text Text_Power;
        public Text Text_Fire;
        public Text Text_Name;
        public Slider ExpSlider;
        public Text Text_LV;
        public Text Text_Section;
        public Text Text_StarNum;
        public Text Text_Challege;
        public Text Text_HightScore;
        public Text Text_Rank;
        public Text Text_MaxRank;
        public Text Text_Cooperation;
        public Text Text_MaxScore;

        public Button ChangeName;

        public Image Image_Photo;

        public Text Text_ID;

        public Image VIPImage;
        public Text VIPText;
    }
    
    public UIMessage uiMessage;
   
    void Start () {

    }

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    public void UpdataData()
    {
        // All models are opened through ShowModelController before any label is filled.
        ShowModelController.Instance.OpenAllModel();

        PlayerGameDataInfoModel m = PlayerGameDataInfoBll.GetPlayerInfo();

        // The experience needed for the player's current level, or 0 when there is no player info.
        int LeaderMaxExp = m != null ? PlayerGameDataInfoBll.GetLeaderLevelExpVal(m.UserLevel) : 0;

        if (uiMessage.Text_Name && m != null)
        {
            uiMessage.Text_Name.text = m.NickName;
        }
        if (uiMessage.Text_LV && m != null)
        {
            uiMessage.Text_LV.text = string.Format("LV.{0}", m.UserLevel);
        }
        if (uiMessage.ExpSlider && m != null)
        {
            // The float casts avoid integer division: 300 experience out of 1200 gives 0.25, where
            // integer division would give 0.
            uiMessage.ExpSlider.value = (float)(m.UserExperience) / (float)(LeaderMaxExp);
        }
        double fightPower = PlayerGameDataInfoBll.GetLeaderFightPower();
  
        if (uiMessage.Text_Power)
        {
            // The color tag makes the number white while the label text keeps the component's
            // colour.
            uiMessage.Text_Power.text = string.Format("战力：<color=#ffffff>{0}</color>", fightPower);
        }

        PlayerWeaponModel LeaderPrimaryWeaponM = PlayerWeaponBll.GetLeaderPrimaryWeapon();
        if (LeaderPrimaryWeaponM != null && uiMessage.Text_Fire)
        {
            uiMessage.Text_Fire.text = string.Format("火力：{0}", LeaderPrimaryWeaponM.WeaponFirePower);
        }
        // The section label shows the "name" string from the parameters of the highest PVE
        // section.
        Parameters pvesectionPar = Singleton<PVEManager>.Instance.GetMaxPVESection();
        if ( pvesectionPar!=null && uiMessage.Text_Section)
        {
            uiMessage.Text_Section.text = pvesectionPar.GetUtfString("name");
        }
        // Total stars delivered across all PVE chapters.
        int starNum = Singleton<PVEManager>.Instance.GetAllPVEChapterDeliveredStar();
        if(uiMessage.Text_StarNum)
        {
            uiMessage.Text_StarNum.text = string.Format("{0}", starNum);
        }

        string pvcMaxsectionName = Singleton<PVCManager>.Instance.GetPlayerMaxSectionName();
        // A null or empty section name falls through to the placeholder text.
        if (uiMessage.Text_Challege && !string.IsNullOrEmpty(pvcMaxsectionName))
        {
            uiMessage.Text_Challege.text = string.Format("{0}", pvcMaxsectionName);
        }
        else
        {
            uiMessage.Text_Challege.text = string.Format("{0}", "尚为成功通关");
        }

        // The best grade follows the same rule as the section name above.
        string sectonMaxGrade = Singleton<PVCManager>.Instance.GetPlayerMaxSectionGrade();
        if (uiMessage.Text_HightScore && !string.IsNullOrEmpty(sectonMaxGrade))
        {
            uiMessage.Text_HightScore.text = string.Format("{0}", sectonMaxGrade);
        }
        else
        {
            uiMessage.Text_HightScore.text = string.Format("{0}", "尚为成功通关");
        }

        if (m != null)
        {

            // The rank is looked up from the player's MilitaryRank value.
            Parameters rankParams = Singleton<PvpDataBll>.Instance.GetRankData(m.MilitaryRank);
            if ( rankParams!=null && uiMessage.Text_Rank)
            {
                uiMessage.Text_Rank.text = rankParams.GetUtfString("name");
            }

        }
        if (uiMessage.Image_Photo && m != null)
        {
            uiMessage.Image_Photo.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(m.SkinId));

        }
        // The highest grade comes from the "maxgrade" entry of the player's other info; "无" is
        // shown when the result has no "name".
        Parameters maxPvpRankMOdel = Singleton<PvpDataBll>.Instance.GetGradeData(PlayerGameDataInfoBll.GetPlatyerOtherInfoByKey("maxgrade"));
        if (maxPvpRankMOdel.ContainsKey("name"))
        {
            uiMessage.Text_MaxRank.text = string.Format("{0}", maxPvpRankMOdel.GetUtfString("name"));
        }
        else
        {
            uiMessage.Text_MaxRank.text = string.Format("{0}", "无");
        }

        if (uiMessage.ChangeName)
        {
            uiMessage.ChangeName.onClick.AddListener(() => { Onclick_ChangeName(); });
        }

        if(uiMessage.Text_ID && m != null)
        {
            uiMessage.Text_ID.text = string.Format("ID:{0}",m.PlayerId);
        }

        // The VIP badge is hidden when the VIP level is 0 or below, and the level number is
        // written only when it is above 0.
        if(uiMessage.VIPImage && m != null && m.UserVIPLevel<=0)
        {
            uiMessage.VIPImage.gameObject.SetActive(false);
        }

        if (uiMessage.VIPText && m != null && m.UserVIPLevel >0)
        {
            uiMessage.VIPText.text = string.Format("{0}", m.UserVIPLevel);
        }
    }
    public void Onclick_ChangeName()
    {
        CommonToolPageManager.Instance.OpenToolPageWithName("ChangePlayerNamePage", true);
    }

    public void OnClick_Setting()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("Setting_Page", false);
    }

    public void OnClick_Exchange()
    {
        CommonToolPageManager.Instance.OpenToolPageWithName("ExchangePage", true);
    }

    public void OnClick_VIP()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("VIP_Page", false);
    }

}
