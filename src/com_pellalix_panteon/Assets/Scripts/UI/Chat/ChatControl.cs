/*
 * Runs the chat panel. It starts the YunVa IM connection once the player's nickname is known. It
 * sends world, team, legion and private text messages through YunVaImSDK. On each successful send
 * it adds an item to that channel's list and to the all-channel list, replaces the single preview
 * items shown on other pages, and stores the message in ChatMessageData. Update polls two flags
 * each frame: one delays initialisation until a nickname exists, and the other runs the resend
 * countdown that a world message starts. SetPageActive must run before the person pages or the
 * countdown label are used, because InitScript resolves those references there.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;
using YunvaIM;

/// <summary>
/// Page controller for chat. ChatControlSingleton holds the SDK side and gets a back reference to
/// this component in InitYunVa.
/// </summary>
public class ChatControl : BasicPageControl
{
    /// <summary>
    /// 语音聊天单件
    /// </summary>
	private static ChatControl instance;
    /// <summary>
    /// 改变聊天主页面
    /// </summary>
    public GameObject ChangePage;
    /// <summary>
    /// 在世界下方按钮
    /// </summary>
    public GameObject Buttom_world;
    /// <summary>
    /// 在私聊下方按钮
    /// </summary>
    public GameObject Button_SomeOne;
    /// <summary>
    /// 在战队下方按钮
    /// </summary>
    public GameObject Button_Legion;
    /// <summary>
    /// 在队伍下方按钮
    /// </summary>
    public GameObject Button_Team;
    /// <summary>
    /// 发送等待
    /// </summary>
    public GameObject Button_wait;
    /// <summary>
    /// 是否要进行刷新
    /// </summary>
    private bool isRefreshWait = false;
    /// <summary>
    /// 定时计时
    /// </summary>
    private float time = 0;
    /// <summary>
    /// 个人聊天功能界面
    /// </summary>
    public GameObject PersonFunControl;
    /// <summary>
    /// 个人名单界面
    /// </summary>
    public GameObject PersonNameControl;

    /// <summary>
    /// Resolved lazily in InitScript from PersonNameControl; null until SetPageActive has run once.
    /// </summary>
    private PersonNamePageControl m_PNPCScript;
    /// <summary>
    /// Resolved lazily in InitScript from PersonFunControl; ShowPersonFunPage and the chat item
    /// callbacks depend on it being set.
    /// </summary>
    private PersonFunPageControl m_PFPCScript;

    /// <summary>
    /// 私聊对象名字
    /// </summary>
    public Text SomeOneName;
    /// <summary>
    /// 频道文字
    /// </summary>
    public Text PingdaoText;
    /// <summary>
    /// 向世界频道发送的聊天文字
    /// </summary>
    public InputField WorldInput;
    /// <summary>
    /// 向私聊频道发送的聊天文字
    /// </summary>
    public InputField SomeOneInput;
    /// <summary>
    /// 向战队频道发送的聊天文字
    /// </summary>
    public InputField LegionInput;
    /// <summary>
    /// 向队伍频道发送的聊天文字
    /// </summary>
    public InputField TeamInput;
    /// <summary>
    /// 聊天内容显示父物体
    /// </summary>
    public GameObject ScrollRect_ChatMessage;
    /// <summary>
    /// 主页聊天text预制体（平时可见）
    /// </summary>
    public Text textPrefab;
    /// <summary>
    /// 战队聊天text预制体（特殊时可见）
    /// </summary>
    public Text legionChattext;
    /// <summary>
    /// GVE聊天text预制体（特殊时可见）
    /// </summary>
    public Text gveChattext;


    /// <summary>
    /// 所有频道自动生成聊天项脚本
    /// </summary>
    public UICreateChildren allScript;
    /// <summary>
    /// 世界频道自动生成聊天项脚本
    /// </summary>
    public UICreateChildren worldScript;
    /// <summary>
    /// 私聊频道自动生成聊天项脚本
    /// </summary>
    public UICreateChildren someScript;
    /// <summary>
    /// 战队频道自动生成聊天项脚本
    /// </summary>
    public UICreateChildren legionScript;
    /// <summary>
    /// 队伍频道自动生成聊天项脚本
    /// </summary>
    public UICreateChildren teamScript;
    /// <summary>
    /// 发送信息按钮上的Text
    /// </summary>
    private Text ChatButton;

    /// <summary>
    /// 全部聊天内容项预制件数组
    /// </summary>
    public List<GameObject> allItemList = new List<GameObject>();
    /// <summary>
    /// 世界频道聊天内容项预制件数组
    /// </summary>
    public List<GameObject> worldItemList = new List<GameObject>();
    /// <summary>
    /// 私聊频道聊天内容项预制件数组
    /// </summary>
    public List<GameObject> someItemList = new List<GameObject>();
    /// <summary>
    /// 战队频道聊天内容项预制件数组
    /// </summary>
    public List<GameObject> legionItemList = new List<GameObject>();
    /// <summary>
    /// 队伍频道聊天内容项预制件数组
    /// </summary>
    public List<GameObject> teamItemList = new List<GameObject>();
    /// <summary>
    /// 设置发送消息后再次发送消息的等待时间（秒）
    /// </summary>
    private float tempTime = 10f;

    /// <summary>
    /// Global access point; it returns whichever ChatControl ran Awake last, and null before any
    /// has.
    /// </summary>
    public static ChatControl Instance
    {
        get
        {
            return instance;
        }
    }
    // Update is called once per frame
    void Update ()
    {
        // Debug-only shortcut: pressing Z in a development build fills every channel with sample
        // items.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Z))
        {
            Test();
        }
        // Set only after a successful world send; drives the per-frame countdown that keeps the
        // wait button shown.
        if (isRefreshWait)
        {
            WaitRefreshOpen();
        }
        // True from Awake until a nickname is available, so the SDK is initialised on the first
        // frame that finds one.
        if (waitInitYv)
        {
            DelayInitYv();
        }
    }
    /// <summary>
    /// Debug helper that adds one long world message to the all-channel list, to check wrapping of
    /// long text.
    /// </summary>
    public void Test2()
    {
        GameObject newGo = allScript.CreateOneItem();
        ChatSimpleControl ch = newGo.GetComponent<ChatSimpleControl>();
        ch.InitModel(121, ChannelIndex.World, 10, "测试员", 10, "测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员测试员", ShowPersonFunPage);
        allItemList.Add(newGo);
    }
    /// <summary>
    /// Debug fixture that creates sample items in each channel list and in the all-channel list,
    /// then refreshes the preview items. The same all-channel item is initialised several times, so
    /// it shows the values of its last InitModel call.
    /// </summary>
    public void Test()
    {
        GameObject newGo = worldScript.CreateOneItem();
        ChatSimpleControl chat = newGo.GetComponent<ChatSimpleControl>();
        chat.InitModel(123, ChannelIndex.World, 10, "测试员", 10, "测试员测试员测试员测试员测试员测试员测试员", ShowPersonFunPage);

        GameObject newAllGo = allScript.CreateOneItem();
        ChatSimpleControl allChat = newAllGo.GetComponent<ChatSimpleControl>();
        allChat.InitModel(2825, ChannelIndex.World, 10, "测试员", 10, "测试员测试员测试员测试员测试员测试员测试员", ShowPersonFunPage);

        GameObject newSomeGo = someScript.CreateOneItem();
        ChatSimpleControl someChat = newSomeGo.GetComponent<ChatSimpleControl>();
        someChat.InitModel(2825, ChannelIndex.ToSomeOne, 0, "小测试员", 10, "小测试员小测试员小测试员小测试员", ShowPersonFunPage);
        allChat.InitModel(2825, ChannelIndex.ToSomeOne, 10, "小测试员", 10, "小测试员小测试员小测试员小测试员", ShowPersonFunPage);
        GameObject newSomeoneGo = someScript.CreateOneItem();
        ChatSimpleControl someoneChat = newSomeoneGo.GetComponent<ChatSimpleControl>();
        someoneChat.InitModel(2825, ChannelIndex.FromSomeOne, 10, "小小测试员", 10, "小小测试员小小测试员小小测试员小小测试员", ShowPersonFunPage);
        allChat.InitModel(2825, ChannelIndex.FromSomeOne, 10, "小小测试员", 10, "小小测试员小小测试员小小测试员小小测试员", ShowPersonFunPage);

        GameObject newLegionGo = legionScript.CreateOneItem();
        ChatSimpleControl legionChat = newLegionGo.GetComponent<ChatSimpleControl>();
        legionChat.InitModel(2825, ChannelIndex.Legion, 10, "小小小测试员", 10, "小小小测试员小小小测试员小小小测试员", ShowPersonFunPage);

        GameObject newWorldGo = teamScript.CreateOneItem();
        ChatSimpleControl teamChat = newWorldGo.GetComponent<ChatSimpleControl>();
        teamChat.InitModel(2825, ChannelIndex.Team, 10, "小小小测试员", 10, "小小小测试员小小小测试员小小小测试员", ShowPersonFunPage);
        allChat.InitModel(2825, ChannelIndex.Legion, 10, "小小小测试员", 10, "小小小测试员小小小测试员小小小测试员", ShowPersonFunPage);
        allItemList.Add(newAllGo);

        // Pushes the sample into the three preview slots so the other pages can be checked too.
        UpdateOtherPageChat(2825, ChannelIndex.Legion, 10, "小小小测试员", 10, "小小小测试员小小小测试员小小小测试员", ShowPersonFunPage);
    }
    /// <summary>
    /// 更新除可见聊天的所有聊天
    /// </summary>
    public void UpdateOtherPageChat(int playerId, ChannelIndex channel, int vipLv, string playerName, int playerLv, string content, ChatCallBack callBack)
    {
        // Each call destroys and rebuilds its own single preview item, so each preview only ever
        // shows the latest message.
        UpdateMainChat(playerId, channel, vipLv, playerName, playerLv, content, callBack);
        UpdateLegionChat(playerId, channel, vipLv, playerName, playerLv, content, callBack);
        UpdateGveChat(playerId, channel, vipLv, playerName, playerLv, content, callBack);
    }
    public void UpdateLegionChat(int playerId, ChannelIndex channel, int vipLv, string playerName, int playerLv, string content, ChatCallBack callBack)
    {
        // Only one legion preview item exists at a time; the old one is destroyed before the new
        // one replaces it.
        if (legionChatItem != null)
        {
            Destroy(legionChatItem);
        }
        legionChatItem = Instantiate(otherChatItem) as GameObject;
        // SetParent keeps the world transform by default, so the scale and anchored position are
        // reset next to place the item at the parent's origin at unit size.
        legionChatItem.transform.SetParent(legionChattext.gameObject.transform);
        RectTransform newScale = legionChatItem.GetComponent<RectTransform>();
        newScale.localScale = Vector3.one;
        newScale.anchoredPosition3D = Vector3.zero;
        ChatSimpleControl newlegionChat = legionChatItem.GetComponent<ChatSimpleControl>();
        newlegionChat.InitModel(playerId, channel, vipLv, playerName, playerLv, content, callBack);
    }
    /// <summary>
    /// Same rebuild pattern as UpdateLegionChat, but parented under the main-page text object
    /// textPrefab.
    /// </summary>
    public void UpdateMainChat(int playerId, ChannelIndex channel, int vipLv, string playerName, int playerLv, string content, ChatCallBack callBack)
    {
        if (mainChatItem != null)
        {
            Destroy(mainChatItem);
        }
        mainChatItem = Instantiate(otherChatItem) as GameObject;
        mainChatItem.transform.SetParent(textPrefab.gameObject.transform);
        RectTransform newScale = mainChatItem.GetComponent<RectTransform>();
        newScale.localScale = Vector3.one;
        newScale.anchoredPosition3D = Vector3.zero;
        ChatSimpleControl newmainChat = mainChatItem.GetComponent<ChatSimpleControl>();
        newmainChat.InitModel(playerId, channel, vipLv, playerName, playerLv, content, callBack);
    }
    /// <summary>
    /// Same rebuild pattern, parented under gveChattext.
    /// </summary>
    public void UpdateGveChat(int playerId, ChannelIndex channel, int vipLv, string playerName, int playerLv, string content, ChatCallBack callBack)
    {
        if (gveChatItem != null)
        {
            Destroy(gveChatItem);
        }
        gveChatItem = Instantiate(otherChatItem) as GameObject;
        gveChatItem.transform.SetParent(gveChattext.gameObject.transform);
        RectTransform newScale = gveChatItem.GetComponent<RectTransform>();
        newScale.localScale = Vector3.one;
        newScale.anchoredPosition3D = Vector3.zero;
        ChatSimpleControl newgveChat = gveChatItem.GetComponent<ChatSimpleControl>();
        newgveChat.InitModel(playerId, channel, vipLv, playerName, playerLv, content, callBack);
    }



    void Awake()
    {
        // Registers this component as the static instance before any other script can reach it
        // through Instance.
        instance = this;
        // Defers SDK initialisation to Update, which waits until the player's nickname is filled
        // in.
        waitInitYv = true;
    }
    /// <summary>
    /// Initialises the SDK side in order: back reference, SDK init, history fetch, then listener
    /// registration. Any exception is logged and not rethrown, so a failure leaves the later steps
    /// of the sequence unrun.
    /// </summary>
    public void InitYunVa()
    {
        try
        {
            // Set first, so the singleton can call back into this component during the steps that
            // follow.
            Singleton<ChatControlSingleton>.Instance.charControlInstance = this;
            Singleton<ChatControlSingleton>.Instance.InitYunVA();
            Singleton<ChatControlSingleton>.Instance.GetHistory();
            Singleton<ChatControlSingleton>.Instance.AddListener();
        }
        catch
        {
            Debug.Log("YunVA Init is erreor");
        }
        finally
        {
            Debug.Log("YunVA Init is finally");
        }
    }
    /// <summary>
    /// Initially false, but Awake sets it true. While it is true, OnEnable skips adding listeners,
    /// because InitYunVa adds them itself.
    /// </summary>
    private bool waitInitYv = false;
    private float delayInitYv = 0f;
    /// <summary>
    /// Called every frame while waitInitYv is set. It accumulates elapsed time up to about 5
    /// seconds, and initialises as soon as the nickname is neither null nor empty.
    /// </summary>
    public void DelayInitYv()
    {
        if (delayInitYv < 5f)
        {
            delayInitYv += Time.deltaTime;
        }
        // Both checks are needed: null is tested before Equals, so a null nickname never reaches
        // the Equals call.
        if (Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.NickName != null && !Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.NickName.Equals(string.Empty))
        {
            // Clears the flag before InitYunVa so Update stops calling this method even if
            // initialisation throws.
            waitInitYv = false;
            delayInitYv = 0f;
            InitYunVa();
        }
    }
    /// <summary>
    /// Current preview item under textPrefab; replaced by UpdateMainChat.
    /// </summary>
    private GameObject mainChatItem;
    /// <summary>
    /// Current preview item under legionChattext; replaced by UpdateLegionChat.
    /// </summary>
    private GameObject legionChatItem;
    /// <summary>
    /// Current preview item under gveChattext; replaced by UpdateGveChat.
    /// </summary>
    private GameObject gveChatItem;
    private GameObject teamChatItem;
    /// <summary>
    /// Prefab instantiated for every preview item; it must carry a RectTransform and a
    /// ChatSimpleControl.
    /// </summary>
    public GameObject otherChatItem;

    /// <summary>
    /// Unity calls Awake before the first OnEnable, so on first enable the flag is still true and
    /// registration is left to InitYunVa. Later re-enables register again here.
    /// </summary>
    private void OnEnable()
    {
        if (!waitInitYv)
        {
            Singleton<ChatControlSingleton>.Instance.AddListener();
        }
    }

    /// <summary>
    /// Listeners are removed whenever the panel is disabled, pairing with the registration in
    /// OnEnable or InitYunVa.
    /// </summary>
    private void OnDisable()
    {
        Singleton<ChatControlSingleton>.Instance.RemoveListener();
    }

    /// <summary>
    /// 显示该界面
    /// </summary>
    public override void SetPageActive()
    {
        base.SetPageActive();
        // Runs before InitData and before any button handler that uses the person pages or the
        // wait label.
        InitScript();
        InitData();
    }


    /// <summary>
    /// 这种回调是从ChatData传下来的，然后再经void changeSomeTextBack(string str)调用给ChatControl
    /// </summary>
    private void InitData()
    {
        // Plain assignment replaces any delegate ChatData already held, so only this handler
        // receives name changes.
        ChatData.Instance.changeSomeTextBack = new ChatData.ChangeSomeText(ChangeSomeName);
    }

    /// <summary>
    /// 进入个人资料界面
    /// </summary>
    public void ShowPersonFunPage(int playerID, string playerName, int playerVip, int playerLv)
    {
        // Passed as the click callback to every chat item. It activates the profile page first and
        // then fills in the clicked player's ID, name, VIP level and level.
        m_PFPCScript.SetPageActive();
        m_PFPCScript.SetPlayerID(playerID);
        m_PFPCScript.SetPlayerName(playerName);
        m_PFPCScript.SetPlayerVip(playerVip);
        m_PFPCScript.SetPlayerLv(playerLv);
    }
    /// <summary>
    /// 初始化必要脚本
    /// </summary>
    private void InitScript()
    {
        // Each reference is looked up only once; Unity's null check also catches destroyed
        // components, so they are looked up again after a destroy.
        if (!m_PNPCScript)
        {
            m_PNPCScript = PersonNameControl.GetComponent<PersonNamePageControl>();
        }
        if (!m_PFPCScript)
        {
            m_PFPCScript = PersonFunControl.GetComponent<PersonFunPageControl>();
        }
        if (!ChatButton)
        {
            // Assumes the wait button has at least two children and that the second one carries
            // the Text used for the countdown label.
            ChatButton = Button_wait.transform.GetChild(1).GetComponent<Text>();
        }
    }
    /// <summary>
    /// 关闭聊天界面
    /// </summary>
    public void OnClick_Close_Button()
    {
        // Closing goes through the base page logic; listeners stay registered unless the
        // GameObject itself is disabled.
        SetPageDeactive ();
    }
    /// <summary>
    /// 展示频道切换界面
    /// </summary>
	public void OnClick_PingDao_Button()
    {
        // Toggles the channel picker; the channel buttons below toggle it again, which closes it
        // after a choice.
        ChangePage.SetActive (!ChangePage.activeSelf);
    }
    /// <summary>
    /// 变更私聊对象
    /// </summary>
    public void ChangeSomeName(string str)
    {
        // Invoked through ChatData's changeSomeTextBack delegate set in InitData.
        SomeOneName.text = str;
    }

    /// <summary>
    /// 聊天屏蔽
    /// </summary>
    public void OnInputValueChange()
    {
        // Runs the filter on all four inputs on every change, not just on the one being edited;
        // empty inputs are skipped.
        if (!WorldInput.text.Equals(string.Empty))
            WorldInput.text = NickNameSensitiveBll.Instance.ReturnNewChatText(WorldInput.text);
        if (!SomeOneInput.text.Equals(string.Empty))
            SomeOneInput.text = NickNameSensitiveBll.Instance.ReturnNewChatText(SomeOneInput.text);
        if (!LegionInput.text.Equals(string.Empty))
            LegionInput.text = NickNameSensitiveBll.Instance.ReturnNewChatText(LegionInput.text);
        if (!TeamInput.text.Equals(string.Empty))
            TeamInput.text = NickNameSensitiveBll.Instance.ReturnNewChatText(TeamInput.text);
    }

    /// <summary>
    /// 发送队伍聊天
    /// </summary>
    public void OnClick_SendTeam_Button()
    {
        // A RoomId of 0 means no team for this check: an error tip is shown and nothing is sent.
        if (Singleton<RoomManager>.Instance.RoomId == 0) 
        {
            CommonToolPageManager.Instance.Current_Tips = "没有加入队伍";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
            return;
        }
        // Empty input sends nothing, but the input is still cleared at the end.
        if (!TeamInput.text.Equals(string.Empty))
        {
            string userid = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId.ToString();
            string userName = PlayerGameDataInfoBll.GetPlayerInfo().NickName;
            int userVip = PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel;
            int userLv = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;
            int roomId = Singleton<RoomManager>.Instance.RoomId;
            // Sender details are packed into a semicolon-separated extension string; for example,
            // ID 123, VIP 2, level 30 and room 7 give "123;2;30;7".
            string extend = "" + userid + ";" + userVip + ";" + userLv + ";" + roomId;
            // The filtered text is captured here, so the callback still has it after the input is
            // cleared below.
            string textChat = NickNameSensitiveBll.Instance.ReturnNewChatText(TeamInput.text);
            string wild = "0x002";
            try
            {
                // The items are created only inside the SDK callback and only when the result is
                // 0, so a failed send leaves the lists unchanged.
                int result = YunVaImSDK.instance.SendChannelTextMessage(textChat, wild, (data) =>
                {
                    ImChannelSendMsgResp resp = data as ImChannelSendMsgResp;
                    // The cast yields null if the response has another type, and reading result
                    // then throws inside the callback.
                    if (resp.result == 0)
                    {
                        // Each message gets two items: one in the team list and one in the
                        // all-channel list. Both are tracked so UpdateGrid can size the lists.
                        GameObject newGo = teamScript.CreateOneItem();
                        ChatSimpleControl chat = newGo.GetComponent<ChatSimpleControl>();
                        chat.InitModel(int.Parse(userid), ChannelIndex.Team, userVip, userName, userLv, textChat, ShowPersonFunPage);
                        teamItemList.Add(newGo);
                        GameObject newAllGo = allScript.CreateOneItem();
                        ChatSimpleControl allChat = newAllGo.GetComponent<ChatSimpleControl>();
                        allChat.InitModel(int.Parse(userid), ChannelIndex.Team, userVip, userName, userLv, textChat, ShowPersonFunPage);
                        allItemList.Add(newAllGo);

                        UpdateOtherPageChat(int.Parse(userid), ChannelIndex.Team, userVip, userName, userLv, textChat, ShowPersonFunPage);


                        // Stores the message with its wildcard so it can be read back from
                        // ChatMessageData.
                        ChatMessageData.AddMessage(new ChatMessageData.MessageModel
                        {
                            playerId = int.Parse(userid),
                            channel = ChannelIndex.Team,
                            vipLv = userVip,
                            nickName = userName,
                            playerLv =userLv,
                            textMsg = textChat,
                            wildcard = wild
                        });
                    }
                }, extend, string.Empty);
            }
            catch
            {

            }
            
        }
        // Cleared straight after the request is issued, without waiting for the SDK result; any
        // exception from the send is caught and ignored.
        TeamInput.text = string.Empty;
    }

    /// <summary>
    /// 发送战队聊天
    /// </summary>
    public void OnClick_SendLegion_Button()
    {
        // A LegionID of 0 blocks legion chat with an error tip.
        if (Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.LegionID == 0)
        {
            CommonToolPageManager.Instance.Current_Tips = "需加入战队才可发送战队聊天";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        if (!LegionInput.text.Equals(string.Empty))
        {
            string userid = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId.ToString();
            string userName = PlayerGameDataInfoBll.GetPlayerInfo().NickName;
            int userVip = PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel;
            int userLv = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;
            // Same ID;VIP;level layout as team chat, without the room number.
            string extend = "" + userid + ";" + userVip + ";" + userLv;
            string textChat = NickNameSensitiveBll.Instance.ReturnNewChatText(LegionInput.text);
            // The wildcard is the fixed prefix followed by the legion ID, so each legion gets its
            // own string; LegionID 45 gives "0x00345".
            string wild = "0x003" + Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.LegionID;
            
            try
            {
                // Same success path as team chat, filling the legion list, the all-channel list,
                // the previews and the stored history.
                int result = YunVaImSDK.instance.SendChannelTextMessage(textChat, wild, (data) =>
                {
                    ImChannelSendMsgResp resp = data as ImChannelSendMsgResp;
                    if (resp.result == 0)
                    {
                        GameObject newGo = legionScript.CreateOneItem();
                        ChatSimpleControl chat = newGo.GetComponent<ChatSimpleControl>();
                        chat.InitModel(int.Parse(userid), ChannelIndex.Legion, userVip, userName, userLv, textChat, ShowPersonFunPage);
                        legionItemList.Add(newGo);
                        GameObject newAllGo = allScript.CreateOneItem();
                        ChatSimpleControl allChat = newAllGo.GetComponent<ChatSimpleControl>();
                        allChat.InitModel(int.Parse(userid), ChannelIndex.Legion, userVip, userName, userLv, textChat, ShowPersonFunPage);
                        allItemList.Add(newAllGo);
                        UpdateOtherPageChat(int.Parse(userid), ChannelIndex.Legion, userVip, userName, userLv, textChat, ShowPersonFunPage);

                        ChatMessageData.AddMessage(new ChatMessageData.MessageModel
                        {
                            playerId = int.Parse(userid),
                            channel = ChannelIndex.Legion,
                            vipLv = userVip,
                            nickName = userName,
                            playerLv = userLv,
                            textMsg = textChat,
                            wildcard = wild
                        });
                    }
                }, extend, string.Empty);
            }
            catch
            { }
        }
        // Cleared whether or not the send later succeeds.
        LegionInput.text = string.Empty;
    }

    /// <summary>
    /// 发送世界聊天
    /// </summary>
    public void OnClick_SendWorld_Button()
    {
        // World chat has no membership check; any non-empty input is sent.
        if (!WorldInput.text.Equals(string.Empty))
        {
            string userid = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId.ToString();
            string userName = PlayerGameDataInfoBll.GetPlayerInfo().NickName;
            int userVip = PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel;
            int userLv = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;

            // Sender details travel as ID;VIP;level in the extension string.
            string extend = "" + userid + ";" + userVip + ";" + userLv;
            string textChat = NickNameSensitiveBll.Instance.ReturnNewChatText(WorldInput.text.ToString());
            string wild = "0x001";
            try
            {
                int result = YunVaImSDK.instance.SendChannelTextMessage(textChat, wild, (data) =>
                {
                    ImChannelSendMsgResp resp = data as ImChannelSendMsgResp;
                    if (resp.result == 0)
                    {
                        GameObject newGo = worldScript.CreateOneItem();
                        ChatSimpleControl chat = newGo.GetComponent<ChatSimpleControl>();
                        chat.InitModel(int.Parse(userid), ChannelIndex.World, userVip, userName, userLv, textChat, ShowPersonFunPage);
                        worldItemList.Add(newGo);
                        GameObject newAllGo = allScript.CreateOneItem();
                        ChatSimpleControl allChat = newAllGo.GetComponent<ChatSimpleControl>();
                        allChat.InitModel(int.Parse(userid), ChannelIndex.World, userVip, userName, userLv, textChat, ShowPersonFunPage);
                        allItemList.Add(newAllGo);
                        // Only a successful world send starts the cooldown countdown that
                        // WaitRefreshOpen runs.
                        isRefreshWait = true;
                        UpdateOtherPageChat(int.Parse(userid), ChannelIndex.World, userVip, userName, userLv, textChat, ShowPersonFunPage);

                        ChatMessageData.AddMessage(new ChatMessageData.MessageModel
                        {
                            playerId = int.Parse(userid),
                            channel = ChannelIndex.World,
                            vipLv = userVip,
                            nickName = userName,
                            playerLv = userLv,
                            textMsg = textChat,
                            wildcard = wild
                        });
                    
                    }
                }, extend, string.Empty);
            }
            catch
            {

            }
        }
        // Cleared right away, before the SDK result arrives.
        WorldInput.text = string.Empty;
    }

    /// <summary>
    /// 发送私聊信息
    /// </summary>
    public void  OnClick_SendSomeOne_Button()
    {
        // A selectedID of 0 means no private-chat target has been chosen.
        if (ChatData.Instance.selectedID == 0)
        {
            CommonToolPageManager.Instance.Current_Tips = "未选择私聊对象";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        if (!SomeOneInput.text.Equals(string.Empty))
        {
            // The recipient's ID, name, VIP and level come from ChatData's selection. These, not
            // the sender's, are shown on the created items.
            string userid = ChatData.Instance.selectedID.ToString();
            string username = ChatData.Instance.selectedName;
            int userVip = ChatData.Instance.selectedVipLv;
            int userLv = ChatData.Instance.selectedLv;
            string textMsg = NickNameSensitiveBll.Instance.ReturnNewChatText(SomeOneInput.text.ToString());
            int playerId = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId;
            int playerVip = PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel;
            int playerLv = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;
            // The sender's own ID;VIP;level goes in the extension string, so the receiver can
            // build its item.
            string ext = "" + playerId + ";" +playerVip + ";"+ playerLv;

            string flag = "私聊--文本";
            // 云娃产品ID
            int productId = 0;
            int yunvaID=0;
            string nickName=string.Empty;
            try
            {
                // Private sending takes two SDK calls: the game ID is first mapped to a YunVa ID,
                // and only on success is the P2P message sent to that ID.
                YunVaImSDK.instance.YunVaGetThirdBindInfo(productId, userid, (data) =>
                {
                    ImGetThirdBindInfoResp resp = data as ImGetThirdBindInfoResp;
                    if (resp.result == 0)
                    {
                        yunvaID = resp.yunvaId;
                        nickName = resp.nickName;
                        int result = YunVaImSDK.instance.SendP2PTextMessage(yunvaID, textMsg, new Action<ImChatFriendResp>((reData) =>
                        {
                            // Ignores callbacks that do not carry an ImChatFriendResp.
                            if (!(reData is ImChatFriendResp))
                                return;
                            ImChatFriendResp chatResp = reData as ImChatFriendResp;
                            // Items are added as ToSomeOne entries, marking them as sent by this
                            // player.
                            if (chatResp.result == 0)
                            {
                                GameObject newGo = someScript.CreateOneItem();
                                ChatSimpleControl chat = newGo.GetComponent<ChatSimpleControl>();
                                chat.InitModel(int.Parse(userid), ChannelIndex.ToSomeOne, userVip, username, userLv, textMsg, ShowPersonFunPage);
                                someItemList.Add(newGo);
                                GameObject newAllGo = allScript.CreateOneItem();
                                ChatSimpleControl allChat = newAllGo.GetComponent<ChatSimpleControl>();
                                allChat.InitModel(int.Parse(userid), ChannelIndex.ToSomeOne, userVip, username, userLv, textMsg, ShowPersonFunPage);
                                allItemList.Add(newAllGo);
                                UpdateOtherPageChat(int.Parse(userid), ChannelIndex.ToSomeOne, userVip, username, userLv, textMsg, ShowPersonFunPage);

                                // Stored with the fixed wildcard "p2p" rather than a channel
                                // wildcard.
                                ChatMessageData.AddMessage(new ChatMessageData.MessageModel
                                {
                                    playerId = int.Parse(userid),
                                    channel = ChannelIndex.ToSomeOne,
                                    vipLv = userVip,
                                    nickName = username,
                                    playerLv = userLv,
                                    textMsg = textMsg,
                                    wildcard = "p2p"
                                });
                            }
                        }), flag, ext);
                    }
                });
            }
            catch
            {

            } 
        }
        // Cleared at once; the two SDK callbacks may finish later.
        SomeOneInput.text = string.Empty;
    }

    /// <summary>
    ///打开个人名单资料界面
    /// </summary>
    public void  OnClick_PersonName_Button()
	{
        // Needs InitScript to have run, since m_PNPCScript is null before SetPageActive.
        if (!m_PNPCScript.PageObj.activeSelf)
        {
            m_PNPCScript.SetPageActive();
        }
        else
        {
            m_PNPCScript.SetPageDeactive();
        }
	}
	/// <summary>
	///改变聊天频道为世界频道
	/// </summary>
	public void  OnClick_ChangePage_World_Button()
	{
        // Shows only the world send group and closes the name list. The other channel handlers do
        // not close the name list.
        ChangePage.SetActive (!ChangePage.activeSelf);
        Buttom_world.SetActive (true);
        Button_SomeOne.SetActive (false);
        Button_Legion.SetActive (false);
        Button_Team.SetActive (false);
        PingdaoText.text = "<color=#ff0>世界</color>";
        m_PNPCScript.SetPageDeactive();
    }
    /// <summary>
    /// 改变聊天频道为私聊频道
    /// </summary>
    public void OnClick_ChangePage_SomeOne_Button()
	{
		// Shows only the private-chat send group and labels the channel.
		ChangePage.SetActive (!ChangePage.activeSelf);
		Buttom_world.SetActive (false);
		Button_SomeOne.SetActive (true);
		Button_Legion.SetActive (false);
		Button_Team.SetActive (false);
		PingdaoText.text = "<color=#30e300>私聊</color>";
	}
	/// <summary>
	/// 改变聊天频道为战队频道
	/// </summary>
	public void OnClick_ChangePage_Legion_Button()
	{
		// Shows only the legion send group and labels the channel.
		ChangePage.SetActive (!ChangePage.activeSelf);
		Buttom_world.SetActive (false);
		Button_SomeOne.SetActive (false);
		Button_Legion.SetActive (true);
		Button_Team.SetActive (false);
		PingdaoText.text = "<color=#FF0000>战队</color>";
	}
	/// <summary>
	/// 改变聊天频道为队伍频道
	/// </summary>
	public void OnClick_ChangePage_Team_Button()
	{
		// Shows only the team send group and labels the channel.
		ChangePage.SetActive (!ChangePage.activeSelf);
		Buttom_world.SetActive (false);
		Button_SomeOne.SetActive (false);
		Button_Legion.SetActive (false);
		Button_Team.SetActive (true);
		PingdaoText.text = "<color=#FFAAAA>队伍</color>";
	}
    /// <summary>
    /// 计算主聊天界面偏移值
    /// </summary>
    public void ActionUpdateGrid()
    {
        // Recomputes only the all-channel list; the per-channel lists are not resized here.
        UpdateGrid(allScript, allItemList);
    }
    private void UpdateGrid(UICreateChildren u, List<GameObject> list)
    {
        // Sums each item's MaxHeight plus 5 of spacing; for example, items of 40, 60 and 20 give
        // 45 + 65 + 25 = 135.
        float height = 0;
        for (int i = 0; i < list.Count; i++)
        {
            float newHeight = list[i].GetComponent<ChatSimpleControl>().MaxHeight + 5;
            height += newHeight;
        }
        // Width delta 0 keeps the width set by the anchors; only the height follows the content.
        u.Parent_List.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
        
        // If the content is taller than its parent viewport, for example 135 against 120, the
        // pivot goes to the bottom-left so the newest lines stay in view. Otherwise it stays
        // top-left so short lists start at the top.
        if (height > u.Parent_List.parent.GetComponent<RectTransform>().sizeDelta.y)
        {
            u.Parent_List.GetComponent<RectTransform>().pivot = Vector2.zero;
        }
        else
        {
            u.Parent_List.GetComponent<RectTransform>().pivot = Vector2.up;
        }
    }
    /// <summary>
    /// 计算发送等待时间
    /// </summary>
    private void WaitRefreshOpen()
    {
        // Counts down once per frame from tempTime, showing whole seconds on the wait button. For
        // example, 9.7 seconds left is truncated to 9, and the last half-second shows 0.
        if (isRefreshWait)
        {
            //发送按钮状态变化
            Button_wait.SetActive(true);
            
            tempTime -= Time.deltaTime;
            
            int secondsLeft=(int)tempTime;
            
            // The label exists only after InitScript; without it the countdown still runs but
            // shows nothing.
            if (ChatButton)
            {
                ChatButton.text = "发送 "+secondsLeft.ToString();
            }
            // At zero the wait button is hidden, the timer resets to 10 seconds for the next world
            // send, and the flag clears so Update stops calling this method.
            if (tempTime <= 0)
            {
                Button_wait.SetActive(false);
                tempTime = 10f;
                isRefreshWait = false;
            }
            
        }
    }

   
}
