/*
 * A selectable row in the manager list that keeps a single focus marker showing. A click compares
 * the row's ID with LegionData.Instance.LastChooseManagerId. If they differ, it calls the
 * chooseBack delegate so the owner can clear the previous row's marker, then shows its own marker
 * and stores its ID as the new selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class LegionManagerItem : MonoBehaviour {
    public Image Icon;
    public Text Name;
    public Text LV;
    public Text Post;
    public Text LastTime;
    public Image Focus;

    public delegate void ChooseBack();

    private ChooseBack chooseBack;

    private int m_ID;

    /// <summary>
    /// 当前这个条目的ID
    /// </summary>
    public int ID { get { return m_ID; } }

    public void Init(int id)
    {
        m_ID = id;
        // The click listener is attached here, so Init must run before the row reacts to clicks;
        // SetChooseBack must also be set first.
        this.GetComponent<Button>().onClick.AddListener(OnClick_self);

    }

    /// <summary>
    /// 设置返回函数
    /// </summary>
    /// <param name="b"></param>
    public void SetChooseBack(ChooseBack b)
    {
        chooseBack = b;
    }
    
    /// <summary>
    /// 当前的条目被点击
    /// </summary>
    private void OnClick_self()
    {
        //如果与正在聚焦的ID相等
        if (LegionData.Instance.LastChooseManagerId == m_ID)
        {
            //将焦点设置为激活状态
            Focus.gameObject.SetActive(true);
            //退出方法
            return;
        }
        //呼叫返回函数取消上一个条目的焦点
        chooseBack();
        //将焦点设置为激活状态
        Focus.gameObject.SetActive(true);
        //将聚焦ID设置为当前ID
        LegionData.Instance.LastChooseManagerId = m_ID;
    }

    /// <summary>
    /// 取消焦点
    /// </summary>
    public void CancelFocus()
    {
        Focus.gameObject.SetActive(false);
    }

    public void OnClick_OutButton()
    {
    }
}
