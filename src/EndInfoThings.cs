/*
 * Shows one team member's share of damage from the PVE statistics. InitData reads MyID's entry
 * from TeamDamageDic and finds the largest entry. It sets the slider to the ratio against that
 * maximum, writes the damage with its percentage of TotalDamage, then loads the portrait icon.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Commom;
using MelvaLio.Model;
public class EndInfoThings : MonoBehaviour {
    //own propities premiton
    public Slider DamonRate;
    public Text Text_DamonTateAndValue;
    public Image Icon_Photo;
	
	//-------------------------------------------
	//function
	//-------------------------------------------


    //--------------
    public void InitData(string icon_name,int MyID)
    {   //自身的伤害值
        int myDamon = 0;
        //最大的伤害值
        int maxDamon = 0;
        //得到自己的伤害值
        if (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.TeamDamageDic.ContainsKey(MyID))
        {
            myDamon = MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.TeamDamageDic[MyID];
            // The maximum starts at this member's damage, or at 0 when MyID is absent, and the
            // loop raises it to the largest entry.
            maxDamon = myDamon;
        }
        //找出最大的血量
        foreach (int key in MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.TeamDamageDic.Keys)
        {
            if (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.TeamDamageDic[key] > maxDamon)
            {
                maxDamon = MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.TeamDamageDic[key];
            }
        }
        // e.g. own damage 300 against a top of 600 gives 0.5; a zero maximum gives 0 instead of
        // dividing.
        float Rate = maxDamon != 0 ? (float)myDamon / (float)maxDamon : 0f;
        DamonRate.value = (float)Rate;

        if (MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.TotalDamage != 0)
        {
            // Shows the share with two decimals, e.g. 300 of 1200 shows 300(25.00%).
            Text_DamonTateAndValue.text = string.Format("{0}({1:f2}%)", myDamon, ((float)myDamon / (float)MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.TotalDamage) * 100);
        }
        else
        {
            Text_DamonTateAndValue.text = string.Format("0(0%)");
        }
    // The check compares against the text "null", not against a null reference.
    if (Icon_Photo && icon_name != "null")
        {
            Icon_Photo.sprite = UICommonUtils.LoadSprite(icon_name);
        }


    }




}
