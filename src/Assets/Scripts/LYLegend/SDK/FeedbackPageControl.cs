/*
 * Feedback page that keeps a remaining-characters label in step with its input field; the link
 * buttons open a fixed web page.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackPageControl : BasicPageControl {

	public GameObject Text_Tips_Help_Num;
	public InputField TextInputField;
	private string feedbackString;
	/// <summary>
	/// 反馈回调。
	/// </summary>
	public void OnValueChange_FeedbackText(){
		feedbackString = TextInputField.text;
		// E.g. a limit of 200 with 35 characters typed shows 165.
		Text_Tips_Help_Num.GetComponent<Text>().text = (TextInputField.characterLimit - feedbackString.Length).ToString();
	}

	public void OnClick_Button_OfficialAddress(){


		Application.OpenURL ("http://10.0.0.7:81");
	}
	public void OnClick_Button_ForumAddress(){

		
		Application.OpenURL ("http://10.0.0.7:81");
	}
	public void OnClick_Button_Send(){
	}

}
