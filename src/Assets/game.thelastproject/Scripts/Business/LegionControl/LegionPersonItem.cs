/*
 * One row in the legion member list. InitData copies a LegionMemberModel into the UI, keeps the
 * model and wires two buttons that pass it to the callbacks set by SetCallBack and
 * SetManagerCallBack. Button visibility depends on the viewing player. The person button is hidden
 * when the member's level is at or below the viewer's, and the manager button shows only when
 * HasLegionPage reports a duty other than low and the member's position is 3.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;


public class LegionPersonItem : MonoBehaviour {
    public delegate void CallBack(LegionMemberModel model);
    
    #region 组件
    public Image PersonIcon;
    public Text PersonName;
    public Text PersonLV;
    public Text PersonZhiwei;
    public Text LegionActive;
    public Button PersonButton;
    public Button ManagerButton;
    #endregion


    /// <summary>
    /// 当前选择的玩家ID
    /// </summary>
    private long m_id;

    private LegionMemberModel handledPlayer;

    private CallBack callBack_OnClick;
    private CallBack callBack_Manager;

    public void InitData(LegionMemberModel model)
    {
        handledPlayer = model;

        m_id = model.playerId;
        PersonIcon.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(model.IconID));
        PersonLV.text = "Lv." + model.PlayerLv.ToString();
        PersonName.text = model.PlayerName;
        LegionZhiWei(model.PlayerPosition);
        LegionActive.text = model.ActivePoint.ToString();

        // The listeners read handledPlayer at click time, so a later InitData on the same row
        // changes the model they report.
        PersonButton.onClick.AddListener(delegate {
            ButtonFun(PersonButton.gameObject);
        });
        ManagerButton.onClick.AddListener(delegate
        {
            ButtonManager(PersonButton.gameObject);
        });
        // E.g. a level-20 member viewed by a level-25 player hides the person button; a level-30
        // member keeps it.
        if (model.PlayerLv <= Singleton<PlayerData> .Instance.BaseData.UserLevel) {
            PersonButton.gameObject.SetActive(false);
        }
        if (HasLegionPage.Instance.duty != HasLegionPage.Duty.low && model.PlayerPosition==3)
        {
            ManagerButton.gameObject.SetActive(true);
        }
        else
        {
            ManagerButton.gameObject.SetActive(false);
        }
    }

    //战队职位
    public void LegionZhiWei(int index)
    {
        // Positions outside 1 to 3 leave the previous text in place.
        switch (index)
        {
            case 1:
                PersonZhiwei.text = "队长";
           
                break;
            case 2:
                PersonZhiwei.text = "副官";
           
                break;
            case 3:
                PersonZhiwei.text = "队员";
           
                break;
        }
    }

    private void ButtonFun(GameObject go)
    {

        // The callbacks are optional; clicks before SetCallBack or SetManagerCallBack do nothing.
        if (callBack_OnClick != null)
        {
            callBack_OnClick(handledPlayer);
        }
    }

    private void ButtonManager(GameObject go)
    {
        if (callBack_Manager != null)
        {
            callBack_Manager(handledPlayer);
        }
    }

    public void SetCallBack(CallBack callBack_OnClick)
    {
        this.callBack_OnClick = callBack_OnClick;
    }

    public void SetManagerCallBack(CallBack c)
    {
        callBack_Manager = c;
    }
}
