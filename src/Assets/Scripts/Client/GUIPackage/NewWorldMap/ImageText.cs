using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 活动的图片和内容
/// </summary>
public class ImageText : MonoBehaviour
{
    //显示图片
    public Image Image;
    //显示的文字
    public GameObject Text;
}
