/*
 * Shows or hides the tips page object and sets the text of its tip label, which ReConnection uses
 * for its reconnect messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsPageControl : MonoBehaviour
{
    public GameObject PageObj;

    public Text errorTips;

    public void SetPageActive()
    {
        PageObj.SetActive(true);
    }

    public void SetPageDeactive()
    {
        PageObj.SetActive(false);
    }

    public void SetTips(string str)
    {
        errorTips.text = str;
    }
}
