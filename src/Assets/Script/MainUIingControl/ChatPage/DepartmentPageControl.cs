using UnityEngine;

public class DepartmentPageControl : MonoBehaviour {
    public UICreateChildren DepartMentItem_Model;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void CreateDepartmentChatItem()
    {
        DepartMentItem_Model.CreateOneItem();
    }

    /// <summary>
    /// Sending only adds one new item from the model. No message text is read here.
    /// </summary>
    public void OnClick_SendBtn()
    {
        CreateDepartmentChatItem();
    }
}
