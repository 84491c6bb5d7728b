/*
 * Shows one two-portrait dialogue step of a story. ShowStoryAndImage parses a comma-separated
 * StoryContext, sets the portraits, names and the lit speaker, then reveals the text one character
 * per timed tick by calling ShowStoryText through InvokeRepeating. The player's nickname is
 * wrapped in a green color tag as it appears, and a caret image follows the end of the text.
 * OnClick speeds up the typing, or once typing is done it hides the page and calls the supplied
 * TriggerBackItem with the CallBack so the next step runs. If the player does not click, OnClick
 * runs on its own five seconds after typing ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryAndImage:BasicPageControl {
    public Text ChaterText;
    public Text LName;
    public Text RName;
    public Text Context;
    public Image L;
    public Image R;
    public Button button;
    float m_ContextTime;//剧情时间
    string m_context;//剧情
    /// <summary>
    /// Reset to 0 only when a step finishes in OnClick, so the next step types from its first
    /// character.
    /// </summary>
    int charIndex;//当前显示剧情字数下标
    /// <summary>
    /// Holds the fast interval once a click has switched to it, so further clicks don't restart the
    /// repeating call.
    /// </summary>
    float FlashSpeed;//状态切换
    public Image LImage;
    public Image RImage;

    /// <summary>
    /// Where the nickname starts in m_context and where it ends; -1 turns highlighting off.
    /// </summary>
    private int fristNameIndex = -1;
    private int lastNameIndex = -1;

    private StoryManager.CallBack callBack;
    private StoryManager.TriggerBackItem backItem;
    private string nickName;
    #region 添加焦点图片;
    RectTransform IndexFoucs;
    Transform foucs;
    int foucsSize;//添加焦点下标大小
    int width;
    #endregion
    /// <summary>
    /// 显示剧情和图片,自己设计;
    /// </summary>
    public void ShowStoryAndImage(StoryManager.TriggerModel model,StoryManager.CallBack b,StoryManager.TriggerBackItem bb)
    {
        SetPageActive();
        string context = model.StoryContext;
        // Fields in order: left sprite, right sprite, lit side, typing seconds, text template with
        // {0} for the nickname, chapter text, left name, right name.
        string[] splitstring = context.Split(new char[] { ',' });
        //字符串置空
        Context.text = string.Empty;
        //保存剧情时间
        this.m_ContextTime = float.Parse(splitstring[3]);
        // The literal XXX selects the player's own portrait by skin id, e.g. skin 2 gives
        // Story_Hero2_M.
        if (splitstring[0].Equals("XXX"))
        {
            L.sprite = UICommonUtils.LoadSprite("Story_Hero" + MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().SkinId + "_M");
        }
        else
        {
            L.sprite = UICommonUtils.LoadSprite(splitstring[0]);
        }
        if (splitstring[1].Equals("XXX"))
        {
            R.sprite = UICommonUtils.LoadSprite("Story_Hero" + MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().SkinId + "_M");
        }
        else
        {
            R.sprite = UICommonUtils.LoadSprite(splitstring[1]);
        }

        // Index 0 lights the left side and 1 the right; the other side is dimmed to 0.2, and any
        // other value leaves both colors unchanged.
        int index = int.Parse(splitstring[2]);
        if (index == 0)
        {
            L.color = new Color(1, 1, 1);
            R.color = new Color(0.2f, 0.2f, 0.2f);
            if (LImage)
            {
                LImage.enabled = true;
                RImage.enabled = false;
            }
        }
        else if (index == 1)
        {
            L.color = new Color(0.2f, 0.2f, 0.2f);
            R.color = new Color(1, 1, 1);
            if (RImage)
            {
                LImage.enabled = false;
                RImage.enabled = true;
            }
        }

        nickName = MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().NickName;
        // The $ marks where the name starts and is then removed: template "Hi {0}!" with Ann gives
        // "Hi $Ann!", index 3, text "Hi Ann!", end index 6.
        this.m_context = string.Format(splitstring[4],"$"+nickName);
        this.fristNameIndex = this.m_context.LastIndexOf("$");
        this.m_context = this.m_context.Replace("$", string.Empty);
        this.lastNameIndex = this.fristNameIndex + nickName.Length;
        ChaterText.text = splitstring[5];
        if (splitstring[6].Equals("主角"))
        {
            LName.text =MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().NickName;
        }
        else
        {
            LName.text = splitstring[6];
        }
        if (splitstring[7].Equals("主角"))
        {
            RName.text = MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().NickName;
        }
        else
        {
            RName.text = splitstring[7];
        }
        // The caret is created once and reused, sized half a character wide and one line high.
        if (foucs == null)
        {
            foucs = Instantiate(StoryManager.Instance.FoucsImage) as Transform;
        }
        foucs.SetParent(Context.transform);
        foucs.localScale = Vector3.one;
        IndexFoucs = foucs.GetComponent<RectTransform>();
        foucsSize = Context.fontSize;
        IndexFoucs.sizeDelta = new Vector2(foucsSize / 2, foucsSize);
        IndexFoucs.anchoredPosition3D = Vector3.zero;
        width = (int)Context.GetComponent<RectTransform>().sizeDelta.x;
        this.callBack = b;
        this.backItem = bb;
        // The interval spreads the typing time over the text: 3 seconds over 30 characters gives
        // 0.1 s per character, starting after 0.3 s.
        this.InvokeRepeating("ShowStoryText", 0.3f, m_ContextTime / m_context.Length);
    }
    void ShowStoryText()
    {
        //已显示字数比文字长度小
        if (charIndex < m_context.Length)
        {
            charIndex++;
            Context.text = m_context.Substring(0, charIndex);
            // While the typed part reaches into the name, the tag is inserted at the name start
            // and closed at the end. Once the whole name shows, m_context is rebuilt with the
            // tagged name at its head and charIndex jumps past it, e.g. "Hi
            // <color=#00ff00>Ann</color>!" with charIndex 29.
            if (this.fristNameIndex != -1 && this.charIndex >= this.fristNameIndex && this.charIndex <= this.lastNameIndex)
            {
                Context.text =Context.text.Insert(this.fristNameIndex,"<color=#00ff00>");
                Context.text += "</color>";
                if (this.charIndex == this.lastNameIndex) {
                    this.m_context = this.m_context.Remove(0,this.charIndex);
                    this.m_context = this.m_context.Insert(0,Context.text);
                    this.charIndex = Context.text.Length;
                }

            }
            // x wraps the text width by the box width (520 in a 400-wide box gives 120), and y
            // drops as lines are added.
            IndexFoucs.anchoredPosition3D = new Vector3(Context.preferredWidth % width, foucsSize - Context.preferredHeight, 0);
        }
        else
        {
            //播放完后五秒关闭
            Invoke("OnClick", 5.0f);
            CancelInvoke("ShowStoryText");
        }
    }
    public void OnClick()
    {
        //已显示字数比文字长度小
        if (charIndex < m_context.Length)
        {
            // A click while typing restarts the tick at a tenth of the normal interval; the
            // comparison keeps repeat clicks from restarting it again.
            if (FlashSpeed != m_ContextTime / m_context.Length * 0.1f)
            {
                this.CancelInvoke("ShowStoryText");
                FlashSpeed =m_ContextTime / m_context.Length*0.1f;
                InvokeRepeating("ShowStoryText", 0.0f, FlashSpeed);
            }
        }
        else
        {
            // Cancels the pending auto close so the step doesn't finish twice.
            this.CancelInvoke("OnClick");
            if (StoryManager.Instance.state != StoryManager.TriggerState.Start)
            {
                SetPageDeactive();
            }
            // The counters are reset before backItem runs so the next step can type from scratch;
            // StoryManager passes TriggerStory here.
            if (backItem != null)
            {
                this.CancelInvoke("ShowStoryText");
                FlashSpeed = 0;
                this.charIndex = 0;
                this.backItem(callBack);
            }
        }

    }

 }
