/*
 * Drives one cumulative sign-in reward slot. From an AccumulateSignModel it works out whether the
 * reward is already taken and whether it can be taken now, toggles the matching markers and
 * particle, and shows the day count. Clicking a slot that is not taken stores its day count in
 * SignInShowData and opens SignInShowPage.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

public class AccumulateMaterialItem : MonoBehaviour
{
    /// <summary>
    /// 是否已经领取
    /// </summary>
    public bool IsTake;
    /// <summary>
    /// 是否可以领取
    /// </summary>
    public bool CanTake;

    public Text Days;
    public Image TakedImage;
    public Image CanTakeImage;
    public GameObject ParticleItem;

    public void InitAccumulateMaterialItemData(AccumulateSignModel AccuModel)
    {
        UpdateAccumulateMaterialItemData(AccuModel);
        Days.text = AccuModel.AccumlateDays.ToString();
        // Each call to this method adds one more listener to the Button, and the lambda captures
        // this model's day count.
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClick_AccumulateMaterialItem(AccuModel.AccumlateDays);
        });
    }

    public void OnClick_AccumulateMaterialItem(int AccuDays)
    {
        if (!IsTake)
        {
            Singleton<SignInShowData>.Instance.SetSelectDays(AccuDays);
            CommonToolPageManager.Instance.OpenToolPageWithName("SignInShowPage", true);
        }
    }

    public void UpdateAccumulateMaterialItemData(AccumulateSignModel Accu)
    {
        IsTake = Accu.PlayerIsSign;
        // The slot is takeable only when the player's accumulated sign-in count has reached this
        // slot's day threshold and the slot is not yet taken. For example, a threshold of 7 with 5
        // signed days gives CanTake false.
        if (Accu.AccumlateDays > Singleton<PlayerSignRecordBll>.Instance.PlayerAccumulateSignNum || IsTake)
        {
            CanTake = false;
        }
        else
        {
            CanTake = true;
        }
        if (TakedImage != null)
        {
            TakedImage.gameObject.SetActive(IsTake);
        }
        if (CanTakeImage != null)
        {
            CanTakeImage.gameObject.SetActive(!CanTake);
        }
        if (ParticleItem)
        {
            ParticleItem.SetActive(CanTake);
        }
    }
}
