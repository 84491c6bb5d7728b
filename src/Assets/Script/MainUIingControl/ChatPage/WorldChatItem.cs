/*
 * Holds the UI references for one world chat entry and toggles its action buttons: tapping the
 * entry shows ShowButton, and each of the three actions hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WorldChatItem : MonoBehaviour {
    /// <summary>
    /// Serializable so Unity shows these nested fields in the inspector and saves their
    /// assignments.
    /// </summary>
    [Serializable]
    public class UIWorldChatItem{
        public Text Text_Time;
        public Text Text_Lv;
        public Text Text_PlayerName;
        public Text Message;
        public Image HeadPhoto;
        public Image HeadPhotoRect;
        public GameObject ShowButton;

    }

    public  UIWorldChatItem uiWorldChatItem;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnClick_WorldChatItem()
    {
        uiWorldChatItem.ShowButton.gameObject.SetActive(true);
    }

    public void OnClick_SecriousBtn()
    {
        uiWorldChatItem.ShowButton.gameObject.SetActive(false);
    } 
    public void OnClick_IngoreBtn()
    {
        uiWorldChatItem.ShowButton.gameObject.SetActive(false);
    }
    public void OnClick_MakeFriendBtn()
    {
        uiWorldChatItem.ShowButton.gameObject.SetActive(false);
    }


  
}
