/*
 * One row of the chat list: InitModel copies a message into model and shows the single
 * ChatSimpleItem child for its channel, hiding the other four. The shown item later measures its
 * text, stores the height in MaxHeight and sets OpenUpdate. The next Update then applies that
 * height as this row's LayoutElement minHeight and asks ChatControl to refresh the grid. So the
 * row's final height is settled one or more frames after InitModel returns.
 */
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class ChatSimpleControl : MonoBehaviour
{
    /// <summary>
    /// Reused by every InitModel call; the shown ChatSimpleItem copies the values into its own
    /// fields, so later changes to model don't reach it.
    /// </summary>
    public ChatSimpleModel model = new ChatSimpleModel();
    /// <summary>
    /// Zero means the text has not been measured yet; SetMinHeight does nothing until it is
    /// nonzero.
    /// </summary>
    public float maxHeight;
    public float MaxHeight
    {
        get
        {
            return maxHeight;
        }
        set
        {
            maxHeight = value;
        }
    }
    /// <summary>
    /// Set by the child item after measuring and cleared once the height has been applied.
    /// </summary>
    private bool openUpdate;
    public bool OpenUpdate
    {
        get
        {
            return openUpdate;
        }
        set
        {
            openUpdate = value;
        }
    }
    public ChatSimpleItem World;
    public ChatSimpleItem ToSomeOne;
    public ChatSimpleItem FromSomeOne;
    public ChatSimpleItem Legion;
    public ChatSimpleItem Team;
    public void InitModel(int playerId,ChannelIndex channel, int vipLv,string playerName,int playerLv,string content, ChatCallBack callBack)
    {
        model.playerID = playerId;
        model.channel = channel;
        model.playerName = playerName;
        model.playerLv = playerLv;
        model.vipLv = vipLv;
        model.content = content;
        model.chatCallBack = callBack;
        ChooseChannel(channel, model);
    }
    /// <summary>
    /// Hides all five items before showing one, so a reused row never shows two; a channel outside
    /// these five cases leaves all hidden. InitData runs first because it arms the item's Update,
    /// which only runs once the item is active.
    /// </summary>
    public void ChooseChannel(ChannelIndex index,ChatSimpleModel model)
    {
        switch (index)
        {
            case ChannelIndex.World:
                World.gameObject.SetActive(false);
                ToSomeOne.gameObject.SetActive(false);
                FromSomeOne.gameObject.SetActive(false);
                Legion.gameObject.SetActive(false);
                Team.gameObject.SetActive(false);
                World.InitData(model);
                World.gameObject.SetActive(true);
                break;
            case ChannelIndex.ToSomeOne:
                World.gameObject.SetActive(false);
                ToSomeOne.gameObject.SetActive(false);
                FromSomeOne.gameObject.SetActive(false);
                Legion.gameObject.SetActive(false);
                Team.gameObject.SetActive(false);
                ToSomeOne.InitData(model);
                ToSomeOne.gameObject.SetActive(true);
                break;
            case ChannelIndex.FromSomeOne:
                World.gameObject.SetActive(false);
                ToSomeOne.gameObject.SetActive(false);
                FromSomeOne.gameObject.SetActive(false);
                Legion.gameObject.SetActive(false);
                Team.gameObject.SetActive(false);
                FromSomeOne.InitData(model);
                FromSomeOne.gameObject.SetActive(true);
                break;
            case ChannelIndex.Legion:
                World.gameObject.SetActive(false);
                ToSomeOne.gameObject.SetActive(false);
                FromSomeOne.gameObject.SetActive(false);
                Legion.gameObject.SetActive(false);
                Team.gameObject.SetActive(false);
                Legion.InitData(model);
                Legion.gameObject.SetActive(true);
                break;
            case ChannelIndex.Team:
                World.gameObject.SetActive(false);
                ToSomeOne.gameObject.SetActive(false);
                FromSomeOne.gameObject.SetActive(false);
                Legion.gameObject.SetActive(false);
                Team.gameObject.SetActive(false);
                Team.InitData(model);
                Team.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Returns without clearing openUpdate while maxHeight is 0, so Update retries every frame;
    /// once nonzero it sets the height, clears the flag and refreshes the grid once. Needs a
    /// LayoutElement on the same GameObject.
    /// </summary>
    public void SetMinHeight()
    {
        if (maxHeight==0)
        {
            return;
        }
        GetComponent<LayoutElement>().minHeight = maxHeight;
        openUpdate = false;
        ChatControl.Instance.ActionUpdateGrid();
    }
    public void Update()
    {
        if (openUpdate)
        {
            SetMinHeight();
        }
    }
}
