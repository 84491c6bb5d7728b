/*
 * Builds a vertical list of content items from ContentList under tParent and keeps them in
 * ContentItemList. Each item is stacked below the previous one by the height its
 * NorlaroActivityData measured, and TargetRect is then sized to fit them all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NorlaroActivityItemManager : MonoBehaviour
{ 
    public GameObject ContentItemPrefab;
    public Transform tParent;
    public RectTransform TargetRect;
    public List<NorlaroContent> ContentList;
    public List<GameObject> ContentItemList;

    // Use this for initialization
    void Start()
    {

    }
	
	/// <summary>
    /// 初始化类目条目
    /// </summary>
    public void InitData()
    {
        // An empty list creates nothing and leaves TargetRect unchanged.
        if (this.ContentList.Count > 0)
        {
            float HeightSum = 0f;
            for (int i = 0; i < this.ContentList.Count; i++)
            {
                //生成一个类目条目并且初始化
                ContentItemList.Add(Instantiate(ContentItemPrefab) as GameObject);
                // ContentItemList is indexed by i, so it must start empty for each item to match
                // its content.
                ContentItemList[i].transform.parent = tParent;
                ContentItemList[i].name = "ContentItem_" + (i + 1);
                RectTransform Trect = ContentItemList[i].GetComponent<RectTransform>();
                NorlaroActivityData xDat = ContentItemList[i].GetComponent<NorlaroActivityData>();
                Trect.localScale = Vector3.one;
                Trect.localEulerAngles = Vector3.zero;
                xDat.UpdateData(this.ContentList[i].TitleName, this.ContentList[i].Content);
                if (i <= 0)
                {
                    // Every item sits at x -172. The first is at y 0 and each next one at the
                    // previous y minus the previous height, e.g. heights 120 and 80 put items at
                    // 0, -120 and -200.
                    Trect.anchoredPosition3D = new Vector3(-160 - 12, 0, 0);
                }
                else
                {
                    RectTransform Grect = ContentItemList[i-1].GetComponent<RectTransform>();
                    float GerrectY = ContentItemList[i-1].GetComponent<NorlaroActivityData>().Rect_w_h.y;
                    Trect.anchoredPosition3D = new Vector3(-160 - 12, Grect.anchoredPosition3D.y - (GerrectY), 0);
                }
                HeightSum += xDat.Rect_w_h.y;
            }
            // The width comes from the first item only, while the height is the sum of all item
            // heights.
            float widthMax = ContentItemList[0].GetComponent<NorlaroActivityData>().Rect_w_h.x;
            TargetRect.sizeDelta = new Vector2(widthMax, HeightSum);
        }
    }
}
