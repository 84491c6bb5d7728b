/*
 * Base for goods list entries: a serializable group of name, icon, quality and description
 * widgets, plus empty virtual init, refresh and focus hooks that do nothing unless a subclass
 * overrides them.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using System;

public class GoodBasicItem : MonoBehaviour {
    [System.Serializable]
    public class UIGoodBasicItem
    {
        public UnityEngine.UI.Text Text_Name;
        public UnityEngine.UI.Image Image_Icon;
        public UnityEngine.UI.Image Image_Quality;
        public UnityEngine.UI.Text Text_Description;
    }
    public virtual void InitData(int goodid)
    {

    }
    public virtual void InitData(long goodid)
    {

    }
    public virtual void InitData()
    {

    }
    public virtual void UpdateData()
    {

    }

    public virtual void SetChangeOnFocus()
    {

    }
}
