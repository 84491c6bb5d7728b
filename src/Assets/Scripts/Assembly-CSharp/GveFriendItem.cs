/*
 * Shows one room member as a row with name, "Lv."-prefixed level, fire power, fight power and head
 * photo. A State image is shown or hidden from the member's position and ready flag.
 */
using UnityEngine;
using MelvaLio.Bll;
using UnityEngine.UI;
using System;
using MelvaLio.Model;

/// <summary>
/// Gve friend item.
/// </summary>
public class GveFriendItem : MonoBehaviour
{

    /// <summary>
    /// The UI gve.
    /// </summary>
    public UIGveItem uiGve;
    [Serializable]
    public class UIGveItem
    {
        public Image HeadPhoto;
        public Text TextLevel;
        public Text TextName;
        public Text Fire;
        public Text Power;
        public Image State;
        public Button Button_Out;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// Init the specified model and stand.
    /// </summary>
    /// <param name="model">Model.</param>
    /// <param name="stand">Stand.</param>
    public void Init(MemberModel model, int stand)
    {
        // model must be non-null, since every branch reads from it. Unassigned widgets are
        // skipped.
        if (this.uiGve.TextName)
        {
            this.uiGve.TextName.text = string.Format("{0}", model.Name);
        }

        if (this.uiGve.TextLevel)
        {
            this.uiGve.TextLevel.text = string.Format("Lv.{0}", model.Level);
        }

        if (this.uiGve.Fire)
        {
            this.uiGve.Fire.text = string.Format("{0}", model.FirePower);
        }
        if (this.uiGve.Power)
        {
            this.uiGve.Power.text = string.Format("{0}", model.FightPower);
        }

        
        if (this.uiGve.HeadPhoto)
        {
            this.uiGve.HeadPhoto.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(model.SkinID));
        }

        // Stand 0 always shows State, whatever IsReady says. Any other stand shows it only when
        // model.IsReady is true.
        if (stand == 0)
        {
            if (this.uiGve.State)
                this.uiGve.State.gameObject.SetActive(true);
        }
        else
        {
            if (this.uiGve.State)
            {
                if (model.IsReady)
                {
                    this.uiGve.State.gameObject.SetActive(true);
                }
                else
                {
                    this.uiGve.State.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows State when isStart is true and hides it otherwise. State must be assigned, because it
    /// is not null-checked here.
    /// </summary>
    public void ChangeState(bool isStart)
    {
        if (isStart)
        {
            this.uiGve.State.gameObject.SetActive(true);
        }
        else
        {
            this.uiGve.State.gameObject.SetActive(false);
        }
    }

}
