using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 只有图片的活动
/// </summary>
public class OnlyImage : MonoBehaviour
{
    /// <summary>
    /// Join button for an activity entry that has only an image.
    /// </summary>
    public Button ButtonJoin;
}
