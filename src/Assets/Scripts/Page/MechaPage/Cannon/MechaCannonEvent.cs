/*
 * Shows a cannon info panel while the object is pressed and hides it on release. Awake wires the
 * OnDown and OnUp callbacks of the SignInGoodsEvent component on the same GameObject, so that
 * component must be present. On each press the mecha page model is fetched from
 * MechaPageController the first time only, and the panel's texts are refilled from it.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;

/// <summary>
/// 机甲火炮页面事件
/// </summary>
public class MechaCannonEvent : MonoBehaviour {

	/// <summary>
	/// Fetched on the first press and reused afterwards; the texts are re-read from it on every
	/// press.
	/// </summary>
	private MechaPageModel model;
	public GameObject Explain;
	public Text Text_CannonName;
	public Text Text_CannonLv;
	public Text BaseDMG;
	public Text BaseReload;
	public Text BaseArea;
	public Text BaseFireRate;

	public void Awake()
	{
		InitEvent();
	}

	public void InitData()
	{
		Text_CannonName.text = model.CannonName;
		// The name and level labels are both coloured by stage level.
		MechaPageController.Instance.UIMechaNameColor(model.CannonStageLevel, Text_CannonName);
		Text_CannonLv.text = string.Format("{0}阶{1}星",model.CannonStageLevel ,model.CannonStarLevel);
		MechaPageController.Instance.UIMechaNameColor(model.CannonStageLevel, Text_CannonLv);

		// "f0" rounds to a whole number, while the area uses two decimals, so 1.5 shows as "1.50".
		BaseDMG.text = model.CannonATK.ToString("f0");
		BaseReload.text = model.CannonReload.ToString("f0");
		BaseArea.text = model.CannonArea.ToString("f2");
		BaseFireRate.text = model.CannonClip.ToString("f0");
	}


	public void InitEvent()
	{
		// GetComponent returns null without a SignInGoodsEvent, and setting OnDown then throws.
		gameObject.GetComponent<SignInGoodsEvent>().OnDown = (()=>{
			SetExplainActive();
		});

		gameObject.GetComponent<SignInGoodsEvent>().OnUp = (()=>{
			SetExplainDeactive();
		});
	}
	public void SetExplainActive()
	{
		if (model == null)
		{
			model = MechaPageController.Instance.MechaPageModel;
		}
		
		InitData();

		Explain.SetActive (true);
	}
	public void SetExplainDeactive()
	{
		Explain.SetActive (false);
	}
}
