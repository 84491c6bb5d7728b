/*
 * Handles the group chat page: sending adds one chat item through the UICreateChildren template,
 * and inviting a friend switches to ChatInvite_Page through AllPageManager.
 */
using UnityEngine;

public class ManypeoplePageControl : MonoBehaviour {
    public UICreateChildren ManyPeopleItem_Model;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void CreateManyPeopleChatItem()
    {
        ManyPeopleItem_Model.CreateOneItem();
    }

    public void OnClick_SendBtn()
    {
        CreateManyPeopleChatItem();
    }
    public void OnClick_InviteFriend()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("ChatInvite_Page", false);
    }
}
