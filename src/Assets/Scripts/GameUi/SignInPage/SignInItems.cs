/*
 * Draws one sign-in day cell from a SignInGoodsInfo. It toggles the today frame, VIP tag,
 * signed-out mark and fragment marker, and sets the count text, goods icon and quality frame.
 */
using UnityEngine;
using MelvaLio.Model;
using MelvaLio.Commom;
using MelvaLio;
using UnityEngine.UI;
public class SignInItems : MonoBehaviour {
	public Image Icon_Goods;
	public Image Icon_SignOut;
	public Image Icon_FrameNow;
	public Text Text_Value;
	public GameObject VipTipObj;
	public Text Text_Vip;
	public Image Image_Quality;
	public GameObject FragmentObj;
    public GameObject ParticleItem;





	public void InitDate(SignInGoodsInfo infoThings)
		{
		//判断是否是今天 
		if(infoThings.IsNowTime)
				{
				Icon_FrameNow.gameObject.SetActive(true);
				}
			else
				{
				Icon_FrameNow.gameObject.SetActive(false);
				}
			// A VIPLv of 0 hides the VIP tag. Otherwise VIPLv 3 with Multips 2, for example,
			// produces "V3 2倍".
			if(infoThings.VIPLv != 0)
					{
						VipTipObj.SetActive(true);
						Text_Vip.text = string.Format("V{0} {1}倍",infoThings.VIPLv,infoThings.Multips);
					}else{
						VipTipObj.SetActive(false);
			
						}
		
		// The count gets an X prefix, so 5 becomes X5.
		Text_Value.text = "X"+infoThings.GoodsCount;

		if(infoThings.IsCheckOut)
				{
				Icon_SignOut.gameObject.SetActive(true);
				}else{
				Icon_SignOut.gameObject.SetActive(false);
				}
		//Icon_Goods 
		Icon_Goods.sprite = UICommonUtils.LoadSprite(infoThings.IconName);
		
		//Quality 
		Image_Quality.sprite = UICommonUtils.GetGoodsRang((int)infoThings.Quality);
		
		
		FragmentObj.SetActive(infoThings.Isfragment);
			
		}
}
