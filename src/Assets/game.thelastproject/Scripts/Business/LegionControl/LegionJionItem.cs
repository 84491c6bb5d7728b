/*
 * One row in the list of pending join applications. Init copies the applicant's details into the
 * UI and keeps PlayerID, and the accept and reject buttons pass that ID to the delegates set
 * through SetJionBack and SetOutBack.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;
public class LegionJionItem : MonoBehaviour {
    public Text Name;
    public Image Icon;
    public Text LV;
    public Text ApplyTime;

    private int m_id;

    public delegate void JionBack(int id);
    public delegate void OutBack(int id);
    private JionBack jionBack;
    private OutBack outBack;

    public void Init(ApplyForJoinLegionModel model)
    {
        m_id = model.PlayerID;
        LV.text = "Lv." + model.PlayerLv;
        Name.text = model.Name;
        Icon.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(model.HeroIcon));
        ApplyTime.text = UICommonUtils.GetTime(model.ApplyTime, 1);
    }

    public void SetJionBack(JionBack jb)
    {
        this.jionBack = jb;
    }
    public void SetOutBack(OutBack ob)
    {
        this.outBack = ob;
    }

    /// <summary>
    /// The delegate is called without a null check, so SetJionBack and SetOutBack must run before
    /// either button is clicked.
    /// </summary>
    public void OnClick_Jion_Button()
    {
        jionBack(m_id);
    }

    public void OnClick_Out_Button()
    {
        outBack(m_id);
    }
}
