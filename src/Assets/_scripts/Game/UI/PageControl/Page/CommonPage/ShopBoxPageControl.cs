/*
 * Plays a box-opening effect. On activation any earlier effect instance is destroyed, and a fresh
 * copy of boxParticle is parented under the page at zero offset with unit scale. A sound plays,
 * and two seconds later InvokeOpenTreasure lowers that effect's sorting order and opens the
 * treasure box page.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBoxPageControl : BasicPageControl
{
    //播放效果
    public GameObject boxParticle;

    public List<GameObject> tempBoxParticleList = new List<GameObject>();
	// Use this for initialization
	void Start () {
	
	}

    public override void SetPageActive()
    {
	    Delete();
        GameObject go  = Instantiate(boxParticle) as GameObject;
        go.transform.parent = this.PageObj.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        tempBoxParticleList.Add(go);
        MusicManager.Instance.PlayOnceAudio("Menu_Horror11", true);
        // Invoke calls the method by its name as a string, so renaming InvokeOpenTreasure breaks
        // this call with no compile error.
        Invoke("InvokeOpenTreasure", 2f);
        base.SetPageActive();

       
    }

    public override void SetPageDeactive()
    {	 
        base.SetPageDeactive();
    }
    public void OnClick_Close()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.CloseCurrentPage("ShopBoxShowPage");
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }
    public void InvokeOpenTreasure()
    {
        // Index 0 is the instance added in SetPageActive, because Delete empties the list first;
        // both the OrderLayer and the child Canvas are set to order -1.
        tempBoxParticleList[0].GetComponent<OrderLayer>().SetOrder(-1);
        tempBoxParticleList[0].gameObject.transform.Find("20070_UI").GetComponent<Canvas>().sortingOrder = -1;
        CommonToolPageManager.Instance.OpenToolPageWithName("ShopTreasureBoxPage", true);
    }
    public void Delete()
    {
        for (int i = 0; i < tempBoxParticleList.Count; i++)
        {
            GameObject.Destroy(tempBoxParticleList[i]);
        }
        tempBoxParticleList.Clear();
    }
}
