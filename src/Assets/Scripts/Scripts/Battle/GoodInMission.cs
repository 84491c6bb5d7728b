/*
 * Fills one goods slot: the icon sprite comes from the goods name, the frame sprite and background
 * tint come from the grade, and the count text is set but then hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodInMission : MonoBehaviour {

    public Image GoodIcon;

    public Image GoodLevelBG;

    public Text GoodNumber;

    public void InitData(string goods_name, int goods_grade, int goods_number)
    {
        if (UICommonUtils.LoadSprite(goods_name) != null)
        {
            GoodIcon.sprite = UICommonUtils.LoadSprite(goods_name);
        }
        GetComponent<Image>().sprite = UICommonUtils.GetGoodsRang(goods_grade);
       GoodLevelBG.color = UICommonUtils.GetColorByQuality(goods_grade);

        GoodNumber.text = goods_number.ToString();
        GoodNumber.gameObject.SetActive(false);
    }
}
