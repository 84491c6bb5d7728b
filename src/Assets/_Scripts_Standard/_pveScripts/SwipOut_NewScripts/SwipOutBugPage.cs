// The tip shown on the sweep page when mop-up tickets run short: how many the player has, and the way to the shop.
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class SwipOutBugPage : MonoBehaviour
{
    public Text Text_TicketNumber;

    public void Init()
    {
        var cards = PlayerConsumeBll.GetConsumeListByType(ConsumeTypeEnum.Mopup_Card);
        int number = (cards == null || cards.Count < 1) ? 0 : cards[0].Number;
        if (Text_TicketNumber)
        {
            Text_TicketNumber.text = number.ToString();
        }
    }

    public void OnClick_GoToShop()
    {
        gameObject.SetActive(false);
        AllPageManager.Instance.ChangePageWithButtonClick("Shop_Page");
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
