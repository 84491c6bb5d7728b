using UnityEngine;

public class SecriousPageControl : MonoBehaviour
{
    public UICreateChildren SecriousItem_Model;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void CreateSecriousChatItem()
    {
        SecriousItem_Model.CreateOneItem();
    }

    /// <summary>
    /// Sending only adds one new item from the model. No text is read.
    /// </summary>
    public void OnClick_SendBtn()
    {
        
        CreateSecriousChatItem();

    }
}
