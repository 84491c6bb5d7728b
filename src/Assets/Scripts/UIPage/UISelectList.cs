/*
 * Shows the chosen entry's text and remembers its index. InitList must come first, with the
 * entries and an optional callback. SetText then sets the choice silently, while OnClick_Item also
 * reports it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//下拉列表：显示选中项的文字，选中后回调序号
public class UISelectList : MonoBehaviour
{
    public Text Text_Select;            //选中项的文字

    private List<string> itemList = new List<string>();
    private Action<int> itemBack;
    private int index;

    public void InitList(List<string> list, Action<int> back)
    {
        itemList = list;
        itemBack = back;
    }

    public void SetText(int id)
    {
        index = id;
        // id must be a valid index into the list from InitList, or the indexer throws; index is
        // stored before the lookup.
        Text_Select.text = itemList[id];
    }

    public int GetIndex()
    {
        return index;
    }

    //点击列表中的一项
    public void OnClick_Item(int id)
    {
        SetText(id);
        if (itemBack != null)
        {
            itemBack(id);
        }
    }
}
