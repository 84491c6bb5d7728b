/*
 * Shows one required word or item of a collect-word group: its icon, how many the player owns and
 * how many are needed. InitRewardWord loads the icon from the consume table, stores the needed
 * count and reads the owned count from the player's consume record, treating a missing record as
 * zero. CheckIsExchange should follow it, colouring both texts green when owned meets needed and
 * red otherwise. InitData fills only the icon and owned count.
 */
using UnityEngine;
using MelvaLio.Model;
using MelvaLio.Bll;
using UnityEngine.UI;
public class CollectWordItem : MonoBehaviour {

    public Image icon;
    public Text Text_NowNumber;
    public Text Text_NeedNumber;

    /// <summary>
    /// 当前数目
    /// </summary>
    int nowNumber;
    /// <summary>
    /// 所需数目
    /// </summary>
    int needNumber;

    public void InitData(int id)
    {
        ConsumeModel temp = ConsumeBll.Instance.GetConsumeInfo(id);
        // The icon is skipped when the table entry has no icon name or no Image is wired; the
        // count texts are updated either way.
        if (temp.IconName != null && icon != null)
        {
            string iconName = temp.IconName;
            icon.sprite = UICommonUtils.LoadSprite(iconName);
        }
        if (Text_NowNumber)
        {
            if (PlayerConsumeBll.GetPlayerConsumeModel(id) != null)
            {
                nowNumber = PlayerConsumeBll.GetPlayerConsumeModel(id).Number;
                Text_NowNumber.text = nowNumber.ToString();
            }
            else
            {
                Text_NowNumber.text = "0";
            }
        }
    }

    public void InitRewardWord(int id, int num)
    {
        needNumber = num;
        ConsumeModel temp = ConsumeBll.Instance.GetConsumeInfo(id);
        if (temp.IconName != null && icon != null)
        {
            string iconName = temp.IconName;
            icon.sprite = UICommonUtils.LoadSprite(iconName);
        }
        if (Text_NeedNumber)
        {
            // The needed text carries its own slash so it reads after the owned count, e.g. "3"
            // next to "/ 5".
            Text_NeedNumber.text = "/ " + num.ToString();
        }
        if (Text_NowNumber)
        {
            if (PlayerConsumeBll.GetPlayerConsumeModel(id) != null)
            {
                nowNumber = PlayerConsumeBll.GetPlayerConsumeModel(id).Number;
                Text_NowNumber.text = nowNumber.ToString();
            }
            else
            {
                nowNumber = 0;
                Text_NowNumber.text = "0";
            }
        }
    }

    public void CheckIsExchange()
    {
        Text_NowNumber.text = nowNumber.ToString();
        // Equal counts are enough, e.g. 3 owned against 3 needed turns both texts green.
        if (nowNumber >= needNumber)
        {
            Text_NowNumber.color = Color.green;
            Text_NeedNumber.color = Color.green;
        }
        else
        {
            Text_NowNumber.color = Color.red;
            Text_NeedNumber.color = Color.red;
        }
    }
}
