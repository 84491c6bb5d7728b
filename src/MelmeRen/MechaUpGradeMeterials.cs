/*
 * Fills one upgrade-material slot with an icon, a quality frame and an owned/needed count read
 * from the player's mecha materials. It also wires press and release to open and close a
 * DropGoodsInfoPage placed at the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
/// <summary>
/// mecha up grdie material 
/// </summary>
public class MechaUpGradeMeterials : MonoBehaviour {
    public Image ColorLvIcon;
    public string textDescription;
    private int nowNum;
    private int needNum;
    public UIMechaUpGradeMeterials uiMeterials;
    [System.Serializable]
    public class UIMechaUpGradeMeterials
    {
        public Text textUpGradeNum;
        public Image imageMeterials;
    }
  
    private static SignInGoodsEvent.Action sw;
    /// <summary>
    /// input the mterials information.
    /// </summary>
    public void InitData(int type,int id,int num,int q)
    {
        uiMeterials.textUpGradeNum.gameObject.SetActive(true);
        Parameters param = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)type, id);
        // Only challenge medals keep a description; any type loads an icon when the data has an
        // iconName.
        if (type == (int )MaterialsTypeEnum .ChallengeMedalGoodsType)
        {

            if (param.ContainsKey("iconName"))
            {
                uiMeterials.imageMeterials.sprite = UICommonUtils.LoadSprite(param.GetUtfString("iconName"));
            }
            if (param .ContainsKey ("description"))
            {
                textDescription = param.GetUtfString("description");
              
            }
           
        }
        else
        {
            if (param.ContainsKey("iconName"))
            {
                uiMeterials.imageMeterials.sprite = UICommonUtils.LoadSprite(param.GetUtfString("iconName"));
            }
        }
        ColorLvIcon.sprite = UICommonUtils.GetGoodsRang(q);
        // When the player has no record for id, nowNum keeps its previous value, which is 0 on a
        // new component.
        needNum = num;
        if (MelvaLio.Bll.PlayerMechaMatBll.GetPlayerMechaMatById(id) != null)
        {
            nowNum = MelvaLio.Bll.PlayerMechaMatBll.GetPlayerMechaMatById(id).Number;
        }
        // Counts from 1000 up are capped in the text: 1500 owned with 20 needed shows "999+/20",
        // while 999 shows as it is.
        if (nowNum >= 1000)
        {
             uiMeterials.textUpGradeNum.text = "999+/" + needNum ;
        }
        else
        {
            uiMeterials.textUpGradeNum.text = nowNum + "/" + needNum;
        }
        // Green when owned meets need, e.g. 5/5 is green and 4/5 is red.
        if (nowNum >= needNum)
        {
            uiMeterials.textUpGradeNum.color = Color.green;
        }
        else
        {
            uiMeterials.textUpGradeNum.color = Color.red;
        }
        // Assigning with = replaces handlers from an earlier InitData, so repeated calls do not
        // stack.
        gameObject.GetComponent<SignInGoodsEvent>().OnDown = () =>
        {
            CheckMaterial(id, type, gameObject.transform.position, q);
        };
        gameObject.GetComponent<SignInGoodsEvent>().OnUp = () =>
        {
           CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
        };

    }
    public void InitData()
    {
        // Empty-slot form: hides the count and the icon.
        uiMeterials.textUpGradeNum.gameObject.SetActive(false);
        uiMeterials.imageMeterials.gameObject.SetActive(false);
    }
    
    public void CheckMaterial(int id,int type,Vector3 pt,int q)
    {
        // The info page reads the focused material from these shared fields, so they are set
        // before it opens; the page is placed 15 left and 12 up from the slot.
        UICommonPageData.Instance.OnfocusMaterial_Qu = q;
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;
        CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position = pt + new Vector3(-15, 12, 0); 
        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage", true);
    }
   
}
