/*
 * Shows progress for each damage type. Head hits also play a sound; then the configured item for
 * the type is found and, for a non-zero value, its animation plays and its image is filled to
 * value divided by 6, capped at 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UIStatisticsDamageType : MonoBehaviour 
{
    [Serializable]
    public struct UIDamageItem
    {
        public DamageType Type;
        public Animation Ani;
        public Image Progress;
    }
    private const int MAX_COMMON_ICON_NUMBER = 6;
    public List<UIDamageItem> UIDamageItemList=new List<UIDamageItem>();
    public void OnDamageTypeChange(DamageType type,int value)
    {
        if (type==DamageType.HEAD_DAMAGE||type==DamageType.HEAD_DEADLINESS)
        {
            MusicManager.Instance.PlayAudio("41", false, 9, null, 1f);
        }
        //找到对应类型的UIitem
        UIDamageItem item = UIDamageItemList.Find(i => i.Type == type);
        if (value == 0) return;
        // A value of 3 fills half the image; 6 or more fills it completely.
        float progress=value*1.0f/MAX_COMMON_ICON_NUMBER;
        progress = Mathf.Min(1, progress);
        if (item.Ani)
        {
            item.Ani.Play();
        }
        if (item.Progress)
        {
            item.Progress.fillAmount = progress;
        }
    }
}
