using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Commom;

public class WorldPageControl : MonoBehaviour
{
    public UICreateChildren WorldItem_Model;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CreateWorldChatItem()
    {
        WorldItem_Model.CreateOneItem();
    }


    /// <summary>
    /// Sending only adds one new item from the model. No text is read.
    /// </summary>
    public void OnClick_SendBtn()
    {

        CreateWorldChatItem();

    }
}
