/*
 * Shows one drop entry: UpIndate loads the sprite named iconName through UICommonUtils when the
 * name is non-null, and always writes itemValue as text.
 */
using UnityEngine;
using UnityEngine.UI;
public class DropItem : MonoBehaviour {

    //--------------premition------------------
    public Image DropIcon;
    public Text DropValue;

    //-------------------------------------------
    //function
    //-------------------------------------------
    public void UpIndate(string iconName, int itemValue)
    {
        if (iconName != null)
        {
            DropIcon.sprite = UICommonUtils.LoadSprite(iconName);
        }

        DropValue.text = itemValue.ToString();
    }


}
