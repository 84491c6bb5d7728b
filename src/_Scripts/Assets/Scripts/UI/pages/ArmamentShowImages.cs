/*
 * Toggles selection of one armament icon and keeps the selection exclusive across
 * PlayerInfoController's AmyAmentList.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using MelvaLio.Model.MF;

public class ArmamentShowImages : MonoBehaviour
{
    public Image IconSprite;
    public GameObject FrameActive;
    public bool Ischoice = false;
    public Text Level;
    public GameObject TipActive;
    public bool IsCanUpGrade = false;


    public void ClickArmament()
    {
        if (Ischoice == false)
        {
            Ischoice = true;
            FrameActive.SetActive(true);
        }
        else
        {
            Ischoice = false;
            FrameActive.SetActive(false);
            // Only deselecting sets IsCanUpGrade; selecting never clears it.
            IsCanUpGrade = true;
        }
        foreach (ArmamentShowImages mAmy in PlayerInfoController.Instance.AmyAmentList)
        {
            // Other entries are compared by frame object, so an entry sharing this FrameActive is
            // left as it is.
            if (mAmy.FrameActive != FrameActive)
            {
                mAmy.Ischoice = false;
                mAmy.FrameActive.SetActive(false);
            }
        }
    }


}
