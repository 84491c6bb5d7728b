/*
 * Shows debug text on screen: Awake registers the singleton, takes the Text on the same GameObject
 * and keeps it across scene loads, and Debug replaces that Text's whole content.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏运行测试data
/// </summary>
public class DebugShowView : MonoBehaviour
{
    private static DebugShowView instance;
    Text showtext;

    public static DebugShowView Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        //添加单例
        instance = this;
        showtext = GetComponent<Text>();
        DontDestroyOnLoad(this.gameObject);
    }

    public void Debug(string text)
    {
        showtext.text = text; 
    }
	
}
