/*
 * Shows a floating message after a cannon training result and destroys its own GameObject 1.5
 * seconds later. Init builds one text fragment for each crit count, left empty when the count is
 * zero. In one-shot mode those fragments go into the text along with the passed exp. Otherwise,
 * each crit image with a positive count is shown and animated, and the text uses
 * MechaSystemManager's totalExp instead of exp.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

/// <summary>
/// 火炮经验栏升级弹出信息文字
/// </summary>
public class ExResultTipControl : MonoBehaviour 
{

	public Text Text_Tips;
	public Image Image_SmallCrt;
	public Image Image_LevelCrt;
	public Image Image_BigCrt;

	public void Init(bool OneFoster, int exp, int small, int leve, int big)
	{
		string crtSmall = string.Empty;
		// For example, small=2, leve=0, big=1 fills only the small and big fragments, so the
		// message lists two counts and skips the normal crit.
		if (small != 0)
			crtSmall = string.Format(",小暴击{0}次", small);

		string crtLevel = string.Empty;
		if (leve != 0)
			crtLevel = string.Format(",暴击{0}次", leve);

		string crtBig = string.Empty;
		if (big != 0)
			crtBig = string.Format(",大暴击{0}次", big);

		if (OneFoster)
		{
			Text_Tips.text = string.Format("培养成功{0}{1}{2},火炮共获得{3}经验", crtSmall, crtLevel, crtBig, exp);
		}
		else
		{
			// Only positive counts reveal an image; these images are never shown in one-shot mode.
			if (small > 0)
			{
				Image_SmallCrt.gameObject.SetActive(true);
				Image_SmallCrt.GetComponent<Animation>().Play();
			}

			if (leve > 0)
			{
				Image_LevelCrt.gameObject.SetActive(true);
				Image_LevelCrt.GetComponent<Animation>().Play();
			}

			if (big > 0)
			{
				Image_BigCrt.gameObject.SetActive(true);
				Image_BigCrt.GetComponent<Animation>().Play();
			}

			Text_Tips.text = string.Format("培养成功,火炮获得{0}经验", MechaSystemManager.Instance.totalExp);
		}

		Text_Tips.gameObject.SetActive(true);
		//做动画
		Text_Tips.transform.parent.GetComponent<Animation>().Play();
		// Invoke looks the method up by name, so renaming DestroyOneSelf stops the
		// self-destruction.
		Invoke("DestroyOneSelf",1.5f);
	}

	public void DestroyOneSelf()
	{
		Destroy(gameObject);
	}

}
