/*
 * While the object is pressed, shows a skill explanation panel filled from the shared
 * MechaPageModel, and hides it on release. It depends on a SignInGoodsEvent component on the same
 * GameObject to supply the press and release callbacks.
 */
using UnityEngine.UI;
using UnityEngine;
public class MechaSkillEvent : MonoBehaviour
{
    public GameObject Explain;
    public Image imageBG;
    public Text textSkillName;
    public Image imageSkillIcon;
    public Text textDescription;

    public void Awake()
    {
        InitEvent();
    }

    public void InitEvent()
    {
        this.gameObject.GetComponent<SignInGoodsEvent>().OnDown = () =>
        {
            SetExplainActive();
        };
        this.gameObject.GetComponent<SignInGoodsEvent>().OnUp = () =>
        {
            SetExplainDeactive();
        };
    }

    public void SetExplainActive()
    {
        // The panel background is tinted by skill level through the page controller, and the text
        // and icon are refreshed on every press.
        MechaPageController.Instance.UIMechaSkillColor(MechaPageModel.Instance.MechaSkillLevel, imageBG);
        textSkillName.text = MechaPageModel.Instance.MechaSkillName;
        imageSkillIcon.sprite = UICommonUtils.LoadSprite(MechaPageModel.Instance.MechaSkillImage);
        textDescription.text = MechaPageModel.Instance.MechaSkillDescription;
        Explain.SetActive(true);
    }

    public void SetExplainDeactive()
    {
        Explain.SetActive(false);
    }
}
