/*
 * Toggles a character button's Close marker (shown when selected, hidden when reset) and sets its
 * background from a quality value via GetGoodsRang.
 */
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
//角色按钮
public class FirendEmployeeButtonControl : MonoBehaviour {
    public GameObject Close;
    public Image backGround;
    //角色被选中
    public void CloseButton()
    {
        Close.SetActive(true);
    }
    //某个角色在好友选择页面中的状态
    public void InitEmployeeState()
    {
        Close.SetActive(false);
    }
    public void InitBG(int quality)
    {
        backGround.sprite = UICommonUtils.GetGoodsRang(quality);
    }
    
}
