/*
 * Fills a reward message cell. The title and value always update, but a null sprite leaves the
 * current Image sprite as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarkMessageSampleInTips : MonoBehaviour {
	public Sprite MyTypeSprite;
	public Text MyValue;
	public Text Title;
	public void SetValue(Sprite sendSprite,int sendValue,string titleName)
		{
		Title.text = titleName;
		if(sendSprite!=null)
			{
			gameObject.GetComponent<Image>().sprite = sendSprite;
			}
		MyValue.text = sendValue.ToString();
		}
}
